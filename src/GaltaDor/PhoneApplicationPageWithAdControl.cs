/*
 * Lets phone pages host an ad control in an element named AdControlGrid. PlaceAdControl adds the
 * control there, and the Unloaded handler empties that grid, so a page can add its ad again each
 * time it loads.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Advertising.Mobile.UI;
using Microsoft.Phone.Controls;

namespace GaltaDor
{
    public class PhoneApplicationPageWithAdControl : PhoneApplicationPage
    {
        public PhoneApplicationPageWithAdControl()
            : base()
        {
            Unloaded += PhoneApplicationPageWithAdControl_Unloaded;
        }

        void PhoneApplicationPageWithAdControl_Unloaded(object sender, RoutedEventArgs e)
        {
            Grid grid = FindName("AdControlGrid") as Grid;
            if (grid != null)
            {
                // Removing the ad lets the same control get a parent again on the next load.
                grid.Children.Clear();
            }
        }

        protected void PlaceAdControl(AdControl adControl)
        {
            if (adControl != null)
            {
                Grid grid = FindName("AdControlGrid") as Grid;
                if (grid != null)
                {
                    grid.Children.Add(adControl);
                 }
            }
        }
    }
}
