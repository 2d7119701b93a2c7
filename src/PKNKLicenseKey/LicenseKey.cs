/*
 * Holds one customer's license data and moves it between three forms: the object itself, a
 * tag-delimited text made by ToString and read by Convert(string), and binary bytes made by
 * Endcode and read by Convert(byte[]). The text form wraps each value as <Tag>value</Tag> with
 * names from Constants, and each value is read back by finding its element and cutting it out of
 * the string. The binary form is written through GetObjectData by BinaryFormatter. It is decoded
 * with NrbfDecoder into a SerializationInfo that is passed to the deserialization constructor, so
 * the ten member names in GetObjectData and that constructor must stay the same.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;
using System.Globalization;
using System.Formats.Nrbf;

namespace LicenseKeyLib.PKNKLicenseKey
{
    /// <summary>
    /// With ISerializable, BinaryFormatter writes only what GetObjectData adds and rebuilds the
    /// object through the (SerializationInfo, StreamingContext) constructor, not field by field.
    /// </summary>
    [Serializable]
    public class LicenseKey:ILicenseKey, ISerializable
    {
        private List<string> _ListModuleID=new List<string>();
        /// <summary>
        /// Both dates start as the moment of construction; Convert(string) always overwrites them,
        /// using ten years before now when a date is missing.
        /// </summary>
        private DateTime _StartDate=DateTime.Now;
        private DateTime _EndDate=DateTime.Now;
        private string _CustomerID="";
        private string _CustomerInfo="";
        private string _PhoneNumber="";
        private string _FaxNumber="";
        private string _Address="";
        private string _SurgeryName="";
        private string _CustomerName="";

        /// <summary>
        /// ToString uses this format for both dates. Convert(string) parses them with the en-US
        /// culture, which reads month before day as this format writes. GetObjectData does not add
        /// this field, so the binary form carries the DateTime values themselves.
        /// </summary>
        private string _DateFormat = "MM-dd-yyyy";

        #region ILicenseKey Members

        /// <summary>
        /// Ten khach hang
        /// </summary>
        public string CustomerName
        {
            get
            {
                return _CustomerName;
            }
            set
            {
                _CustomerName = value;
            }
        }
        /// <summary>
        /// Ten phong kham
        /// </summary>
        public string SurgeryName
        {
            get
            {
                return _SurgeryName;
            }
            set
            {
                _SurgeryName = value;
            }
        }
        /// <summary>
        /// Dia chi
        /// </summary>
        public string Address
        {
            get
            {
                return _Address;
            }
            set
            {
                _Address = value;
            }
        }
        /// <summary>
        /// So fax
        /// </summary>
        public string FaxNumber
        {
            get
            {
                return _FaxNumber;
            }
            set
            {
                _FaxNumber = value;
            }
        }
        /// <summary>
        /// So dien thoai
        /// </summary>
        public string PhoneNumber
        {
            get
            {
                return _PhoneNumber;
            }
            set
            {
                _PhoneNumber = value;
            }
        }
        /// <summary>
        /// Thong tin them
        /// </summary>
        public string CustomerInfo
        {
            get
            {
                return _CustomerInfo;
            }
            set
            {
                _CustomerInfo = value;
            }
        }
        /// <summary>
        /// Ma khach hang
        /// </summary>
        public string CustomerID
        {
            get
            {
                return _CustomerID;
            }
            set
            {
                _CustomerID = value;
            }
        }

        public DateTime EndDate
        {
            get
            {
                return _EndDate;
            }
            set
            {
                _EndDate = value;
            }
        }

        public DateTime StartDate
        {
            get
            {
                return _StartDate;
            }
            set
            {
                _StartDate = value;
            }
        }
        /// <summary>
        /// ToString reads Count with no null check, so the list assigned here is expected to be
        /// non-null.
        /// </summary>
        public List<string> ListModuleID
        {
            get
            {
                return _ListModuleID;
            }
            set
            {
                _ListModuleID = value;
            }
        }
        #endregion
        public LicenseKey ()
        {
        }

        /// <summary>
        /// Reads the same ten names GetObjectData writes; GetValue throws if a name is absent.
        /// Convert(byte[]) fills the SerializationInfo itself and calls this directly.
        /// </summary>
        public LicenseKey (SerializationInfo info,StreamingContext ctxt)
        {
            CustomerID = (string)info.GetValue("CustomerID", typeof(string));
            CustomerInfo = (string)info.GetValue("CustomerInfo", typeof(string));
            StartDate = (DateTime)info.GetValue("StartDate", typeof(DateTime));
            EndDate = (DateTime)info.GetValue("EndDate", typeof(DateTime));
            ListModuleID = (List<string>)info.GetValue("ListModuleID", typeof(List<string>));
            PhoneNumber = (string) info.GetValue("PhoneNumber", typeof(string));
            FaxNumber = (string)info.GetValue("FaxNumber", typeof(string));
            Address = (string)info.GetValue("Address", typeof(string));
            SurgeryName = (string)info.GetValue("SurgeryName", typeof(string));
            CustomerName = (string)info.GetValue("CustomerName", typeof(string));
        }

        /// <summary>
        /// BinaryFormatter calls this from Endcode; each AddValue name becomes a member name that
        /// Convert(byte[]) later finds in the decoded record.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("CustomerID", CustomerID);
            info.AddValue("CustomerInfo", CustomerInfo);
            info.AddValue("StartDate", StartDate);
            info.AddValue("EndDate", EndDate);
            info.AddValue("ListModuleID", ListModuleID);
            info.AddValue("PhoneNumber", PhoneNumber);
            info.AddValue("FaxNumber", FaxNumber);
            info.AddValue("Address", Address);
            info.AddValue("SurgeryName", SurgeryName);
            info.AddValue("CustomerName", CustomerName);

        }


        #region ILicenseKey Members

        public virtual byte[] Endcode()
        {
            byte[] data = null;
            MemoryStream ms=new MemoryStream();
            BinaryFormatter bf=new BinaryFormatter();
            bf.Serialize(ms, this);
            // GetBuffer returns the stream's internal buffer, which can be longer than the bytes
            // written, so the array may end with unused bytes past the serialized data.
            data = ms.GetBuffer();
            ms.Close();
            return data;
        }

        #endregion

        #region Static Members
        
        /// <summary>
        /// Writes the scalar fields in a fixed order, then one ModuleID element per list entry.
        /// Convert(string) searches the whole string for each tag, so the element order does not
        /// matter when reading.
        /// </summary>
        public override string ToString()
        {
            string data = "";
            data += InsertTag(Address, Commons.Constants.AddressTag);
            data += InsertTag(CustomerID, Commons.Constants.CustomerIDTag);
            data += InsertTag(CustomerInfo, Commons.Constants.CustomerInfoTag);
            data += InsertTag(CustomerName, Commons.Constants.CustomerNameTag);
            data += InsertTag(EndDate.ToString(_DateFormat), Commons.Constants.EndDateTag);
            data += InsertTag(FaxNumber, Commons.Constants.FaxNumberTag);
            data += InsertTag(PhoneNumber, Commons.Constants.PhoneNumberTag);
            data += InsertTag(StartDate.ToString(_DateFormat), Commons.Constants.StartDateTag);
            data += InsertTag(SurgeryName, Commons.Constants.SurgeryNameTag);
            for (int i = 0; i < ListModuleID.Count; i++)
            {
                data += InsertTag(ListModuleID[i], Commons.Constants.ModuleIDTag);
            }

            return data;
            
        }

        /// <summary>
        /// The value goes between the tags unchanged, e.g. InsertTag("A1", "ModuleID") gives
        /// &lt;ModuleID&gt;A1&lt;/ModuleID&gt;.
        /// </summary>
        public static string InsertTag(string data, string tag)
        {
            return StartTag(tag) + data + EndTag(tag);
        }
        public static string EndTag(string tag)
        {
            return "</" + tag + ">";
        }
        public static string StartTag(string tag)
        {
            return "<" + tag + ">";
        }
        /// <summary>
        /// Returns the text between the first start tag and the first end tag, and removes that
        /// whole element from data through ref, so repeated calls with one tag step through its
        /// repeats. Null or empty data, a missing start tag, or an end tag that is not after the
        /// start tag gives "" and leaves data as it is.
        /// </summary>
        public static string getDataInTag(ref string data, string tag)
        {
            if (data == null || data == "")
                return "";
            string StartTag = LicenseKey.StartTag(tag);
            string EndTag = LicenseKey.EndTag(tag);

            int start = data.IndexOf(StartTag);
            if (start < 0)
                return "";

            int end = data.IndexOf(EndTag);
            if (end <= start)
                return "";

            // EndTag is one character longer than StartTag, so the length works out to end - start
            // - StartTag.Length. For "<ModuleID>A1</ModuleID>": start 0, end 12, length 12 - 0 -
            // 11 + 1 = 2 gives "A1", and Remove(0, 12 + 11 = 23) drops the whole element.
            string temp = data.Substring(start + StartTag.Length, end - start - EndTag.Length + 1);
            data = data.Remove(start, end - start + EndTag.Length);
            return temp;
        }
        public static LicenseKey Convert(string data)
        {
            // Only the empty string returns null. A null string goes on: every lookup yields "",
            // and a key with empty fields and fallback dates is returned.
            if (data == "")
                return null;
            LicenseKey lk = new LicenseKey();
            CultureInfo ci = new CultureInfo("en-US");

            lk.Address = getDataInTag(ref data, Commons.Constants.AddressTag);
            lk.CustomerID = getDataInTag(ref data, Commons.Constants.CustomerIDTag);
            lk.CustomerInfo = getDataInTag(ref data, Commons.Constants.CustomerInfoTag);
            lk.CustomerName = getDataInTag(ref data, Commons.Constants.CustomerNameTag);
            // A missing or empty EndDate element sets the date ten years before now; StartDate
            // below is handled the same way.
            string temp = getDataInTag(ref data, Commons.Constants.EndDateTag);
            if(temp=="")
                lk.EndDate = DateTime.Now.AddYears(-10);
            else
                lk.EndDate = System.Convert.ToDateTime(temp, ci);
            lk.FaxNumber = getDataInTag(ref data, Commons.Constants.FaxNumberTag);
            lk.PhoneNumber = getDataInTag(ref data, Commons.Constants.PhoneNumberTag);
            temp = getDataInTag(ref data, Commons.Constants.StartDateTag);
            if (temp == "")
                lk.StartDate = DateTime.Now.AddYears(-10);
            else
                lk.StartDate = System.Convert.ToDateTime(temp, ci);

            lk.SurgeryName = getDataInTag(ref data, Commons.Constants.SurgeryNameTag);
            temp = "";
            // Repeats until a lookup returns "". A missing tag ends the list, and an empty
            // ModuleID element also returns "" and stops the loop there.
            do
            {
                temp = getDataInTag(ref data, Commons.Constants.ModuleIDTag);
                if (temp != "")
                {
                    lk.ListModuleID.Add(temp);
                    
                }
            }
            while (temp != "");
            return lk;
        }

        /// <summary>
        /// Null returns null. The bytes must start a class record whose type name matches
        /// LicenseKey, otherwise InvalidCastException is thrown.
        /// </summary>
        public static LicenseKey Convert(byte[] data)
        {
            if(data==null)
                return null;
            MemoryStream ms = new MemoryStream(data);
            // NrbfDecoder reads what BinaryFormatter wrote without making any type that the bytes name
            ClassRecord rec = NrbfDecoder.DecodeClassRecord(ms);
            if (!rec.TypeNameMatches(typeof(LicenseKey)))
                throw new InvalidCastException(rec.TypeName.FullName + " is not a LicenseKey");
            SerializationInfo info = new SerializationInfo(typeof(LicenseKey), new FormatterConverter());
            // The member names are those GetObjectData added. Strings and the DateTime values come
            // back as raw primitives and are added as they are.
            foreach (string name in rec.MemberNames)
            {
                object value = rec.GetRawValue(name);
                ClassRecord list = value as ClassRecord;
                // ListModuleID is the only member stored as a class record: List<string> keeps its
                // items in _items, an array as long as the capacity, with the count in _size. For
                // three IDs in a capacity of 4, _items ends in a null, and GetRange(0, 3) keeps
                // only the three IDs.
                if (list != null)
                    value = new List<string>(((SZArrayRecord<string>)list.GetArrayRecord("_items")).GetArray()).GetRange(0, list.GetInt32("_size"));
                info.AddValue(name, value);
            }
            // Passes the filled info to the deserialization constructor, the same path
            // BinaryFormatter would take when reading.
            LicenseKey lk=new LicenseKey(info, new StreamingContext());
            ms.Close();
            return lk;
        }
        
        #endregion

    }
}
