/*
 * A bindable pair of display text and a color string that raises PropertyChanged for Text or Color
 * only when the new value differs from the stored one.
 */
using System.ComponentModel;

namespace YahooNews.Views
{
	public class ColorItem : INotifyPropertyChanged
	{
		/// <summary>
		/// Backs the Text property despite its name.
		/// </summary>
		string title;
        public string Text
		{
			get { return title; }
			set
			{
				if (value != title)
				{
					title = value;
                    NotifyPropertyChanged("Text");
				}
			}
		}
		string color;
		public string Color
		{
			get { return color; }
			set
			{
				if (value != color)
				{
					color = value;
					NotifyPropertyChanged("Color");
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
}
