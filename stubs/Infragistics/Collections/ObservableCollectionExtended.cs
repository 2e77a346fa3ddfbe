// Stand-in for Infragistics.Collections.ObservableCollectionExtended<T>, which is not served on
// NuGet: an ObservableCollection whose change notifications are held between BeginUpdate and
// EndUpdate and given as one Reset when the last update ends.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Infragistics.Collections
{
    public class ObservableCollectionExtended<T> : ObservableCollection<T>
    {
        private int updateCount;

        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
            {
                base.OnPropertyChanged(new PropertyChangedEventArgs("Count"));
                base.OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (updateCount == 0)
            {
                base.OnCollectionChanged(e);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (updateCount == 0)
            {
                base.OnPropertyChanged(e);
            }
        }
    }
}
