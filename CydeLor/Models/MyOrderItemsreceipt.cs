/*
 * Response shape for a user's orders: a wrapper with state, errors and a list of orders. Each
 * order carries raw string fields, a driver and an ordered destination list. Read-only properties
 * build display values from these fields: money at three decimals, the first and last destination
 * as start and end, status codes mapped to image names for a three-step progress view, and
 * go_back_status mapped to a localized label. The destination getters need a non-empty
 * orderDestination list, and the money getter needs total_money to be numeric or null.
 */
using System;
using System.Collections.Generic;

namespace CydeLor.Models
{
    public class MyOrderItems
    {
        public string state { get; set; }
        public List<myOrder> data { get; set; }
        public List<string> error { get; set; }
    }
    public class myOrder
    {
        public string count { get; set; }
        public string oreder_id { get; set; }
        public string order_owner_id { get; set; }
        public string driver_id { get; set; }
        public string driver_name { get; set; }
        public string orderType { get; set; }
        public string vehicleType { get; set; }
        public string date { get; set; }
        public string time { get; set; }
        public string rateOrder { get; set; }
        public string rateComment { get; set; }
        public string go_money { get; set; }
        public string go_back_moeny { get; set; }
        public string total_money { get; set; }
        public string total_moneyFormated
        {
            get
            {
                return Convert.ToDouble(total_money).ToString("0.000");
            }
        }
        public string discount_money { get; set; }
        public string status { get; set; }
        public string reservation_date { get; set; }
        public string go_back_status { get; set; }
        /// <summary>
        /// The order of this list matters: the first entry is read as the start and the last as the
        /// end.
        /// </summary>
        public List<MyOrderDestination> orderDestination { get; set; }
        public string date_driver_reservation { get; set; }
        public string date_driver_arrived_to_home { get; set; }
        public string date_order_reseved_to_user { get; set; }
        public string date_order_finish { get; set; }
        public string time_driver_reservation { get; set; }
        public string time_driver_arrived_to_home { get; set; }
        public string time_order_reseved_to_user { get; set; }
        public string time_order_finish { get; set; }
        public DriverModel driver { get; set; }
        /// <summary>
        /// Throws if orderDestination is null or empty.
        /// </summary>
        public string NameFrom
        {
            get
            {
                return orderDestination[0].name;
            }
        }
        /// <summary>
        /// With a single destination, this returns the same name as NameFrom.
        /// </summary>
        public string NameTo
        {
            get
            {
                return orderDestination[orderDestination.Count - 1].name;
            }
        }

        /// <summary>
        /// Joins six address parts with " - ", and null parts become empty. For example, government
        /// "G" and area "A" with the rest null give "G - A -  -  -  - ".
        /// </summary>
        public string AddressFrom
        {
            get
            {
                return orderDestination[0].government + " - " + orderDestination[0].area + " - " + orderDestination[0].numOfArea + " - " + orderDestination[0].street + " - " + orderDestination[0].sub_street + " - " + orderDestination[0].house_num;
            }
        }
        /// <summary>
        /// The same join as AddressFrom, applied to the last destination.
        /// </summary>
        public string AddressTo
        {
            get
            {
                return orderDestination[orderDestination.Count - 1].government + " - " + orderDestination[orderDestination.Count - 1].area + " - " + orderDestination[orderDestination.Count - 1].numOfArea + " - " + orderDestination[orderDestination.Count - 1].street + " - " + orderDestination[orderDestination.Count - 1].sub_street + " - " + orderDestination[orderDestination.Count - 1].house_num;
            }
        }
        /// <summary>
        /// Together with getImageMid and getImageEnd, each status lights at most one step: "0" to
        /// "2" the start, "3" the middle, "4" the end. Every other step shows the "_.png"
        /// placeholder, and an unknown status lights none.
        /// </summary>
        public string getImageStart
        {
            get
            {
                switch (status)
                {
                    case "0":
                    case "2":
                    case "1":
                        return "processing.png";
                    default:
                        return "_.png";
                }
            }
        }

        public string getImageMid
        {
            get
            {
                switch (status)
                {
                    case "3":
                        return "car_location.png";
                    default:
                        return "_.png";
                }
            }
        }

        public string getImageEnd
        {
            get
            {
                switch (status)
                {
                    case "4":
                        return "check.png";
                    default:
                        return "_.png";
                }
            }
        }
        /// <summary>
        /// Only "1" yields the go-back label. Any other value, including null, falls to the one-way
        /// label.
        /// </summary>
        public string Go_back_statusStr
        {
            get
            {
                switch (go_back_status)
                {
                    case "1":
                        return AppResources.go_back;
                    default:
                        return AppResources.go_only;
                }
            }
        }
    }

    /// <summary>
    /// Coordinates arrive as strings and are not parsed here.
    /// </summary>
    public class DriverModel
    {
        public string name { get; set; }
        public string personal_image { get; set; }
        public string nationality { get; set; }
        public string tel { get; set; }
        public string type { get; set; }
        public string car_name { get; set; }
        public string car_model { get; set; }
        public string car_num { get; set; }
        public string car_image { get; set; }
        public string lat { get; set; }
        public string lng { get; set; }
    }

    /// <summary>
    /// Address parts, in the order AddressFrom and AddressTo join them.
    /// </summary>
    public class MyOrderDestination
    {
        public string name { get; set; }
        public string government { get; set; }
        public string area { get; set; }
        public string numOfArea { get; set; }
        public string street { get; set; }
        public string sub_street { get; set; }
        public string house_num { get; set; }
    }
}
