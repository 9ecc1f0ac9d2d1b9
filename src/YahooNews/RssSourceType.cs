/*
 * Tells whether an RSS source entry is a group or a single item.
 */
using System.ServiceModel.Syndication;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using HtmlAgilityPack;
using System.Windows;
using Microsoft.Phone.Net.NetworkInformation;
using GaltaDor;

namespace YahooNews
{
    public enum RssSourceType
    {
        /// <summary>
        /// Declared first, so it is the default value.
        /// </summary>
        Group,
        Item
    }
}
