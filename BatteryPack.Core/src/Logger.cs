/*
 * Writes one INFO line per call to the Trace listeners, stamped with the local time to the second.
 */
using System;
using System.Diagnostics;

namespace BatteryPack.Core
{
    /// <summary>Writes timestamped messages to System.Diagnostics.Trace.</summary>
    public static class Logger
    {
        public static void Info(string message)
        {
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss} INFO {1}", DateTime.Now, message));
        }
    }
}
