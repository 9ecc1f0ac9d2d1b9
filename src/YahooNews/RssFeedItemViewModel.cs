/*
 * Bindable holder for one feed item's title, publish time, image URL and description, all as
 * strings. Each setter stores the new value and raises PropertyChanged with the matching property
 * name, but only when the value differs from the stored one. Bound UI therefore refreshes once per
 * real change.
 */
using System.ComponentModel;
using System.ServiceModel.Syndication;

namespace YahooNews
{
    public class RssFeedItemViewModel : INotifyPropertyChanged
    {
        string title;
        public string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                // String inequality compares contents, so assigning an equal string, or null over
                // null, raises no notification.
                if (value != this.title)
                {
                    this.title = value;
                    NotifyPropertyChanged("Title");
                }
            }
        }

        string publishTime;
        public string PublishTime
        {
            get
            {
                return this.publishTime;
            }
            set
            {
                if (value != this.publishTime)
                {
                    this.publishTime = value;
                    NotifyPropertyChanged("PublishTime");
                }
            }
        }

        string imageUrl;
        public string ImageUrl
        {
            get
            {
                return this.imageUrl;
            }
            set
            {
                if (value != this.imageUrl)
                {
                    this.imageUrl = value;
                    NotifyPropertyChanged("ImageUrl");
                }
            }
        }

        string description;
        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                if (value != this.description)
                {
                    this.description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler is attached. The name passed must match the property name
        /// exactly for bindings to update.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
