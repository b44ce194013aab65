/*
 * Saved-addresses response wrapper. Each address holds its text, coordinates as strings, its
 * components, and a favorite flag string that is exposed as a bool.
 */
using System;
using System.Collections.Generic;

namespace CydeLor.Models
{
    public class MyaddressModel
    {
        public string state { get; set; }
        public List<string> error { get; set; }
        public List<AddressDataModel> data { get; set; }
    }
    public class AddressDataModel
    {
        public string id { get; set; }
        public string address { get; set; }
        public string lat { get; set; }
        public string lng { get; set; }
        public string government { get; set; }
        public string area { get; set; }
        public string numOfArea { get; set; }
        public string street { get; set; }
        public string sub_street { get; set; }
        public string house_num { get; set; }
        public string favorite { get; set; }
        /// <summary>
        /// True only when favorite is exactly "1". A null favorite throws NullReferenceException,
        /// because Equals is called on it.
        /// </summary>
        public bool favoriteStatus
        {
            get
            {
                return favorite.Equals("1") ? true : false;
            }
        }
        /// <summary>
        /// The same " - " join of six parts that the order model uses, so null parts leave empty
        /// slots between separators.
        /// </summary>
        public string FullAddress
        {
            get
            {
                return this.government + " - " + this.area + " - " + this.numOfArea + " - " + this.street + " - " + this.sub_street + " - " + this.house_num;
            }
        }
    }
}
