/*
 * Checks two LicenseKey formats against one fixed key: tagged text, where each value sits between
 * a start tag and an end tag, and the byte form that Endcode writes and Convert(byte[]) reads.
 * NewKey and _Text describe the same key. Each round trip is therefore judged by comparing the
 * result's tagged text with _Text. The last tests cover the static helpers that build tags and cut
 * a tagged value out of a string.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using LicenseKeyLib.PKNKLicenseKey;
using Xunit;

namespace LicenseKeyLib.Tests
{
    public class LicenseKeyTests
    {
        /// <summary>
        /// The fields appear in the exact order ToString is expected to write them, with dates as
        /// MM-dd-yyyy and one ModuleID pair per module in list order. If ToString changes that
        /// order, every equality check against _Text fails.
        /// </summary>
        private const string _Text = "<Address>12 Le Loi, Hue</Address><CustomerID>C042</CustomerID>"
            + "<CustomerInfo>Two chairs</CustomerInfo><CustomerName>Nguyen Van A</CustomerName>"
            + "<EndDate>01-15-2027</EndDate><FaxNumber>0234-555-0101</FaxNumber><PhoneNumber>0234-555-0100</PhoneNumber>"
            + "<StartDate>01-15-2026</StartDate><SurgeryName>Phong kham An Binh</SurgeryName>"
            + "<ModuleID>XRAY</ModuleID><ModuleID>BILLING</ModuleID>";

        /// <summary>
        /// Builds the key that _Text describes, with start date 01-15-2026 and end date 01-15-2027.
        /// </summary>
        private static LicenseKey NewKey()
        {
            LicenseKey key = new LicenseKey();
            key.CustomerName = "Nguyen Van A";
            key.SurgeryName = "Phong kham An Binh";
            key.Address = "12 Le Loi, Hue";
            key.FaxNumber = "0234-555-0101";
            key.PhoneNumber = "0234-555-0100";
            key.CustomerInfo = "Two chairs";
            key.CustomerID = "C042";
            key.StartDate = new DateTime(2026, 1, 15);
            key.EndDate = new DateTime(2027, 1, 15);
            key.ListModuleID = new List<string> { "XRAY", "BILLING" };
            return key;
        }

        #region Tagged text

        [Fact]
        public void ToStringWritesEveryFieldAndConvertReadsItBack()
        {
            Assert.Equal(_Text, NewKey().ToString());
            // Parsing _Text and writing it back out must reproduce it character for character.
            Assert.Equal(_Text, LicenseKey.Convert(_Text).ToString());
        }

        [Fact]
        public void ConvertOfEmptyTextIsNullAndMissingDatesAreTenYearsBack()
        {
            Assert.Null(LicenseKey.Convert(""));

            // Reading DateTime.Now before and after the call brackets the moment Convert ran. A
            // default of now minus ten years must then fall between the two bounds.
            DateTime before = DateTime.Now.AddYears(-10);
            LicenseKey key = LicenseKey.Convert("<CustomerName>Nguyen Van A</CustomerName><ModuleID>XRAY</ModuleID>");
            DateTime after = DateTime.Now.AddYears(-10);
            Assert.Equal("Nguyen Van A", key.CustomerName);
            Assert.Equal(new List<string> { "XRAY" }, key.ListModuleID);
            Assert.InRange(key.EndDate, before, after);
            Assert.InRange(key.StartDate, before, after);
        }

        #endregion

        #region Binary

        [Fact]
        public void EndcodeAndConvertBytesGiveTheSameKey()
        {
            byte[] data = NewKey().Endcode();
            // GetObjectData names the values, not the private fields
            Assert.DoesNotContain("_CustomerName", Encoding.UTF8.GetString(data));
            LicenseKey key = LicenseKey.Convert(data);
            Assert.Equal(_Text, key.ToString());
            // The cast selects the byte overload, and a null array is expected to give null rather
            // than an exception.
            Assert.Null(LicenseKey.Convert((byte[])null));
        }

        /// <summary>
        /// A serializable subclass whose bytes name a type other than LicenseKey. Its serialization
        /// constructor hands the stored values to the base constructor.
        /// </summary>
        [Serializable]
        private class OtherKey : LicenseKey
        {
            public OtherKey()
            {
            }

            protected OtherKey(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
            {
            }
        }

        [Fact]
        public void ConvertBytesMakesNoTypeButLicenseKey()
        {
            // Convert(byte[]) is expected to throw InvalidCastException for these bytes instead of
            // returning the subclass as a key.
            Assert.Throws<InvalidCastException>(() => LicenseKey.Convert(new OtherKey().Endcode()));
        }

        #endregion

        #region Tag helpers

        [Fact]
        public void GetDataInTagReturnsTheContentAndRemovesTheTaggedPart()
        {
            Assert.Equal("<ModuleID>", LicenseKey.StartTag("ModuleID"));
            Assert.Equal("</ModuleID>", LicenseKey.EndTag("ModuleID"));
            // Only the first tagged value is taken. For
            // a<ModuleID>XRAY</ModuleID>b<ModuleID>BILLING</ModuleID>, the call returns XRAY. The
            // text on either side of the first pair then joins as ab, followed by the untouched
            // second pair.
            string data = "a" + LicenseKey.InsertTag("XRAY", "ModuleID") + "b<ModuleID>BILLING</ModuleID>";
            Assert.Equal("XRAY", LicenseKey.getDataInTag(ref data, "ModuleID"));
            Assert.Equal("ab<ModuleID>BILLING</ModuleID>", data);
        }

        /// <summary>
        /// The cases are null, empty, text with only another tag, and the two tags in reverse
        /// order; each one counts as a missing tag.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("<Address>12 Le Loi</Address>")]
        [InlineData("</ModuleID>XRAY<ModuleID>")]
        public void GetDataInTagGivesEmptyAndLeavesDataWhenTheTagIsMissing(string data)
        {
            // Keeping a copy lets the test show that the ref argument is left unchanged when the
            // tag is absent.
            string before = data;
            Assert.Equal("", LicenseKey.getDataInTag(ref data, "ModuleID"));
            Assert.Equal(before, data);
        }

        #endregion
    }
}
