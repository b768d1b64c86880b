/*
 * Attached properties let any element carry sorting metadata: an IsSorted flag, a property name,
 * and an integer order that defaults to zero. Two extension methods wrap a list in a new
 * ListCollectionView. One sorts by each item's attached SortOrder through a Sorter comparer. The
 * other sorts by a named property through a SortDescription. IsSorted and SortPropertyName are
 * only stored and read here, and neither extension method looks at them.
 */
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using Norlebex.General.Presentation.Collections;

namespace Norlebex.General.Presentation.Composite {
    public static class RegionSortHelper {
        /// 是否启用排序属性, 默认false
        public static readonly DependencyProperty IsSortedProperty =
            DependencyProperty.RegisterAttached("IsSorted", typeof(bool), typeof(RegionSortHelper), new FrameworkPropertyMetadata(false));

        public static bool GetIsSorted(DependencyObject dp) {
            return (bool)dp.GetValue(IsSortedProperty); 
        }

        public static void SetIsSorted(DependencyObject dp, bool value) {
            dp.SetValue(IsSortedProperty, value); 
        }

        /// 排序属性名
        public static readonly DependencyProperty SortPropertyNameProperty =
            DependencyProperty.RegisterAttached("SortPropertyName", typeof(string), typeof(RegionSortHelper), new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        public static string GetSortPropertyName(DependencyObject dp) {
            return (string)dp.GetValue(SortPropertyNameProperty); 
        }

        public static void SetSortPropertyName(DependencyObject dp, string value) {
            dp.SetValue(SortPropertyNameProperty, value); 
        }

        /// 排序属性Order, 默认为0
        public static readonly DependencyProperty SortOrderProperty =
            DependencyProperty.RegisterAttached("SortOrder", typeof(int), typeof(RegionSortHelper), new FrameworkPropertyMetadata(0));

        public static int GetSortOrder(DependencyObject dp) {
            return (int)dp.GetValue(SortOrderProperty); 
        }

        public static void SetSortOrder(DependencyObject dp, int value) {
            dp.SetValue(SortOrderProperty, value); 
        }

        /// <summary>
        /// Each call builds a new view over the same list, so separate calls return views that do
        /// not share sort settings.
        /// </summary>
        public static ListCollectionView GetSortedItemsSource(this IList itemsSource, ListSortDirection listSortDirection = ListSortDirection.Ascending) {
            var view = new ListCollectionView(itemsSource);
            // Items are compared by their attached SortOrder, and an unset value reads as the
            // default 0, so orders 2, unset and -1 sort ascending as -1, unset, 2.
            var sorter = new Sorter<DependencyObject>((x, y) => GetSortOrder(x).CompareTo(GetSortOrder(y)), listSortDirection);
            //这种方法为Sorter类传递了一个Compare委托, 相当于实现IComparer接口
            view.CustomSort = sorter;
            return view;
        }

        public static ListCollectionView GetSortedItemsSource(this IList itemsSource, string sortPropertyName, ListSortDirection listSortDirection = ListSortDirection.Ascending) {
            var view = new ListCollectionView(itemsSource);
            view.SortDescriptions.Clear();
            // This single SortDescription is the view's only sort key, so items are ordered by
            // sortPropertyName alone.
            view.SortDescriptions.Add(new SortDescription(sortPropertyName, listSortDirection));
            return view;
        }
    }
}
