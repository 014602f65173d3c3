/*
 * Checks at run time that a license string embedded in the entry assembly is accepted by a
 * hardware unit reached through the native sx32w.dll library, and throws when it is not. The
 * static constructor reads the string once from an assembly attribute. ValidateLicense passes it
 * to NativeLicenseApi.HasValidLicense, which prepares one packet buffer shared by all native calls
 * and walks the units one by one. For each unit it sends the license's queries and compares each
 * answer with the expected answer stored beside it. Any nonzero native status or any exception
 * during the check counts as an invalid license.
 */
using System;

internal static class LicenseChecker
{
    /// <summary>
    /// Set once by the static constructor; it stays null if the entry assembly carries no matching
    /// attribute.
    /// </summary>
    private static string license;

    /// <summary>
    /// Runs once before the first use of the class. If the entry assembly has several license
    /// attributes, the loop overwrites the field each time, so the last one seen wins.
    /// </summary>
    static LicenseChecker()
    {
        Object[] b = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(typeof(Seldevik.LicensingService.AssemblyLicenseAttribute), false);

        foreach (object c in b)
        {
            if (c is Seldevik.LicensingService.AssemblyLicenseAttribute)
            {
                license = (c as Seldevik.LicensingService.AssemblyLicenseAttribute).License;
            }
        }
    }

    /// <summary>
    /// Works as a gate rather than a query: it returns normally on success and throws
    /// LicenseException otherwise.
    /// </summary>
    public static void ValidateLicense()
    {
        if (!NativeLicenseApi.HasValidLicense(license))
        {
            throw new Seldevik.LicensingService.LicenseException();
        }
    }

    /// <summary>
    /// Of the imports below, HasValidLicense and its helpers use only FormatPacket, Initialize,
    /// SetContactServer, FindFirstUnit, FindNextUnit and Query.
    /// </summary>
    internal static class NativeLicenseApi
    {
        /// <summary>
        /// Size in bytes of the packet buffer that every native call receives; the same value is
        /// passed to FormatPacket along with the buffer.
        /// </summary>
        private const uint PACKET_SIZE = 4112;

        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproFormatPacket(byte[] buffer, uint nLength);
        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproInitialize(byte[] buffer);
        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproFindFirstUnit(byte[] buffer, ushort nFunctionCode);
        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproFindNextUnit(byte[] buffer);
        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproRead(byte[] buffer, ushort nAddress, ref ushort nValue);
        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproExtendedRead(byte[] buffer, ushort nAddress, ref ushort nValue, ref byte lLimit);
        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproWrite(byte[] buffer, ushort nAddress, ushort nValue1, ushort nValue2, byte nWriteSize);
        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproOverwrite(byte[] buffer, ushort nAddress1, ushort nValue1, ushort nAddress2, ushort nValue2,
            ushort nAddress3, byte nWriteSize);
        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproDecrement(byte[] buffer, ushort nAddress, ushort nValue);
        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproActivate(byte[] buffer, ushort nTabg1, ushort nTag2, ushort nUid, ushort nUpd);
        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproQuery(byte[] data, ushort tag1, byte[] key1, byte[] key2, ref uint nRandomNumber, ushort newTag1);

        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproGetFullStatus(byte[] buffer);

        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproGetVersion(byte[] buffer, ref byte pa, ref byte pb, ref byte pc, ref byte pd);

        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproGetHardLimit(byte[] buffer, out ushort pUser);

        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproGetSubLicense(byte[] buffer, ushort users);

        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproReleaseLicense(byte[] buffer, ushort uFunctionCode, ref ushort uUser);

        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproSetContactServer(byte[] buffer, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] String pIPAddress);
        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproGetContactServer(byte[] buffer, byte[] pIPAddress, uint length);
        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproEnumServer(int nIndex, ushort uQUid, byte[] pIP, ref ushort puNumber);
        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproGetKeyInfo(byte[] buffer, ushort uTag1, ushort uNumber, byte[] pKeyData);
        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproSetProtocol(byte[] buffer, Int32 protocol);

        [System.Runtime.InteropServices.DllImport("sx32w.dll")]
        private static extern ushort RNBOsproSetHeartBeat(byte[] buffer, Int32 heartBeatPeriod);

        // Parses a hexadecimal string; returns 0 when it holds any non-hex character or does not fit.
        private static ushort Get_Tag(string constant_name)
        {
            for (int nCharIndex = 0; nCharIndex < constant_name.Length; nCharIndex++)
            {
                char cValue = constant_name[nCharIndex];
                bool isHexDigit = (cValue >= '0' && cValue <= '9')
                    || (cValue >= 'A' && cValue <= 'F')
                    || (cValue >= 'a' && cValue <= 'f');
                if (!isHexDigit)
                {
                    return 0;
                }
            }

            // The character check already rejects signs and prefixes, so the try is left to catch
            // values too large for 16 bits. For example, "1F" gives 31, while "12345" overflows
            // and gives 0.
            try
            {
                return Convert.ToUInt16(constant_name, 16);
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Reads two characters per byte, high nibble first, so "3C" becomes 3*16 + 12 = 60.
        /// </summary>
        private static byte[] HexToBytes(string hex)
        {
            string upper = hex.ToUpper();
            byte[] bytes = new byte[hex.Length / 2];
            int byteIndex = 0;

            for (int charIndex = 0; charIndex < upper.Length; charIndex += 2)
            {
                char high = upper[charIndex];
                char low = upper[charIndex + 1];
                // The input was upper-cased first, so subtracting 55 maps 'A' (65) to 10 through
                // 'F' (70) to 15.
                int highValue = (high >= '0' && high <= '9') ? (high - '0') * 16 : (high - 55) * 16;
                int lowValue = (low >= '0' && low <= '9') ? low - '0' : low - 55;
                bytes[byteIndex] = (byte)(highValue + lowValue);
                byteIndex++;
            }

            return bytes;
        }

        /// <summary>
        /// Produces two upper-case hex digits per byte in array order. For example, {0x0A, 0xF1}
        /// first yields the reversed digits "A01F", and the pair swap turns that into "0AF1".
        /// </summary>
        private static string BytesToHex(byte[] data)
        {
            System.Text.StringBuilder reversedDigits = new System.Text.StringBuilder();
            System.Text.StringBuilder hex = new System.Text.StringBuilder();

            for (int index = 0; index < data.Length; index++)
            {
                reversedDigits.Append(ToReversedHexDigits(data[index], 2));
            }

            // Each byte contributes exactly two digits because a byte is below 256 and the minimum
            // is 2. This keeps every pair aligned, so swapping within each pair restores
            // most-significant-first order.
            for (int index = 0; index < reversedDigits.Length; index += 2)
            {
                hex.Append(reversedDigits[index + 1]);
                hex.Append(reversedDigits[index]);
            }

            return hex.ToString();
        }

        // Hex digits of the value, least significant first, padded to at least minDigits.
        private static string ToReversedHexDigits(int value, int minDigits)
        {
            System.Text.StringBuilder digits = new System.Text.StringBuilder();
            int remaining = value;
            int digitCount = 0;

            // The minimum forces padding: a value of 0 with minDigits 2 gives "00", and 0x3C gives
            // "C3".
            while (remaining > 0 || digitCount < minDigits)
            {
                int digit = remaining % 16;
                char digitChar = digit <= 9 ? (char)(digit + '0') : (char)(digit + 55);
                digits.Append(digitChar);
                remaining /= 16;
                digitCount++;
            }

            return digits.ToString();
        }

        public static bool HasValidLicense(string license)
        {
            try
            {
                byte[] packet = new byte[PACKET_SIZE];

                // The packet must be formatted and then initialized before any other call uses it.
                // A nonzero status from any of these three setup steps ends the check with false.
                if (RNBOsproFormatPacket(packet, PACKET_SIZE) > 0)
                {
                    return false;
                }

                if (RNBOsproInitialize(packet) > 0)
                {
                    return false;
                }

                // The contact server and the unit search tag are both fetched from StringTable by
                // number.
                if (RNBOsproSetContactServer(packet, StringTable.hf(18511)) > 0)
                {
                    return false;
                }

                // If no first unit is found, or that unit fails the check, the search still
                // continues with FindNextUnit. The first unit that answers every query correctly
                // makes the license valid.
                if (RNBOsproFindFirstUnit(packet, Get_Tag(StringTable.hf(18504))) == 0 && VerifyResponses(packet, license))
                {
                    return true;
                }

                while (RNBOsproFindNextUnit(packet) == 0)
                {
                    if (VerifyResponses(packet, license))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch
            {
                return false;
            }
        }

        // The license holds a two-character tag followed by 16-character records of query and expected response.
        private static bool VerifyResponses(byte[] packet, string license)
        {
            // For example, the license "AB" + "0011223344556677" has tag "AB" (0xAB) and one
            // record. That record's query is "00112233" and its expected response is "44556677".
            string tag = license.Substring(0, 2);

            // Returns false at the first record whose answer does not match, so later queries are
            // never sent to that unit.
            for (int offset = 2; offset < license.Length; offset += 16)
            {
                string query = license.Substring(offset, 8);
                string expectedResponse = license.Substring(offset + 8, 8);
                if (!VerifyQuery(packet, tag, query, expectedResponse))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool VerifyQuery(byte[] packet, string tag, string query, string expectedResponse)
        {
            uint response32 = 0;
            byte[] response = new byte[4];
            // The query bytes go in and the unit's four-byte answer is written into response; the
            // final argument is the literal 4.
            int status = RNBOsproQuery(packet, Get_Tag(tag), HexToBytes(query), response, ref response32, 4);

            if (status != 0)
            {
                return false;
            }

            // String equality is ordinal and case-sensitive, and BytesToHex emits upper-case
            // letters. Expected responses therefore match only when written in upper case.
            return BytesToHex(response) == expectedResponse;
        }
    }
}
