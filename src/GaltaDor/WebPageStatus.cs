/*
 * Names the loading and parsing states of a web page.
 */
using System.IO.IsolatedStorage;
using System.Windows;

namespace GaltaDor
{
    public enum WebPageStatus
    {
        /// <summary>
        /// Declared first, so it is the enum's default zero value.
        /// </summary>
        Undefined,
        Loading,
        Downloading,
        Parsing,
        ToDownloadNextPage,
        Parsed
    }
}
