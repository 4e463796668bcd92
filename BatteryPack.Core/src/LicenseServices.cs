/*
 * Reads a JSON licence file from disk and asks a licensing web service which key a given machine
 * should use. LoadLicenseFile yields the model whose email and key list GetNextAvailableKey
 * checks, key by key, against the service. GetAssignedKey asks the same service for a key already
 * bound to an email and machine. Both network methods build a fresh HttpClient rooted at
 * ApiConstants.BaseUrl and return null instead of throwing.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.IO;

namespace BatteryPack.Core
{
    public class LicenseServices
    {
        // API URLs as constants
        public static class ApiConstants
        {
            /// <summary>
            /// The environment variable, when set, replaces the default; the value is read once,
            /// when the class is first used, and the trailing slash lets relative paths such as
            /// nodelock/checkkey append to it.
            /// </summary>
            public static readonly string BaseUrl = Environment.GetEnvironmentVariable("BATTERYPACK_LICENSE_URL")
                ?? "https://licensing.vendor.example/battery/";
        }

        public LicenseFileModel LoadLicenseFile(string filePath)
        {
            // A missing file gives null, but a file holding invalid JSON still throws from the
            // deserializer.
            if (!File.Exists(filePath))
            {
                return null;
            }
            string jsonString = File.ReadAllText(filePath);
            LicenseFileModel licFile = JsonConvert.DeserializeObject<LicenseFileModel>(jsonString);
            return licFile;
        }

        public async Task<string> GetNextAvailableKey(LicenseFileModel license, string machineId)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    client.BaseAddress = new Uri(ApiConstants.BaseUrl);

                    // Keys are tried in file order and the first one the service reports as unused
                    // wins; a null license or key list throws and is caught below as null.
                    foreach (var key in license.Keys)
                    {
                        var checkKeyRequest = new
                        {
                            email = license.Email,
                            licenseKey = key,
                            machineId = machineId
                        };

                        string jsonCheckKey = JsonConvert.SerializeObject(checkKeyRequest);
                        var content1 = new StringContent(jsonCheckKey, Encoding.UTF8, "application/json");

                        HttpResponseMessage response = await client.PostAsync("nodelock/checkkey", content1);
                        string checkResponse = await response.Content.ReadAsStringAsync();

                        // A non-success status skips to the next key rather than ending the
                        // search.
                        if (response.IsSuccessStatusCode)
                        {
                            var checkResult = JsonConvert.DeserializeObject<CheckKeyResponse>(checkResponse);
                            if (checkResult != null && !checkResult.IsUsed)
                            {
                                return key;
                            }
                        }
                    }
                }
                // Reached when the key list is empty or every key was used or rejected.
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async Task<string> GetAssignedKey(string email, string machineId)
        {
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    client.BaseAddress = new Uri(ApiConstants.BaseUrl);

                    var getAssignedKeyRequest = new
                    {
                        email = email,
                        machineId = machineId
                    };

                    string jsonGetKey = JsonConvert.SerializeObject(getAssignedKeyRequest);
                    var content = new StringContent(jsonGetKey, Encoding.UTF8, "application/json");

                    HttpResponseMessage response = await client.PostAsync("nodelock/get-assigned-key", content);
                    string keyResponse = await response.Content.ReadAsStringAsync();

                    // Unlike the key check, the status code is not tested here, so any reply that
                    // parses with Found true yields its key.
                    var assignedKeyResult = JsonConvert.DeserializeObject<AssignedKeyResponse>(keyResponse);

                    if (assignedKeyResult != null && assignedKeyResult.Found)
                    {
                        return assignedKeyResult.LicenseKey;
                    }
                }
                return null;
            }
            catch (Exception)
            {
                // Network errors, bad URLs and unparseable replies all end here, so callers cannot
                // tell "no key" from a failure.
                return null;
            }
        }
    }
}
