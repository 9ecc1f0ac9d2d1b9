/*
 * Downloads an image from a URL, saves it as a JPEG in isolated storage, then raises
 * ImageDownloadedEvent with the URL. StartDownload records both paths and creates a BitmapImage on
 * the UI thread. When the image opens, its pixels are copied into a WriteableBitmap there, and the
 * file write happens on a thread pool thread, which also raises the event. Exceptions at either
 * stage are swallowed, and the event is raised only after the file is written.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows.Media.Imaging;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using Microsoft.Phone.Controls;
using System.Threading;

namespace GaltaDor
{
    public class ImageDownloader
    {
        /// <summary>
        /// Both fields hold the paths from the latest StartDownload call and are read when the
        /// image opens.
        /// </summary>
        private string localPath;
        private string remotePath;

        public ImageDownloader()
        {
        }

        public void StartDownload(string url, string localPath)
        {
            this.localPath = localPath;
            this.remotePath = url;

            // BitmapImage must be created on the UI thread. CreateOptions None, set before UriSource,
            // makes it load right away instead of waiting until it is shown.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            {
                try
                {
                    BitmapImage image = new BitmapImage();
                    image.CreateOptions = BitmapCreateOptions.None;
                    image.ImageOpened += Image_ImageOpened;
                    image.UriSource = new Uri(url);
                }
                catch (Exception)
                {
                }
            });
        }

        private void Image_ImageOpened(object sender, RoutedEventArgs e)
        {
            // Built on the UI thread inside ImageOpened, so the background write below works from
            // this copy rather than from the BitmapImage.
            WriteableBitmap bitmap = new WriteableBitmap((sender as BitmapImage));
            ThreadPool.QueueUserWorkItem((o) =>
            {
                try
                {
                    using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        // Any existing file at the path is deleted first, so the new JPEG takes
                        // its place.
                        if (storage.FileExists(localPath))
                        {
                            storage.DeleteFile(localPath);
                        }

                        using (IsolatedStorageFileStream stream = storage.CreateFile(localPath))
                        {
                            // Keeps the source pixel size. 85 is the JPEG quality and 0 the
                            // orientation argument.
                            bitmap.SaveJpeg(stream, bitmap.PixelWidth, bitmap.PixelHeight, 0, 85);
                        }
                    }
                    // Raised on the pool thread, so handlers that touch the UI must marshal back
                    // to it themselves.
                    FireImageDownloadedEvent(remotePath);
                }
                catch (Exception)
                {
                }
            });
        }

        public class ImageDownloadedEventArgs : EventArgs
        {
            private string imagePath;

            public ImageDownloadedEventArgs(string bingImagePath)
            {
                imagePath = bingImagePath;
            }

            public string ImagePath
            {
                get { return imagePath; }
                set { imagePath = value; }
            }
        }

        public event EventHandler<ImageDownloadedEventArgs> ImageDownloadedEvent;

        private void FireImageDownloadedEvent(string imagePath)
        {
            // Copying the delegate first keeps the null check and the call working on the same
            // handler list, even if a handler is removed in between.
            EventHandler<ImageDownloadedEventArgs> localEvent = ImageDownloadedEvent;
            if (localEvent != null)
            {
                localEvent(this, new ImageDownloadedEventArgs(imagePath));
            }
        }
    }
}
