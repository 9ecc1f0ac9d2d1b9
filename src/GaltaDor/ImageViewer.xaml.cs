/*
 * Shows one image whose URI arrives in the "imagePath" navigation query value, and lets the user
 * save it or go back. Saving looks for the first unused numbered file name in isolated storage and
 * writes the displayed bitmap there as a JPEG at quality 85. It then reads that file back and adds
 * it to the device's media library. The first app bar button is disabled for the whole save and
 * re-enabled in the finally block, whatever the outcome.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

using System.IO.IsolatedStorage;
using System.Windows.Media.Imaging;

using System.Windows.Resources;
using System.IO;

using Microsoft.Xna.Framework.Media;

namespace GaltaDor
{
    public partial class ImageViewer : PhoneApplicationPage
    {
        public ImageViewer()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            string imagePath;
            // If the query has no imagePath, Image keeps whatever source the XAML gave it; the
            // value is used as an absolute URI.
            if (this.NavigationContext.QueryString.TryGetValue("imagePath", out imagePath))
            {
                Image.Source = new BitmapImage(new Uri(imagePath));
            }

            base.OnNavigatedTo(e);
        }

        private void appbar_SaveButton_Click(object sender, EventArgs e)
        {
            (this.ApplicationBar.Buttons[0] as ApplicationBarIconButton).IsEnabled = false;

            try
            {
                using (IsolatedStorageFile isolatedStorage = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    string fileName = null;
                    // Candidate names use the counter padded to four digits, so i = 7 gives the
                    // prefix followed by "0007.jpg"; the loop stops at the first name that does
                    // not exist yet.
                    for (int i = 0; i < 9999; i++)
                    {
                        fileName = "YahooNews" + i.ToString("D4") + ".jpg";
                        if (!isolatedStorage.FileExists(fileName))
                            break;
                    }
                    if (fileName == null)
                    {
                        throw (new System.Exception("Unable to find avaiable filename."));
                    }

                    using (IsolatedStorageFileStream fileStream = isolatedStorage.CreateFile(fileName))
                    {
                        // The cast needs Image.Source to be the BitmapImage set in OnNavigatedTo;
                        // any other source throws here and ends in the catch below.
                        BitmapImage bitmapImage = (BitmapImage)Image.Source;
                        WriteableBitmap jpegBitmap = new WriteableBitmap(bitmapImage);

                        // Encodes at the bitmap's own pixel size; 0 is the orientation argument
                        // and 85 the JPEG quality.
                        Extensions.SaveJpeg(jpegBitmap, fileStream, jpegBitmap.PixelWidth, jpegBitmap.PixelHeight, 0, 85);
                    }

                    // save to libray
                    using (IsolatedStorageFileStream fileStream = isolatedStorage.OpenFile(fileName, FileMode.Open, FileAccess.Read))
                    {
                        // The library copy is read from the file just written, so the previous
                        // using block must have closed the write stream first.
                        MediaLibrary library = new MediaLibrary();
                        library.SavePicture(fileName, fileStream);
                    }
                    MessageBox.Show("Picture " + fileName + " is saved to your device.");
                }
            }
            catch (System.Exception ex)
            {
                // Failures in storage, encoding or the library all end here with the same generic
                // message.
                MessageBox.Show("Sorry, we failed to save this photo.");
            }
            finally
            {
                (this.ApplicationBar.Buttons[0] as ApplicationBarIconButton).IsEnabled = true;
            }
        }

        private void appbar_CloseButton_Click(object sender, EventArgs e)
        {
            this.NavigationService.GoBack();
        }
    }
}
