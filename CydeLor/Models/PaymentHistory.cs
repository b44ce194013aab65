/*
 * Payment history response with a total, a QR code string and a list of entries. Each entry
 * exposes its value at three decimals, a fixed title and a type text.
 */
using System;
using System.Collections.Generic;

namespace CydeLor.Models
{
    class PaymentsHistoreyModel
    {
        public string state { get; set; }
        public string totalMoney { get; set; }
        public string QRCode { get; set; }

        public List<myPaymentsData> data { get; set; }
        public List<string> error { get; set; }
    }
    public class myPaymentsData
    {
        public string id { get; set; }
        public string value { get; set; }
        /// <summary>
        /// Same culture-dependent parsing as the order total, so "5" becomes "5.000". Null gives
        /// "0.000", and non-numeric text throws.
        /// </summary>
        public string valueFormated
        {
            get
            {
                return Convert.ToDouble(value).ToString("0.000");
            }
        }
        public string date { get; set; }
        public string type { get; set; }
        public string description { get; set; }
        public string paymentTitle
        {
            get
            {
                // Returns the same fixed text for every entry, whatever its type.
                return "شحن المحفظه";
            }
        }
        /// <summary>
        /// Returns description, not the type field.
        /// </summary>
        public string paymentType
        {
            get
            {
                return description;
            }
        }
    }
}
