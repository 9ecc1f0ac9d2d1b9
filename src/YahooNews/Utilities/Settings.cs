using System;

namespace YahooNews.Utilities
{
    /// <summary>
    /// Where the news site and ChromeDriver are, read once from the environment; the defaults are
    /// the site itself and the driver folder the program was written for.
    /// </summary>
    static class Settings
    {
        /// <summary>
        /// NEWS_SITE_URL: every site address starts with it (no trailing slash).
        /// </summary>
        public static readonly string NewsSiteUrl = (Environment.GetEnvironmentVariable("NEWS_SITE_URL") ?? "https://news.yahoo.com").TrimEnd('/');

        /// <summary>
        /// CHROMEDRIVER_DIR: the folder that holds chromedriver.
        /// </summary>
        public static readonly string ChromeDriverDir = Environment.GetEnvironmentVariable("CHROMEDRIVER_DIR") ?? @"D:\3rdparty\chrome";
    }
}
