using System.Collections.ObjectModel;

namespace YahooNews
{
    /// <summary>
    /// 处理 MainPage 的逻辑、数据模型以及与视图对应的 ViewModel。
    /// </summary>
    public class RssSourceListViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// A single shared instance that the topics list binds to.
        /// </summary>
        static RssSourceListViewModel instance = new RssSourceListViewModel();

        /// <summary>
        /// 用于 GUI 显示的 ViewModel 的静态实例。
        /// </summary>
        public static RssSourceListViewModel Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// 的构造函数。
        /// 初始化数据对象的 Items 集合
        /// </summary>
        private RssSourceListViewModel()
        {
            this.Items = new ObservableCollection<RssSourceItemViewModel>();
        }

        /// <summary>
        /// 包装数据模型对象的集合
        /// </summary>
        public ObservableCollection<RssSourceItemViewModel> Items { get; private set; }
        
        /// <summary>
        /// 从访问模型对象中加载。更新和所有 ViewModel 的相关性质。
        /// 包装的访问模型对象
        /// </summary>
        public void Load(RssFeedList rssTopicList)
        {
            // Clearing first means a reload never duplicates entries.
            this.Items.Clear();

            foreach (RssFeed topic in rssTopicList.Items)
            {
                this.Items.Add(new RssSourceItemViewModel() { Title = topic.RssSource.Name });
            }
        }

        #region INotifyPropertyChanged 成员

        /// <summary>
        /// 当变更 ViewModel 的属性时发生事件。
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 更改通知
        /// </summary>
        /// <param name="propertyName">改变属性的名称</param>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                // 当属性值变更用户界面会相应更新
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

    }
}
