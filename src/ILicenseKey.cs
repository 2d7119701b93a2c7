using System;
using System.Collections.Generic;

namespace LicenseKeyLib
{
    /// <summary>
    /// Nothing here requires StartDate to precede EndDate or any string to be non-null.
    /// </summary>
    public interface ILicenseKey
    {
        /// <summary>
        /// Ten khach hang
        /// </summary>
         string CustomerName { get; set; }
         /// <summary>
         /// Ten phong kham
         /// </summary>
         string SurgeryName { get;set; }
         /// <summary>
         /// Dia chi
         /// </summary>
         string Address { get; set; }
         /// <summary>
         /// So fax
         /// </summary>
         string FaxNumber { get; set; }
         /// <summary>
         /// So dien thoai
         /// </summary>
         string PhoneNumber { get; set; }
         /// <summary>
         /// Thong tin them
         /// </summary>
         string CustomerInfo { get; set; }
         /// <summary>
         /// Ma khach hang
         /// </summary>
         string CustomerID { get; set; }
         /// <summary>
         /// Ngay het han
         /// </summary>
         DateTime EndDate { get; set; }
        /// <summary>
        /// Ngay bat dau
        /// </summary>
         DateTime StartDate { get; set; }

         /// <summary>
         /// The list itself is settable, so callers may replace or mutate it.
         /// </summary>
         List<string> ListModuleID { get; set; }
         /// <summary>
         /// The byte layout is set by each implementing class, not by this interface.
         /// </summary>
         byte[] Endcode();
    }
}
