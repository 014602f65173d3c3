/*
 * Reads local hardware identifiers through WMI: the name of a processor reporting status OK, and
 * an underscore-formatted baseboard serial. Each method builds its own query and shares no state.
 */
using System;
using System.Management;

internal static class HardwareInfo
{
internal static string GetHardwareId()
    {
        var machine = ".";
        var options = new System.Management.ConnectionOptions();
try {
        var isOk = false;
        string name = null;

        var scope = new System.Management.ManagementScope("\\\\" + machine + "\\root\\cimv2", options);
        var query = new System.Management.ObjectQuery("select * from Win32_Processor");

        // A later processor with status OK overwrites the name, and null is returned if none
        // report OK.
        foreach (ManagementObject processor in new ManagementObjectSearcher(scope, query).Get()) {
            isOk = ((string)processor["Status"] == "OK");
            if (isOk)
            {
                name = (string)processor["Name"];
            }
        }
        return name;
}
catch (Exception ex)
{
    // Any WMI failure is rethrown with its original message.
    throw new ArgumentNullException(ex.Message);
}
}

internal static string GetFormattedHardwareId()
    {
        string machine = ".";
        var options = new System.Management.ConnectionOptions();
        var scope = new System.Management.ManagementScope("\\\\" + machine + "\\root\\cimv2", options);
        var query = new System.Management.ObjectQuery("select * from Win32_BaseBoard");
        string serial = string.Empty;

        foreach (ManagementObject board in new ManagementObjectSearcher(scope, query).Get())
        {
            serial = (string)board["SerialNumber"];
        }
        for (int h = 0; h < serial.Length; h++)
        {
            // The insert plus h += 8 and h++ moves nine places, so "_" precedes each run of eight
            // original characters: "ABCDEFGHIJ" becomes "_ABCDEFGH_IJ", and an empty serial stays
            // empty.
            serial = serial.Insert(h, "_");
            h += 8;
        }
        return serial;
    }
}
