/*
 * Models one chart interval as two endpoint objects plus a Shift value, and turns the chart's
 * shared range into pixel geometry for bindings. Changing Left, Right or Shift sends a
 * RefreshMessage on the interval's MessageChannel, and a newly set endpoint receives that channel
 * so its own changes do the same. The chart answers by writing Scale, Min and Max, whose setters
 * raise notifications for ActualMargin and ActualWidth, both computed from those three values and
 * the endpoints.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Globalization;

namespace SolraRex.IntervalChart
{
    public class Interval : DependencyObjectNotifier
    {
        /// <summary>
        /// Left and Right default to null; Description and ActualWidth dereference both, so both
        /// must be set before those are read.
        /// </summary>
        public static DependencyProperty LeftProperty = DependencyProperty.Register("Left", typeof(IntervalEndpoint), typeof(Interval), new FrameworkPropertyMetadata(null, EndpointPropertyChanged));
        public static DependencyProperty RightProperty = DependencyProperty.Register("Right", typeof(IntervalEndpoint), typeof(Interval), new FrameworkPropertyMetadata(null, EndpointPropertyChanged));
        /// <summary>
        /// Defaults to 1; IsShiftValid rejects values outside 1..4, so setting e.g. 5 throws
        /// ArgumentException.
        /// </summary>
        public static DependencyProperty ShiftProperty = DependencyProperty.Register("Shift", typeof(int), typeof(Interval), new FrameworkPropertyMetadata(1, ShiftPropertyChanged), IsShiftValid);

        private MessageChannel _messageChannel;

        /// <summary>
        /// Set by the chart; a new channel is passed to both current endpoints, while endpoints
        /// assigned later get it through EndpointPropertyChanged.
        /// </summary>
        internal MessageChannel MessageChannel
        {
            get { return _messageChannel; }
            set 
            {
                if (_messageChannel != value)
                {
                    _messageChannel = value;
                    if (Left != null)
                        Left.MessageChannel = value;
                    if (Right != null)
                        Right.MessageChannel = value;
                }
            }
        }

        private double _scale;
        /// <summary>
        /// Pixels per unit; changing it changes ActualWidth but not the left offset's inputs, so
        /// both names are raised. Every refresh sets it, so Description is raised here too.
        /// </summary>
        internal double Scale
        {
            get { return _scale; }
            set 
            { 
                _scale = value;
                OnPropertyChanged("Scale");
                OnPropertyChanged("ActualWidth");
                OnPropertyChanged("Description");
            }
        }

        private double _min;
        /// <summary>
        /// Min and Max are the chart's range bounds in value units, the same for all intervals;
        /// they fix where a bar starts and how far an unbounded side reaches.
        /// </summary>
        internal double Min
        {
            get { return _min; }
            set 
            { 
                _min = value;
                OnPropertyChanged("ActualMargin");
                OnPropertyChanged("ActualWidth");
            }
        }

        private double _max;
        internal double Max
        {
            get { return _max; }
            set 
            {
                _max = value;
                OnPropertyChanged("ActualMargin");
                OnPropertyChanged("ActualWidth");
            }
        }

        /// <summary>
        /// Open ends use round brackets and closed ends angle brackets, with values in the current
        /// culture: closed 1 to +∞ reads "&lt;1, +∞)".
        /// </summary>
        public string Description
        {
            get 
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(Left.EndpointType == EndpointType.Open ? "(" : "<");
                sb.Append(Left.IsInfinity ? "-\u221E" : Left.Value.ToString(CultureInfo.CurrentCulture));
                sb.Append(", ");
                sb.Append(Right.IsInfinity ? "+\u221E" : Right.Value.ToString(CultureInfo.CurrentCulture));                
                sb.Append(Right.EndpointType == EndpointType.Open ? ")" : ">");
                return sb.ToString();
            }
        }

        public IntervalEndpoint Left
        {
            get 
            {
                return (IntervalEndpoint)GetValue(LeftProperty); 
        }
            set { SetValue(LeftProperty, value); }
        }

        public IntervalEndpoint Right { 
            get 
            {
                return (IntervalEndpoint)GetValue(RightProperty); 
            }
            set { SetValue(RightProperty, value); } 
        }

        /// <summary>
        /// Larger finite endpoint value, whichever side holds it, or NaN when neither end is
        /// finite: Left 7, Right 2 gives 7; Left -∞, Right 4 gives 4.
        /// </summary>
        internal double Greater
        {
            get 
            {
                double result = double.NaN;
                if ((Left != null) && (!Left.IsInfinity))
                    result = Left.Value;
                if ((Right != null) && (!Right.IsInfinity))
                {
                    if (Right.Value > result || double.IsNaN(result))
                        result = Right.Value;
                }
                return result;
            }
        }

        /// <summary>
        /// Smaller finite endpoint value, by the same rules as Greater: Left 7, Right 2 gives 2.
        /// </summary>
        internal double Lower
        {
            get 
            {
                double result = double.NaN;
                if ((Left != null) && (!Left.IsInfinity))
                    result = Left.Value;
                if ((Right != null) && (!Right.IsInfinity))
                {
                    if (Right.Value < result || double.IsNaN(result))
                        result = Right.Value;
                }
                return result;
            }
        }

        private static bool IsShiftValid(object value)
        {
            int shift = (int)value;
            return shift >= 1 && shift <= 4;
        }

        public int Shift
        {
            get { return (int)GetValue(ShiftProperty); }
            set { SetValue(ShiftProperty, value); }
        }

        /// <summary>
        /// Moves the bar right from the range's Min by GetLeftOffset pixels.
        /// </summary>
        public Thickness ActualMargin 
        {
            get { return new Thickness(GetLeftOffset(), 0D, 0D, 0D); }
        }

        /// <summary>
        /// Bar length in pixels, with an infinite end drawn to Min or Max instead: with Min -5 and
        /// Scale 20, Left -∞ and Right 10 give (10 - -5) * 20 = 300.
        /// </summary>
        public double ActualWidth 
        {
            get 
            { 
                if (Left.IsInfinity && !Right.IsInfinity)
                    return (this.Right.Value - this.Min) * this.Scale;
                if (Right.IsInfinity && !Left.IsInfinity)
                    return (this.Max - this.Left.Value) * this.Scale;
                if (!Right.IsInfinity && !Left.IsInfinity)
                    return (this.Right.Value - this.Left.Value) * this.Scale;
                if (Right.IsInfinity && Left.IsInfinity)
                    return (this.Max - this.Min) * this.Scale;
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// An infinite left end starts at Min, offset 0; otherwise Left 0 with Min -5 and Scale 20
        /// gives 100.
        /// </summary>
        private double GetLeftOffset()
        {
            if (this.Left.IsInfinity)
                return 0D;
            else
                return (this.Left.Value - this.Min) * this.Scale;
        }

        /// <summary>
        /// Shares this interval's channel with the new endpoint, so its later Value or EndpointType
        /// changes also refresh the chart; nothing is sent while the interval has no channel.
        /// </summary>
        private static void EndpointPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            Interval interval = (Interval)sender;
            if (interval.MessageChannel != null)
                interval.MessageChannel.SendMessage(new RefreshMessage());
            if (e.NewValue != null)
                ((IntervalEndpoint)e.NewValue).MessageChannel = interval.MessageChannel;
        }

        private static void ShiftPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            Interval interval = (Interval)sender;
            if (interval.MessageChannel != null)
                interval.MessageChannel.SendMessage(new RefreshMessage());
        }
    }
    
    /// <summary>
    /// Carries no data; the chart only checks that a message is non-null before refreshing.
    /// </summary>
    internal class RefreshMessage
    {
        public RefreshMessage() { }
    }
}
