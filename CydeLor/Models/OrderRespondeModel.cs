/*
 * Response wrapper for a placed order. Each entry gives the order id plus the money and distance
 * for one-way and round trips, all as strings.
 */
using System.Collections.Generic;

namespace CydeLor.Models
{
    public class OrderRespondeModel
    {
        public string state { get; set; }
        public List<OrderDataModel> data { get; set; }
        public List<string> error { get; set; }

    }
    public class OrderDataModel
    {
        public string order_id { get; set; }
        public string orderMoneyGo { get; set; }
        public string orderMoneyGoBack { get; set; }
        public string totalDistanceGo { get; set; }
        public string totalDistanceGoBack { get; set; }
    }
}
