/*
 * Holds display preferences for news text and persists the whole object under one key in the app's
 * isolated storage settings. Instance loads lazily on first access. It uses the stored object if
 * one exists, otherwise a new object with the field defaults. Property changes stay in memory
 * until Save stores this instance and flushes the settings.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Media;

namespace YahooNews
{
    public class UserSettings
    {
        private static UserSettings instance = null;
        private static readonly string UserSettingsKey = "UserSettings";

        public static UserSettings Instance
        {
            get
            {
                // The result of Load is cached, so every later read returns the same object.
                if (instance == null)
                {
                    instance = Load();
                }
                return instance;
            }
        }

        public bool DoneInitialRssListSettings = false;

        /// <summary>
        /// The alpha is 0, so the default background is fully transparent white.
        /// </summary>
        private Color newsBackgroundColor = Color.FromArgb(0, 0xFF, 0xFF, 0xFF);

        public Color NewsBackgroundColor
        {
            get { return newsBackgroundColor; }
            set { newsBackgroundColor = value; }
        }

        private bool useSystemThemeColorForForeground = true;

        public bool UseSystemThemeColorForForeground
        {
            get { return useSystemThemeColorForForeground; }
            set { useSystemThemeColorForForeground = value; }
        }

        /// <summary>
        /// Opaque red by default.
        /// </summary>
        private Color newsForegroundColor = Color.FromArgb(0xFF, 0xFF, 0x00, 0x00);

        public Color NewsForegroundColor
        {
            get { return newsForegroundColor; }
            set { newsForegroundColor = value; }
        }

        private double newsFontSize = 25;

        public double NewsFontSize
        {
            get { return newsFontSize; }
            set { newsFontSize = value; }
        }

        public string BingImageFilePath;
        public DateTime BingImageFileDate;

        #region 加载数据方法
        private static UserSettings LoadDefaultData()
        {           
            return new UserSettings();
        }

        private static UserSettings LoadUserData()
        {
            IsolatedStorageSettings setting = ((App)Application.Current).IsolatedStorageUserSettings;
            if (setting != null && setting.Contains(UserSettingsKey))
            {
                // A stored value of another type becomes null through as, which makes Load fall
                // back to defaults.
                return setting[UserSettingsKey] as UserSettings;
            }
            return null;
        }

        private static UserSettings Load()
        {
            UserSettings userSettingsData = LoadUserData();
            if (userSettingsData == null)
            {
                userSettingsData = LoadDefaultData();
            }
            return userSettingsData;
        }

        public void Save()
        {
            IsolatedStorageSettings setting = ((App)Application.Current).IsolatedStorageUserSettings;
            if (setting != null)
            {
                // The object itself is placed under the key. setting.Save then writes the settings
                // out, and before that only the in-memory dictionary changes.
                setting[UserSettingsKey] = this;
                setting.Save();
            }
        } 
        #endregion

    }
}
