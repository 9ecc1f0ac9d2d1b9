/*
 * Phone page that only builds its XAML-defined content, and navigating to it runs no further code.
 */
using Microsoft.Phone.Controls;
using System.Windows;

namespace YahooNews
{
    public partial class DetailsPage : PhoneApplicationPage
    {
        public DetailsPage()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
        }
    }
}
