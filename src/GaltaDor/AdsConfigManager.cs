/*
 * Supplies ad unit ids from a name-to-id list that is cached in isolated storage and refreshed
 * from a remote XML file. The static constructor first loads the stored list synchronously. It
 * then queues a background check that downloads a new copy when the stored timestamp is missing,
 * unparsable or more than 12 hours old. A download that deserializes is written to storage with a
 * new timestamp but does not replace AdConfigs in memory, so it only shows up through a later
 * local load. GetUnitId reads AdConfigs either by random pick or by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using System.IO;
using System.Threading;
using System.Net;

namespace GaltaDor
{
    /// <summary>
    /// Public fields and a public parameterless constructor let XmlSerializer build this type when
    /// reading the downloaded list.
    /// </summary>
    public class AdConfigInfo
    {
        public string Name;
        public string UnitId;
        public AdConfigInfo()
        {
        }
    }

    public class AdsConfigManager
    {
        private static string ConfigRemotePath = "https://adconfig.example/uc?id=ads-config&export=download&hl=en";
        private static string ConfigLocalKey = "AdsConfigLocal";
        private static string ConfigLocalLastUpdatedKey = "AdsConfigLocalLastUpdated";

        public static List<AdConfigInfo> AdConfigs = new List<AdConfigInfo>();
        /// <summary>
        /// Set only by LoadConfigLocal, when the first stored entry is named "random". That entry
        /// then acts as a flag, and random picks skip index 0.
        /// </summary>
        public static bool RandomSelectAdUnit = false;

        static AdsConfigManager()
        {
            LoadConfigLocal();
            ThreadPool.QueueUserWorkItem((o) =>
            {
                LoadConfigRemote();
            });
        }

        public static string GetUnitId(string name)
        {
            // Example: with 4 entries, Next(3) gives 0–2, and adding 1 gives index 1–3, so entry 0
            // is never picked. With exactly 1 entry the name search below runs instead.
            if (RandomSelectAdUnit && AdConfigs.Count > 1)
            {
                // [1, AdConfigs.Count - 1]
                return AdConfigs[new Random().Next(AdConfigs.Count - 1) + 1].UnitId;
            }
            // Names are compared case-insensitively and the first match wins. An empty list or no
            // match falls through to the fixed default id.
            foreach (AdConfigInfo config in AdConfigs)
            {
                if (string.Compare(config.Name, name, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    return config.UnitId;
                }
            }
            // if no unit id found, return the common test id
            return "10016412";
        }

        private static void LoadConfigLocal()
        {
            List<AdConfigInfo> configs = null;

            IsolatedStorageSettings setting = IsolatedStorageSettings.ApplicationSettings;
            if (setting != null && setting.Contains(ConfigLocalKey))
            {
                configs = setting[ConfigLocalKey] as List<AdConfigInfo>;
            }

            if (configs != null)
            {
                if (configs.Count > 0 && configs[0].Name == "random")
                {
                    RandomSelectAdUnit = true;
                }
                // The stored list replaces the in-memory one wholesale. When nothing is stored,
                // AdConfigs stays the empty list created with the field.
                AdConfigs = configs;
            }
        }

        private static void LoadConfigRemote()
        {
            string lastUpdated = null;

            IsolatedStorageSettings setting = IsolatedStorageSettings.ApplicationSettings;
            if (setting != null && setting.Contains(ConfigLocalLastUpdatedKey))
            {
                lastUpdated = setting[ConfigLocalLastUpdatedKey] as string;
            }

            DateTime lastUpdateTime = DateTime.MinValue;
            // TryParse fails on null or unreadable text, and the minimum date then forces a
            // download. The timestamp is written with DateTime.Now.ToString and parsed with the
            // current culture.
            if (!DateTime.TryParse(lastUpdated, out lastUpdateTime))
            {
                lastUpdateTime = DateTime.MinValue;
            }

            // Example: a last update at 08:00 means no download is started until after 20:00 the
            // same day.
            if (lastUpdateTime + new TimeSpan(12, 0, 0) < DateTime.Now)
            {
                WebClient wc = new WebClient();
                wc.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wc_DownloadAdsConfigCompleted);
                wc.DownloadStringAsync(new Uri(ConfigRemotePath));
            }
        }

        private static void wc_DownloadAdsConfigCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            // Cancelled, failed or empty results leave the stored settings untouched.
            if (!e.Cancelled && e.Error == null && e.Result != null)
            {
                List<AdConfigInfo> configs = null;
                MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(e.Result));
                using (StreamReader sr = new StreamReader(ms))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(List<AdConfigInfo>));
                    try
                    {
                        // A body that doesn't deserialize throws inside the try, so nothing is
                        // saved and the old timestamp stays.
                        configs = ser.Deserialize(sr) as List<AdConfigInfo>;
                        IsolatedStorageSettings setting = IsolatedStorageSettings.ApplicationSettings;
                        if (setting != null)
                        {
                            setting[ConfigLocalKey] = configs;
                            // Because the timestamp is written only after a successful parse, a
                            // failed download is tried again on the next start instead of waiting
                            // 12 hours.
                            setting[ConfigLocalLastUpdatedKey] = DateTime.Now.ToString();
                            setting.Save();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}
