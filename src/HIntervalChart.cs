/*
 * Draws a horizontal chart of intervals by pushing one shared value range and pixels-per-unit
 * ratio into Interval items. Refresh computes them from the finite endpoint values and from the
 * width of a template element named Host, or of the control itself. It runs on each arrange pass,
 * each item-collection change and each refresh message. Those messages come through a
 * MessageChannel that the chart hands to Interval items as they are added, and each Interval
 * passes it on to its endpoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Collections.Specialized;
using System.Collections;
using System.Windows.Automation.Peers;
using System.Windows.Automation;

namespace SolraRex.IntervalChart
{
    public class HIntervalChart : ItemsControl
    {
        /// <summary>
        /// Always true, so Refresh always applies the four-item limit.
        /// </summary>
        private bool IsFreeWare
        {
            get { return true; }
        }

        /// <summary>
        /// Caps on the size MeasureOverride requests.
        /// </summary>
        private const double IdealWidth = 300D;

        private const double IdealHeight = 160D;

        private readonly MessageChannel _messageChannel;

        static HIntervalChart()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(HIntervalChart), new FrameworkPropertyMetadata(typeof(HIntervalChart)));
        }

        public HIntervalChart()
        {
            _messageChannel = new MessageChannel();
            _messageChannel.MessageReceived += delegate(RefreshMessage m)
            {
                if (m != null)
                    this.Refresh();
            };

            // Items present at construction get the channel here; later ones get it in the
            // CollectionChanged handler.
            foreach (var item in this.Items)
            {
                Interval interval = item as Interval;
                if (interval != null)
                    interval.MessageChannel = _messageChannel;
            }

            INotifyCollectionChanged collectionNotifier = this.Items;
            
            // Refresh runs before new items get the channel, so it works from values only; items
            // that are not an Interval are skipped, as Refresh skips them.
            collectionNotifier.CollectionChanged += delegate(object s, NotifyCollectionChangedEventArgs e)
            {
                this.Refresh();
                if (e.NewItems != null)
                {
                    foreach (Interval interval in e.NewItems.OfType<Interval>())
                    {
                        interval.MessageChannel = _messageChannel;
                    }
                }
            };
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Each arrange pass reruns Refresh, so resizing the control rescales every interval.
            base.ArrangeOverride(finalSize);
            Refresh();
            return finalSize;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            base.MeasureOverride(availableSize);
            // An infinite width becomes 300, while a width of 200 stays 200.
            availableSize.Width = Math.Min(availableSize.Width, IdealWidth);
            availableSize.Height = Math.Min(availableSize.Height, IdealHeight);
            return availableSize;
        }

        internal void Refresh()
        {
            // Counts every item, Interval or not; the exception leaves through whichever layout
            // pass or handler called Refresh.
            if (this.IsFreeWare && this.Items.Count > 4)
                throw new NotSupportedException("Freeware version has limit of 4 intervals. Purchase full version to unlock!");

            Size controlSize = new Size(this.ActualWidth, this.ActualHeight);
            // When found, this element's size replaces the control's.
            FrameworkElement hostNode = FindVisualChildByName<FrameworkElement>(this, "Host");
            if (hostNode != null)
            {
                controlSize.Width = hostNode.ActualWidth;
                controlSize.Height = hostNode.ActualHeight;
            }

            if (this.Items == null || this.Items.Count == 0)
                return;

            // An interval with no finite endpoint gives NaN for both Lower and Greater and is
            // dropped, so both sequences are empty together.
            IEnumerable<double> lowers = this.Items.OfType<Interval>().Select(x => x.Lower).Where(x => !double.IsNaN(x));
            IEnumerable<double> greaters = this.Items.OfType<Interval>().Select(x => x.Greater).Where(x => !double.IsNaN(x));

            double min = double.NaN;
            double max = double.NaN;
            double ratio = double.NaN;
           
            if (lowers.Any() && greaters.Any())
            {
                min = lowers.Min();
                max = greaters.Max();
            }
            // With no finite endpoint at all the range is 0..1, so one unit spans the whole width.
            if (!lowers.Any() && !greaters.Any())
            {
                min = 0;
                max = 1;
                ratio = controlSize.Width / (max - min);
            }
            else if (min == max)
            {
                // Here all finite endpoints share one value, e.g. 3: the range becomes 2..4 and
                // the ratio width/2; infinite ends add no room in this case.
                min = lowers.Min();
                max = greaters.Max();
                min = min - 1;
                max = max + 1;
                ratio = controlSize.Width / (max - min);
            }
            else
            {
                bool isLowerInfinity = this.Items.OfType<Interval>().Any(x => x.Left.IsInfinity);
                bool isGreaterInfinity = this.Items.OfType<Interval>().Any(x => x.Right.IsInfinity);

                min = lowers.Min();
                max = greaters.Max();

                double delta = max - min;
                ratio = controlSize.Width / delta;
                // Any unbounded side widens the range by half the span, and the right side uses
                // the span already widened: for 0..10 on 300 px the ratio is 30; -∞ gives -5..10
                // and ratio 20; +∞ then gives -5..17.5 and ratio about 13.33.
                if (isLowerInfinity)
                {
                    min = min - delta / 2;
                    delta = max - min;
                    ratio = controlSize.Width / delta;
                }
                if (isGreaterInfinity)
                {
                    max = max + delta / 2;
                    delta = max - min;
                    ratio = controlSize.Width / delta;
                }
            }

            // A label shows only for a finite value that no earlier interval used, so [0,5] then
            // [5,8] hides the second 5; Right is tested before Left is added, so [3,3] shows both.
            var dupesHashSet = new HashSet<double>();
            foreach (var item in this.Items.OfType<Interval>())
            {
                item.Left.DisplayValue = !item.Left.IsInfinity && !dupesHashSet.Contains(item.Left.Value);
                item.Right.DisplayValue = !item.Right.IsInfinity && !dupesHashSet.Contains(item.Right.Value);
                dupesHashSet.Add(item.Left.Value);
                dupesHashSet.Add(item.Right.Value);

                // Scale is set first so the notifications that Min and Max raise already see the
                // new ratio.
                item.Scale = ratio;
                item.Min = min;
                item.Max = max;
            }
        }

        /// <summary>
        /// Pre-order depth-first search; the first element with the given name ends it and is
        /// returned as T, or null if it is not a T.
        /// </summary>
        private static T FindVisualChildByName<T>(DependencyObject parent, string name) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                string controlName = child.GetValue(FrameworkElement.NameProperty) as string;

                if (controlName == name)
                {
                    return child as T;
                }
                else
                {
                    T result = FindVisualChildByName<T>(child, name);
                    if (result != null)
                        return result;
                }
            }
            
            return null;
        }
    }

    /// <summary>
    /// Signature of MessageChannel.MessageReceived handlers.
    /// </summary>
    internal delegate void MessageEventHandler(RefreshMessage message);
}
