/*
 * Response shapes for bus lines and their buses. Each TripArr holds station and route point lists,
 * polyline strings, and separate bus lists for the go and back directions. BusData and
 * Destinations turn times in seconds into localized minutes, hours or clock times. They shorten
 * addresses by splitting on the Arabic comma when App.RTL is set, and on the ASCII comma
 * otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CydeLor.Models
{
    /// <summary>
    /// Internal class, unlike the public element types it contains.
    /// </summary>
    class NearestBusAndTripModel
    {
        public string state { get; set; }
        public List<TripArr> trip_arr { get; set; }
        public List<string> error { get; set; }
    }
    public class BusData
    {
        public string id { get; set; }
        public string trip_id { get; set; }
        public string nextStationName { get; set; }
        public string nextStationId { get; set; }
        public string bus_num { get; set; }
        public string lat { get; set; }
        public string lng { get; set; }
        public string userLat { get; set; }
        public string userLng { get; set; }
        public string go { get; set; }
        public string trip_price { get; set; }
        public string destinationsSteps { get; set; }
        public string from_place { get; set; }
        public string to_place { get; set; }
        public List<Destinations> destinations { get; set; }
        public string busCurrentLocation { get; set; }
        /// <summary>
        /// Prefixes the localized busNow text and a space to the raw location.
        /// </summary>
        public string busCurrentLocationFormat
        {
            get
            {
                return AppResources.busNow + " " + busCurrentLocation;
            }
        }
        /// <summary>
        /// Seconds. timeFormat divides it by 60 for minutes and by 3600 for hours.
        /// </summary>
        public double time { get; set; }
        public string nearestUsertStationName { get; set; }

        /// <summary>
        /// Concatenates the first three comma-separated parts with no added separator, keeping
        /// their leading spaces, so "A, B, C, D" becomes "A B C". An empty string gives "", and
        /// null throws.
        /// </summary>
        public string busLocationAddress(string busAddress)
        {
            var _busAddress = App.RTL ? busAddress.Split('،').ToList() : busAddress.Split(',').ToList();
            return (_busAddress.Count > 0) ? _busAddress[0] + ((_busAddress.Count > 1) ? _busAddress[1] : "") + ((_busAddress.Count > 2) ? _busAddress[2] : "") : "";
        }
        public string timeFormat
        {
            get
            {
                // The range is inclusive at both ends, so exactly 3600 seconds shows "60" minutes.
                // 130 seconds gives 2.17, shown as "2".
                if (time >= 60 && time <= 3600)
                {
                    double miniutes = (time / 60);
                    return miniutes.ToString("0");
                }
                // Above 3600 the value is shown in hours with two decimals, so 5400 becomes
                // "1.50". Anything under 60, negatives included, shows the localized "now".
                if (time >= 3600)
                {
                    double hour = (time / 3600);
                    return hour.ToString("0.00");
                }
                else
                {
                    return AppResources.now;
                }
            }
        }
        /// <summary>
        /// Unit label shown next to timeFormat. It uses the same thresholds, so both must be
        /// changed together. Below 60 it is empty, because timeFormat already reads "now".
        /// </summary>
        public string miniutesOrHours
        {
            get
            {
                if (time >= 60 && time <= 3600)
                {
                    return AppResources.miniutes;

                }
                if (time >= 3600)
                {
                    return AppResources.houre;
                }
                else
                {
                    return "";
                }
            }
        }

        public string goTo
        {
            get
            {
                // "1" selects to_place, and any other value selects from_place. A null go throws.
                if (go.Equals("1"))
                {
                    return to_place;
                }
                return from_place;
            }
        }
        public string backgroundColor { get; set; }
        public string line_title { get; set; }
        public List<string> destination_addresses { get; set; }
    }
    public class Destinations
    {
        public string address { get; set; }
        public double time { get; set; }
        public double lat { get; set; }
        public double lng { get; set; }
        public double distance { get; set; }
        /// <summary>
        /// A clock time of arrival, not a duration.
        /// </summary>
        public string timeFormat
        {
            get
            {
                return getTimeFormat(time);
            }
        }
        public string addressFormat
        {
            get
            {
                return busLocationAddress(address);
            }
        }
        public string busLocationAddress(string busAddress)
        {
            var _busAddress = App.RTL ? busAddress.Split('،').ToList() : busAddress.Split(',').ToList();
            return (_busAddress.Count > 0) ? _busAddress[0] + ((_busAddress.Count > 1) ? _busAddress[1] : "") + ((_busAddress.Count > 2) ? _busAddress[2] : "") : "";
        }
        /// <summary>
        /// Under 60 seconds gives "now". Otherwise Convert.ToInt32 rounds to whole seconds, and
        /// integer division drops partial minutes, so 150 seconds adds 2 minutes to the current
        /// local time, shown as 12-hour "hh:mm tt". The clock is read on every get.
        /// </summary>
        public string getTimeFormat(double time)
        {
            DateTime dt = DateTime.Now;
            if (time < 60)
            {
                return AppResources.now;
            }
            else
            {


                var minutes = Convert.ToInt32(time) / 60;

                return dt.AddMinutes(minutes).ToString("hh:mm tt");
            }
        }
    }
    /// <summary>
    /// One line, with separate bus lists for the go and back directions.
    /// </summary>
    public class TripArr
    {
        public string id { get; set; }
        public string name { get; set; }
        public string line_title { get; set; }
        public string price { get; set; }
        public string from_place { get; set; }
        public string to_place { get; set; }
        public string backgroundColor { get; set; }
        public string polylineCodeGo { get; set; }
        public string polylineCodeBack { get; set; }
        public List<lineDataModel> pointsStation { get; set; }

        public List<lineDataModel> pointsGo { get; set; }

        public List<lineDataModel> pointsBack { get; set; }
        public List<BusData> bus_go_arr { get; set; }

        public List<BusData> bus_back_arr { get; set; }
    }

    /// <summary>
    /// Has no members, so each point in the lists deserializes to an empty object, and only the
    /// number of points is kept.
    /// </summary>
    public class lineDataModel
    {
    }
}
