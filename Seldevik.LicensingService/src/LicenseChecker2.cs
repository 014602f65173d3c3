/*
 * Checks a license by decrypting a key file beside the executing assembly, using a key built from
 * "COMPANY" and the processor name.
 */
using System.Reflection;

internal static class LicenseChecker2
{
public static void CheckLicense()
    {
        string keyLocation = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), StringTable.hf(18870));
        string key = "COMPANY" + HardwareInfo.GetHardwareId();
        // A missing key file throws FileNotFoundException here.
        System.IO.StreamReader sr = new System.IO.StreamReader(keyLocation);
        string content = sr.ReadToEnd();
        bool b = Seldevik.Security.Cryptography.EncryptionTranslator.DecrytionString(key, content);
    }
}
