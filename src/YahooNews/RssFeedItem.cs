/*
 * Holds one article's display fields, with a nested comparer that sorts items by PublishDate from
 * newest to oldest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel.Syndication;

using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace YahooNews
{
    public class RssFeedItem 
    {
        public string Title { set; get; }  
        public DateTime PublishDate { get; set; }
        public string ImageUrl { get; set; }
        public string Description { set; get; }
        public string Link { get; set; }

        public class RssFeedItemCompare : IComparer<RssFeedItem>
        {
            public int Compare(RssFeedItem item1, RssFeedItem item2)
            {
                // The arguments are swapped, so a later item2 returns a positive value and item1
                // sorts after it.
                return DateTime.Compare(item2.PublishDate, item1.PublishDate);
            }
        }
    }
}
