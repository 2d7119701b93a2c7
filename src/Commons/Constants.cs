/*
 * Tag names that LicenseKey wraps around each field in its text form, one per field, with
 * ModuleIDTag used once for every module ID in the list.
 */
namespace LicenseKeyLib.Commons
{
    public class Constants
    {
        public const string CustomerNameTag = "CustomerName";
        public const string SurgeryNameTag = "SurgeryName";
        public const string AddressTag = "Address";
        public const string FaxNumberTag = "FaxNumber";
        public const string PhoneNumberTag = "PhoneNumber";
        public const string CustomerInfoTag = "CustomerInfo";
        public const string CustomerIDTag = "CustomerID";
        public const string EndDateTag = "EndDate";
        public const string StartDateTag = "StartDate";
        public const string ModuleIDTag = "ModuleID";
    }
}
