/*
 * Holds the app-wide list of news sources as a singleton. The list is read from the app's isolated
 * storage settings or, when nothing is stored, built from a fixed catalog of Yahoo News RSS feeds.
 * The Instance getter reloads whenever the list is null or empty. Save writes the current list
 * back under one settings key, and the list includes each entry's IsSelected state, so topic
 * choices persist. In the catalog, each group entry is followed by the plain entries shown beneath
 * it on the selection page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace YahooNews
{
    public class RssSourceList
    {
        /// <summary>
        /// Created eagerly with no items; data loads lazily on the first Instance access.
        /// </summary>
        private static RssSourceList instance = new RssSourceList();

        /// <summary>
        /// Settings key under which the whole list is both stored and read back.
        /// </summary>
        private readonly string RssSourceListSettingKey = "RssSourceList";

        private List<RssSource> items;

        /// <summary>
        /// The public setter replaces the list as a whole; a null or empty value makes the next
        /// Instance access load again.
        /// </summary>
        public List<RssSource> Items
        {
            get { return items; }
            set { items = value; }
        }

        public static RssSourceList Instance
        {
            get
            {
                // Defaults apply only when the key is absent. A stored list that is empty stays
                // empty, and every access loads it again.
                if (instance.Items == null || instance.Items.Count == 0)
                {
                    instance.Load();
                }
                return RssSourceList.instance;
            }
        }

        private void LoadDefaultData()
        {
            // Replaces any existing list with a fresh one, so no earlier selections carry over.
            items = new List<RssSource>();

            // Entry order here is the order the selection page shows. The first entry is the one
            // that page pre-selects and that saving falls back to when nothing is chosen.
            items.Add(new RssSource { Name = "Top Stories", Url = "http://rss.news.yahoo.com/rss/topstories", Type = RssSourceType.Group });
            items.Add(new RssSource { Name = "The Newsroom", Url = "http://rss.news.yahoo.com/rss/yahoonewsroom" });
            
            // Each Group entry opens a section, and the plain entries after it belong to that
            // section until the next Group entry.
            items.Add(new RssSource { Name = "U.S. National", Url = "http://rss.news.yahoo.com/rss/us", Type = RssSourceType.Group });
            items.Add(new RssSource { Name = "Crimes and Trials", Url = "http://rss.news.yahoo.com/rss/crime" });
            items.Add(new RssSource { Name = "Terrorism", Url = "http://rss.news.yahoo.com/rss/terrorism" });
            items.Add(new RssSource { Name = "Education", Url = "http://rss.news.yahoo.com/rss/education" });
            items.Add(new RssSource { Name = "Religion", Url = "http://rss.news.yahoo.com/rss/religion" });

            items.Add(new RssSource { Name = "World", Url = "http://rss.news.yahoo.com/rss/world", Type = RssSourceType.Group });
            items.Add(new RssSource { Name = "Mideast Conflict", Url = "http://rss.news.yahoo.com/rss/mideast" });
            items.Add(new RssSource { Name = "Iraq", Url = "http://rss.news.yahoo.com/rss/iraq" });
            items.Add(new RssSource { Name = "United Nations", Url = "http://rss.news.yahoo.com/rss/un" });
            items.Add(new RssSource { Name = "Africa", Url = "http://rss.news.yahoo.com/rss/africa" });
            items.Add(new RssSource { Name = "Asia", Url = "http://rss.news.yahoo.com/rss/asia" });
            items.Add(new RssSource { Name = "Britain", Url = "http://rss.news.yahoo.com/rss/britain" });
            items.Add(new RssSource { Name = "China", Url = "http://rss.news.yahoo.com/rss/china" });
            items.Add(new RssSource { Name = "Europe", Url = "http://rss.news.yahoo.com/rss/europe" });
            items.Add(new RssSource { Name = "India", Url = "http://rss.news.yahoo.com/rss/india" });
            items.Add(new RssSource { Name = "Iran", Url = "http://rss.news.yahoo.com/rss/iran" });
            items.Add(new RssSource { Name = "Japan", Url = "http://rss.news.yahoo.com/rss/japan" });
            items.Add(new RssSource { Name = "Latin America", Url = "http://rss.news.yahoo.com/rss/latam" });
            items.Add(new RssSource { Name = "Mexico", Url = "http://rss.news.yahoo.com/rss/mexico" });
            items.Add(new RssSource { Name = "North Korea", Url = "http://rss.news.yahoo.com/rss/nkorea" });
            items.Add(new RssSource { Name = "Oceania", Url = "http://rss.news.yahoo.com/rss/oceania" });
            items.Add(new RssSource { Name = "Russia", Url = "http://rss.news.yahoo.com/rss/russia" });

            items.Add(new RssSource { Name = "Politics", Url = "http://rss.news.yahoo.com/rss/politics", Type = RssSourceType.Group });
            items.Add(new RssSource { Name = "Barack Obama", Url = "http://rss.news.yahoo.com/rss/obama" });
            items.Add(new RssSource { Name = "U.S. Military", Url = "http://rss.news.yahoo.com/rss/usmilitary" });
            items.Add(new RssSource { Name = "U.S. Congress", Url = "http://rss.news.yahoo.com/rss/uscongress" });
            items.Add(new RssSource { Name = "Democratic Party", Url = "http://rss.news.yahoo.com/rss/democrats" });
            items.Add(new RssSource { Name = "Republican Party", Url = "http://rss.news.yahoo.com/rss/gop" });

            items.Add(new RssSource { Name = "Business", Url = "http://rss.news.yahoo.com/rss/business", Type = RssSourceType.Group });
            items.Add(new RssSource { Name = "Stock Markets", Url = "http://rss.news.yahoo.com/rss/stocks" });
            items.Add(new RssSource { Name = "U.S. Economy", Url = "http://rss.news.yahoo.com/rss/economy" });
            items.Add(new RssSource { Name = "European Business & Economy", Url = "http://rss.news.yahoo.com/rss/eurobiz" });
            items.Add(new RssSource { Name = "Company Earnings", Url = "http://rss.news.yahoo.com/rss/earnings" });
            items.Add(new RssSource { Name = "Personal Finance", Url = "http://rss.news.yahoo.com/rss/personalfinance" });

            items.Add(new RssSource { Name = "Technology", Url = "http://rss.news.yahoo.com/rss/tech", Type = RssSourceType.Group });
            items.Add(new RssSource { Name = "Yahoo News Tech Blog", Url = "http://rss.news.yahoo.com/rss/techblog" });
            items.Add(new RssSource { Name = "Internet", Url = "http://rss.news.yahoo.com/rss/internet" });
            items.Add(new RssSource { Name = "Personal Technology", Url = "http://rss.news.yahoo.com/rss/personaltech" });
            items.Add(new RssSource { Name = "Linux/Open Source", Url = "http://rss.news.yahoo.com/rss/linux" });
            items.Add(new RssSource { Name = "Mobile & Wireless", Url = "http://rss.news.yahoo.com/rss/wireless" });
            items.Add(new RssSource { Name = "Enterprise", Url = "http://rss.news.yahoo.com/rss/enterprise" });
            items.Add(new RssSource { Name = "Software", Url = "http://rss.news.yahoo.com/rss/software" });
            items.Add(new RssSource { Name = "Apple/Macintosh", Url = "http://rss.news.yahoo.com/rss/applecomputer" });
            items.Add(new RssSource { Name = "Computer Security, Viruses & Worms", Url = "http://rss.news.yahoo.com/rss/security" });
            items.Add(new RssSource { Name = "RSS & Blogging", Url = "http://rss.news.yahoo.com/rss/rssblog" });
            items.Add(new RssSource { Name = "Semiconductor Industry", Url = "http://rss.news.yahoo.com/rss/semiconductor" });
            items.Add(new RssSource { Name = "Video Games", Url = "http://rss.news.yahoo.com/rss/videogames" });
            items.Add(new RssSource { Name = "Digital Music", Url = "http://rss.news.yahoo.com/rss/digitalmusic" });
            items.Add(new RssSource { Name = "Portals & Search Engines", Url = "http://rss.news.yahoo.com/rss/search" });

            items.Add(new RssSource { Name = "Entertainment", Url = "http://rss.news.yahoo.com/rss/entertainment", Type = RssSourceType.Group });
            items.Add(new RssSource { Name = "Gossip/Celebrity", Url = "http://rss.news.yahoo.com/rss/celebrity" });
            items.Add(new RssSource { Name = "Movies", Url = "http://rss.news.yahoo.com/rss/movies" });
            items.Add(new RssSource { Name = "Television", Url = "http://rss.news.yahoo.com/rss/tv" });
            items.Add(new RssSource { Name = "Music", Url = "http://rss.news.yahoo.com/rss/music" });
            items.Add(new RssSource { Name = "Fashion", Url = "http://rss.news.yahoo.com/rss/fashion" });
            items.Add(new RssSource { Name = "Industry News", Url = "http://rss.news.yahoo.com/rss/enindustry" });
            items.Add(new RssSource { Name = "Arts & Stage", Url = "http://rss.news.yahoo.com/rss/arts" });

            items.Add(new RssSource { Name = "Health", Url = "http://rss.news.yahoo.com/rss/health", Type = RssSourceType.Group });
            items.Add(new RssSource { Name = "Weight Loss & Nutrition", Url = "http://rss.news.yahoo.com/rss/weightloss" });
            items.Add(new RssSource { Name = "Sexual Health", Url = "http://rss.news.yahoo.com/rss/sexualhealth" });
            items.Add(new RssSource { Name = "Medications/Drugs", Url = "http://rss.news.yahoo.com/rss/meds" });
            items.Add(new RssSource { Name = "Parenting", Url = "http://rss.news.yahoo.com/rss/parenting" });
            items.Add(new RssSource { Name = "Seniors and Aging", Url = "http://rss.news.yahoo.com/rss/seniors" });
            items.Add(new RssSource { Name = "Diseases & Conditions", Url = "http://rss.news.yahoo.com/rss/diseases" });
            items.Add(new RssSource { Name = "AIDS/HIV", Url = "http://rss.news.yahoo.com/rss/aids" });
            items.Add(new RssSource { Name = "Cancer", Url = "http://rss.news.yahoo.com/rss/cancer" });

            items.Add(new RssSource { Name = "Science", Url = "http://rss.news.yahoo.com/rss/science", Type = RssSourceType.Group });
            items.Add(new RssSource { Name = "Weather News", Url = "http://rss.news.yahoo.com/rss/weather" });
            items.Add(new RssSource { Name = "Space & Astronomy", Url = "http://rss.news.yahoo.com/rss/space" });
            items.Add(new RssSource { Name = "Animals & Pets", Url = "http://rss.news.yahoo.com/rss/pets" });
            items.Add(new RssSource { Name = "Dinosaurs & Fossils", Url = "http://rss.news.yahoo.com/rss/fossils" });
            items.Add(new RssSource { Name = "Biotechnology", Url = "http://rss.news.yahoo.com/rss/biotech" });
            items.Add(new RssSource { Name = "Energy", Url = "http://rss.news.yahoo.com/rss/energy" });
            items.Add(new RssSource { Name = "Environment", Url = "http://rss.news.yahoo.com/rss/environment" });

            items.Add(new RssSource { Name = "Opinion/Editorial", Url = "http://rss.news.yahoo.com/rss/oped", Type = RssSourceType.Group });
            items.Add(new RssSource { Name = "Politics Op/Ed", Url = "http://rss.news.yahoo.com/rss/politicsopinion" });
            items.Add(new RssSource { Name = "Business Op/Ed", Url = "http://rss.news.yahoo.com/rss/buscommentary" });

            // Sports, Odd News, Obituaries, Most Emailed and Most Viewed are groups with no plain
            // entries under them.
            items.Add(new RssSource { Name = "Sports", Url = "http://rss.news.yahoo.com/rss/sports", Type = RssSourceType.Group });

            items.Add(new RssSource { Name = "Odd News", Url = "http://rss.news.yahoo.com/rss/oddlyenough", Type = RssSourceType.Group });

            items.Add(new RssSource { Name = "Obituaries", Url = "http://rss.news.yahoo.com/rss/obits", Type = RssSourceType.Group });

            items.Add(new RssSource { Name = "Most Emailed", Url = "http://rss.news.yahoo.com/rss/mostemailed", Type = RssSourceType.Group });
            items.Add(new RssSource { Name = "Most Viewed", Url = "http://rss.news.yahoo.com/rss/mostviewed", Type = RssSourceType.Group });
        }

        private bool LoadUserData()
        {
            // Reads the app's settings store; a null store counts as no user data.
            var userSettings = (Application.Current as App).IsolatedStorageUserSettings;

            if (userSettings != null && userSettings.Contains(RssSourceListSettingKey))
            {
                // If the stored value isn't a List<RssSource>, the cast yields null but true is
                // still returned, so the defaults aren't used and the next Instance access tries
                // loading again.
                items = userSettings[RssSourceListSettingKey] as List<RssSource>;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Stored data wins; the default catalog is built only when nothing is stored under the
        /// key.
        /// </summary>
        private void Load()
        {
            if (!LoadUserData())
            {
                LoadDefaultData();
            }
        }

        /// <summary>
        /// Does nothing when the app exposes no settings store.
        /// </summary>
        public void Save()
        {
            var userSettings = (Application.Current as App).IsolatedStorageUserSettings;

            if (userSettings != null)
            {
                // The list object is put under the key, and saving the settings store writes every
                // pending setting, not just this one.
                userSettings[RssSourceListSettingKey] = items;
                userSettings.Save();
            }
        }
    }


}
