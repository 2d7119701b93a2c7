/*
 * Reads a key's tagged text from standard input and prints each field of the key. It then turns
 * the key into bytes, reads those bytes back, and prints the tagged text of the result. The exit
 * code is 1 when no key could be read and 0 otherwise.
 */
using System;
using LicenseKeyLib.PKNKLicenseKey;

namespace LicenseKeyExample
{
    public class Program
    {
        public static int Main()
        {
            // Trim removes surrounding whitespace, such as the trailing newline a pipe adds,
            // before the text is parsed.
            LicenseKey key = LicenseKey.Convert(Console.In.ReadToEnd().Trim());
            if (key == null)
            {
                Console.WriteLine("No key was given: pipe a key's tagged text to standard input.");
                return 1;
            }
            Console.WriteLine("CustomerName: " + key.CustomerName);
            Console.WriteLine("SurgeryName: " + key.SurgeryName);
            Console.WriteLine("Address: " + key.Address);
            Console.WriteLine("FaxNumber: " + key.FaxNumber);
            Console.WriteLine("PhoneNumber: " + key.PhoneNumber);
            Console.WriteLine("CustomerInfo: " + key.CustomerInfo);
            Console.WriteLine("CustomerID: " + key.CustomerID);
            // Dates print month first, in the same layout the tagged text uses, so 15 January 2026
            // appears as 01-15-2026.
            Console.WriteLine("StartDate: " + key.StartDate.ToString("MM-dd-yyyy"));
            Console.WriteLine("EndDate: " + key.EndDate.ToString("MM-dd-yyyy"));
            Console.WriteLine("ModuleIDs: " + string.Join(", ", key.ListModuleID));

            // Turning the key into bytes and back shows whether the byte form keeps every field
            // that the tagged text holds.
            byte[] data = key.Endcode();
            Console.WriteLine("Decoded from its bytes: " + LicenseKey.Convert(data).ToString());
            return 0;
        }
    }
}
