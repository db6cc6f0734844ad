/*
 * Holds one end of an interval: a value and an open or closed type, both dependency properties
 * whose changes send a RefreshMessage on the channel set by the owning Interval. The chart sets
 * DisplayValue to decide whether the value's label is shown.
 */
using System;
using System.Windows;

namespace SolraRex.IntervalChart
{
    public class IntervalEndpoint : DependencyObjectNotifier
    {
        /// <summary>
        /// Value defaults to 0 and EndpointType to Open; validation rejects NaN, but infinities
        /// pass, make IsInfinity true and mark an unbounded side.
        /// </summary>
        public static DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(IntervalEndpoint), new FrameworkPropertyMetadata(0d, InnerPropertyChanged), IsValueValid);
        public static DependencyProperty EndpointTypeProperty = DependencyProperty.Register("EndpointType", typeof(EndpointType), typeof(IntervalEndpoint), new FrameworkPropertyMetadata(EndpointType.Open, InnerPropertyChanged), IsEndpointTypeValid);

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public EndpointType EndpointType
        {
            get { return (EndpointType)GetValue(EndpointTypeProperty); }
            set { SetValue(EndpointTypeProperty, value); }
        }
 
        public bool IsInfinity { get { return Double.IsInfinity(Value);  } }

        private bool _displayValue;
        public bool DisplayValue
        {
            get { return _displayValue; }
            internal set 
            { 
                _displayValue = value;
                OnPropertyChanged("DisplayValue");
            }
        }

        private double _virtualValue;
        internal double VirtualValue
        {
            get { return _virtualValue; }
            set
            {
                _virtualValue = value;
                OnPropertyChanged("VirtualValue");
            }
        }

        internal MessageChannel MessageChannel { get; set; }

        /// <summary>
        /// Accepts only the two named members, so setting a cast value such as 0 throws
        /// ArgumentException.
        /// </summary>
        private static bool IsEndpointTypeValid(object value)
        {
            EndpointType et = (EndpointType)value;
            return et == EndpointType.Open || et == EndpointType.Closed;
        }

        private static bool IsValueValid(object value)
        {
            double d = (double)value;
            return !double.IsNaN(d);
        }

        /// <summary>
        /// With no channel yet, as before the endpoint is attached to a chart, a change sends
        /// nothing.
        /// </summary>
        private static void InnerPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            IntervalEndpoint ep = (IntervalEndpoint)sender;
            if (ep.MessageChannel != null)
                ep.MessageChannel.SendMessage(new RefreshMessage());
        }
    }
}
