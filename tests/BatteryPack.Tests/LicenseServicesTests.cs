/*
 * Points LicenseServices at a local RefusingLicenseServer and checks that licence-file loading
 * still works while both key requests give null. The constructor finds a free loopback port by
 * binding to port 0, reading the port it was given and stopping the listener, then starts the
 * server on that port; Dispose stops it after the test.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using BatteryPack.Core;
using LicenseServer;
using Xunit;

namespace BatteryPack.Tests
{
    public sealed class LicenseServicesTests : IDisposable
    {
        private readonly RefusingLicenseServer _server;

        // The server starts, and the setting points LicenseServices at it, before any test method is compiled.
        public LicenseServicesTests()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            _server = new RefusingLicenseServer(port);
            Environment.SetEnvironmentVariable("BATTERYPACK_LICENSE_URL", _server.Url);
        }

        public void Dispose()
        {
            _server.Dispose();
        }

        [Fact]
        public async Task RefusingServerGivesNoKey()
        {
            Assert.Equal(_server.Url, LicenseServices.ApiConstants.BaseUrl);

            var services = new LicenseServices();
            string file = Path.GetTempFileName();
            // The file is JSON with an Email and a Keys array; a path that does not exist gives
            // null rather than an exception.
            File.WriteAllText(file, "{\"Email\":\"a@b.example\",\"Keys\":[\"K1\",\"K2\"]}");
            var license = services.LoadLicenseFile(file);
            Assert.Equal("a@b.example", license.Email);
            Assert.Equal(new[] { "K1", "K2" }, license.Keys);
            Assert.Null(services.LoadLicenseFile(file + ".missing"));

            string machine = GenerateMachineID.GetHashedMachineId();
            // With the server refusing, neither the next free key nor a key already assigned to
            // this machine comes back.
            Assert.Null(await services.GetNextAvailableKey(license, machine));
            Assert.Null(await services.GetAssignedKey("a@b.example", machine));
        }
    }
}
