/*
 * Holds feed-source data: a view-model item whose Title raises PropertyChanged only on an actual
 * change, and the RssSource record with name, URL, selection flag and source type, which defaults
 * to Item.
 */
using System;
using GaltaDor;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Threading;

namespace YahooNews
{
    public class RssSourceItemViewModel : INotifyPropertyChanged
    {
		string title;
        public string Title
		{
			get { return title; }
			set
			{
				if (value != title)
				{
					title = value;
                    NotifyPropertyChanged("Title");
				}
			}
		}

        public event PropertyChangedEventHandler PropertyChanged;
		void NotifyPropertyChanged(string propertyName)
		{
			if (null != PropertyChanged)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
    }
    public class RssSource
    {
        /// <summary>
        /// Equality rests on Name alone, so two sources with the same name but different Url values
        /// compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (obj is RssSource && (obj as RssSource).Name == this.Name);
        }
        public string Name;
        public string Url;
        public bool IsSelected;
        public RssSourceType Type = RssSourceType.Item;
    }
}
