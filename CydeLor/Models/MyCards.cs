/*
 * Response wrapper listing a user's cards, with ids, serial number, name and money amount for each
 * card.
 */
using System;
using System.Collections.Generic;

namespace CydeLor.Models
{
    public class MyCards
    {
        public string state { get; set; }
        public List<CardData> data { get; set; }
        public List<string> error { get; set; }
    }
    public class CardData
    {
        public string id { get; set; }
        public string user_id { get; set; }
        public string card_id { get; set; }
        public string cardSerialNum { get; set; }
        public string cardName { get; set; }
        /// <summary>
        /// Unlike the string fields, this is a double, so a non-numeric value in the JSON makes
        /// deserialization fail.
        /// </summary>
        public Double cardMoney { get; set; }
    }
}
