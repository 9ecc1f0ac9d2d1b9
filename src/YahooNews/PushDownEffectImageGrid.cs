/*
 * Grid that gives its image a pressed look. A left-button press shrinks the image by 3 on each
 * side and shifts it through its margin, and a release or a pointer leave undoes this. The image
 * and text block are found by position in the visual tree and cached on first use, so the grid's
 * child layout must match those indexes. A flag keeps each push paired with one restore, so
 * repeated events don't shrink or grow the image twice.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Linq.Expressions;

namespace YahooNews
{
    public class PushDownEffectImageGrid : Grid
    {
        private const double PushMovement = 3;

        /// <summary>
        /// Loaded can fire more than once, for example after re-entering the tree, so this flag
        /// keeps the handlers from being attached twice.
        /// </summary>
        bool isLoaded = false;

        private Image _Image;
        private TextBlock _TextBlock;

        public PushDownEffectImageGrid()
            : base()
        {
            Loaded += new RoutedEventHandler(PushDownEffectImageGrid_Loaded);
        }

        void PushDownEffectImageGrid_Loaded(object sender, RoutedEventArgs e)
        {
            if (!isLoaded)
            {
                this.Image.MouseLeftButtonDown += new MouseButtonEventHandler(Image_MouseLeftButtonDown);
                this.Image.MouseLeftButtonUp += new MouseButtonEventHandler(Image_MouseLeftButtonUp);
                this.Image.MouseLeave += new MouseEventHandler(Image_MouseLeave);
                isLoaded = true;
            }
        }

        public Image Image
        {
            get
            {
                if (_Image == null)
                {
                    // Expects the grid's first child to hold the Image as its own first child. A
                    // non-Image at that spot makes this null.
                    _Image = VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(this, 0), 0) as Image;
                }
                return _Image;
            }
        }

        public TextBlock TextBlock
        {
            get
            {
                if (_TextBlock == null)
                {
                    // Expects the grid's second child to hold the TextBlock at its child index 1.
                    _TextBlock = VisualTreeHelper.GetChild(VisualTreeHelper.GetChild(this, 1), 1) as TextBlock;
                }
                return _TextBlock;
            }
        }

        bool isImagePushedDown = false;

        private void ImagePushDown()
        {
            if (!isImagePushedDown)
            {
                // For example, a 100 by 100 image becomes 94 by 94. If Width or Height is unset
                // (NaN), it stays NaN and only the margin changes.
                Image.Width = Image.Width - PushMovement * 2;
                Image.Height = Image.Height - PushMovement * 2;
                Thickness margin = Image.Margin;
                // Left, top and right margins grow by 3 while the bottom margin stays the same.
                Image.Margin = new Thickness(margin.Left + PushMovement, margin.Top + PushMovement, margin.Right + PushMovement, margin.Bottom);
                isImagePushedDown = true;
            }
        }

        private void ImagePopup()
        {
            if (isImagePushedDown)
            {
                Image.Width = Image.Width + PushMovement * 2;
                Image.Height = Image.Height + PushMovement * 2;
                Thickness margin = Image.Margin;
                // This is the exact inverse of ImagePushDown, so one push followed by one popup
                // returns the size and margin to their starting values.
                Image.Margin = new Thickness(margin.Left - PushMovement, margin.Top - PushMovement, margin.Right - PushMovement, margin.Bottom);
                isImagePushedDown = false;
            }
        }

        void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ImagePushDown();
        }

        void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            ImagePopup();
        }

        void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ImagePopup();
        }
    }
}
