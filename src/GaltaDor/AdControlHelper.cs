/*
 * Keeps one shared set of ad controls, found by pixel size, and refreshes them together. The
 * single instance is created with the class's static fields. Its constructor starts a 30-second UI
 * dispatcher timer, and each tick asks every cached control for a new ad. GetAdControl first
 * returns a cached control whose Width and Height match. Failing that, it builds one only for
 * 480×80, taking the unit id from AdsConfigManager, and caches it so later calls for that size
 * reuse it.
 */
using System;
using System.Collections.Generic;
using Microsoft.Advertising.Mobile.UI;
using System.Windows.Threading;
using System.Windows;

namespace GaltaDor
{
    public class AdControlHelper
    {
        private static AdControlHelper instance = new AdControlHelper();

        /// <summary>
        /// Controls handed out so far. The timer and GetAdControl both walk this list, and
        /// GetAdControl adds a control only after its size lookup fails.
        /// </summary>
        private List<AdControl> adControlList = new List<AdControl>();

        private DispatcherTimer dispatcherTimer = new DispatcherTimer();

        private AdControlHelper()
        {
            dispatcherTimer.Interval = TimeSpan.FromSeconds(30);
            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Start();
        }

        /// <summary>
        /// Runs on the UI thread because DispatcherTimer ticks there. With an empty list it does
        /// nothing.
        /// </summary>
        void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            foreach (AdControl adControl in adControlList)
            {
                adControl.RequestNextAd();
            }
        }

        public static AdControlHelper Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// 获取广告控件，若所请求的尺寸没有提供广告unit，则返回null
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public AdControl GetAdControl(int width, int height)
        {
            foreach (AdControl adControl in adControlList)
            {
                if (adControl.Width == width && adControl.Height == height)
                {
                    return adControl;
                }
            }

            // Only 480×80 has a unit configured, so any other uncached size falls through to
            // return null. Example: calling GetAdControl(480, 80) twice creates one control on the
            // first call and returns that same object on the second.
            if (width == 480 && height == 80)
            {
                // applicationID: command Application ID in the microsoft ad developer center applications manager
                // adUnitID: command Ad Units ID in the microsoft ad developer center applications manager
                string adUnitId = AdsConfigManager.GetUnitId("News_Yahoo");
                AdControl adControl = InitAdControl("YOUR_AD_APPLICATION_ID", adUnitId, 480, 80);
                if (adControl != null)
                {
                    adControlList.Add(adControl);
                }
                return adControl;
            }

            return null;
        }

        /// <summary>
        /// Returns null when construction or setup throws, so callers get null instead of an
        /// exception. The control uses the contextual ad model and gets its size and bottom
        /// alignment before it is returned.
        /// </summary>
        private AdControl InitAdControl(string applicationID, string adUnitID, int width, int height)
        {
            AdControl myAdControl = null;
            try
            {
                myAdControl = new AdControl(applicationID, adUnitID, AdModel.Contextual, false);

                if (myAdControl == null)
                {
                    return null;
                }
                
                // TestMode is static, so this switches test mode off for every AdControl, not only
                // this one.
                AdControl.TestMode = false;
                myAdControl.Width = width;
                myAdControl.Height = height;
                myAdControl.VerticalAlignment = VerticalAlignment.Bottom;
                myAdControl.AdControlError += new EventHandler<Microsoft.Advertising.Mobile.UI.ErrorEventArgs>(adControl_AdControlError);                
            }
            catch (Exception)
            {
                return null;
            }

            return myAdControl;
        }

        private void adControl_AdControlError(object sender, Microsoft.Advertising.Mobile.UI.ErrorEventArgs e)
        {
        }
    }
}
