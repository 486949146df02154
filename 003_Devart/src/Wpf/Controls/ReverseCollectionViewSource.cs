/*
 * Orders a ListCollectionView's items last-first whenever its View changes, provided Source is an
 * IList, by sorting on each item's position in that list.
 */
using System.Collections;
using System.Windows;
using System.Windows.Data;

namespace Devart.Wpf.Controls
{
    public class ReverseCollectionViewSource : CollectionViewSource
    {
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == ViewProperty)
            {
                ListCollectionView listCollectionView = (e.NewValue as ListCollectionView);
                IList list = (this.Source as IList);
                if (listCollectionView != null && list != null)
                {
                    listCollectionView.CustomSort = new ReverseComparer(list);
                }
            }
        }

        private sealed class ReverseComparer : IComparer
        {
            private readonly IList items;
            public ReverseComparer(IList items)
            {
                this.items = items;
            }
            public int Compare(object x, object y)
            {
                // Compares positions in reverse: with items [a,b,c], Compare(a,c) is
                // 2.CompareTo(0) = 1, so a sorts after c.
                return items.IndexOf(y).CompareTo(items.IndexOf(x));
            }
        }
    }
}
