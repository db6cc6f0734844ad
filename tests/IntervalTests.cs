/*
 * Checks Interval.Description formatting and the setters that refuse bad values; Make is the
 * shared builder the chart tests also use.
 */
using System;
using System.Globalization;
using System.Threading;
using Xunit;

namespace SolraRex.IntervalChart.Tests
{
    public class IntervalTests
    {
        /// <summary>
        /// Each call makes two new endpoint objects, so tests can edit them independently.
        /// </summary>
        internal static Interval Make(double left, EndpointType leftType, double right, EndpointType rightType)
        {
            Interval interval = new Interval();
            interval.Left = new IntervalEndpoint { Value = left, EndpointType = leftType };
            interval.Right = new IntervalEndpoint { Value = right, EndpointType = rightType };
            return interval;
        }

        [Fact]
        public void DescriptionMarksEndTypesInfinityAndCulture()
        {
            Sta.Run(delegate()
            {
                // Set on the fresh thread that Sta.Run starts, this culture does not leak into
                // other tests.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // German culture prints 1.5 as "1,5"; open ends use round brackets, closed ends
                // angle brackets, and negative infinity prints as "-∞".
                Assert.Equal("(1,5, 3>", Make(1.5, EndpointType.Open, 3, EndpointType.Closed).Description);
                Assert.Equal("<-\u221E, 5)", Make(double.NegativeInfinity, EndpointType.Closed, 5, EndpointType.Open).Description);
            });
        }

        [Fact]
        public void BadValuesAreRefusedWhenSet()
        {
            Sta.Run(delegate()
            {
                IntervalEndpoint endpoint = new IntervalEndpoint();
                Assert.Throws<ArgumentException>(delegate() { endpoint.Value = double.NaN; });
                Assert.Throws<ArgumentException>(delegate() { endpoint.EndpointType = (EndpointType)0; });
                Interval interval = new Interval();
                Assert.Throws<ArgumentException>(delegate() { interval.Shift = 0; });
                Assert.Throws<ArgumentException>(delegate() { interval.Shift = 5; });
                // Refused sets leave the defaults, Value 0 and Shift 1, unchanged.
                Assert.Equal(0D, endpoint.Value);
                Assert.Equal(1, interval.Shift);
            });
        }
    }
}
