/*
 * Order payload that, unlike the response wrappers, has no state or error fields. It holds the
 * user, vehicle and order types, time and date, a go_back_status flag and a destination list. Each
 * destination has contact, details and image fields.
 */
using System.Collections.Generic;

namespace CydeLor.Models
{
    public class OrderModel
    {
        public string user_id { get; set; }
        public string vehicleType { get; set; }
        public string orderType { get; set; }
        public string time { get; set; }
        public string date { get; set; }
        /// <summary>
        /// Same field name that myOrder maps, "1" to the go-back label.
        /// </summary>
        public string go_back_status { get; set; }
        public List<OrderDestination> orderDestination { get; set; }
    }
    public class OrderDestination
    {
        public string name { get; set; }
        public string address { get; set; }
        public string address_id { get; set; }
        public string mobile { get; set; }
        public string order_details { get; set; }
        public string order_image { get; set; }
    }
}
