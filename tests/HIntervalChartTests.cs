/*
 * Lays out HIntervalChart and HorizontalAxis at fixed sizes and checks the pixels given to each
 * Interval. It also checks which endpoint values are labelled, that endpoint edits rescale items
 * and notify bindings, and the four-item limit. Each body runs through Sta.Run because WPF
 * elements need an STA thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using Xunit;

namespace SolraRex.IntervalChart.Tests
{
    public class HIntervalChartTests
    {
        [Fact]
        public void IntervalsShareOneScaleAcrossHostAndLabelEachValueOnce()
        {
            Sta.Run(delegate()
            {
                Interval unbounded = IntervalTests.Make(double.NegativeInfinity, EndpointType.Open, 5, EndpointType.Closed);
                Interval first = IntervalTests.Make(0, EndpointType.Closed, 5, EndpointType.Open);
                Interval second = IntervalTests.Make(5, EndpointType.Open, 10, EndpointType.Closed);
                HIntervalChart chart = new HIntervalChart();
                // Host is 300 - 30 = 270 wide, so the range -5..10 gives 18 pixels a unit.
                chart.Padding = new Thickness(0, 0, 30, 0);
                chart.Items.Add(unbounded);
                chart.Items.Add(first);
                chart.Items.Add(second);
                chart.Measure(new Size(300, 160));
                chart.Arrange(new Rect(0, 0, 300, 160));

                // Offsets are (value + 5) * 18, so 0 gives 90 and 5 gives 180, and widths are
                // lengths times 18; the unbounded bar is expected to start at the host's left edge
                // and end at 5, 180 pixels.
                Assert.Equal(0D, unbounded.ActualMargin.Left);
                Assert.Equal(180D, unbounded.ActualWidth);
                Assert.Equal(90D, first.ActualMargin.Left);
                Assert.Equal(90D, first.ActualWidth);
                Assert.Equal(180D, second.ActualMargin.Left);
                Assert.Equal(90D, second.ActualWidth);

                // The value 5 ends three intervals, but only unbounded.Right, the first in item
                // order, is expected to show it; the infinite left end shows no label.
                Assert.False(unbounded.Left.DisplayValue);
                Assert.True(unbounded.Right.DisplayValue);
                Assert.True(first.Left.DisplayValue);
                Assert.False(first.Right.DisplayValue);
                Assert.False(second.Left.DisplayValue);
                Assert.True(second.Right.DisplayValue);
            });
        }

        [Fact]
        public void EndpointEditRescalesAndReachesBindings()
        {
            Sta.Run(delegate()
            {
                Interval first = IntervalTests.Make(0, EndpointType.Closed, 5, EndpointType.Closed);
                Interval second = IntervalTests.Make(5, EndpointType.Open, 10, EndpointType.Open);
                HIntervalChart chart = new HIntervalChart();
                chart.Items.Add(first);
                chart.Items.Add(second);
                chart.Measure(new Size(300, 160));
                chart.Arrange(new Rect(0, 0, 300, 160));
                TextBlock description = new TextBlock();
                // Bound before the edit, these texts start as "(5, 10)" and "Open", so the final
                // asserts show that the edit raises change notices.
                description.SetBinding(TextBlock.TextProperty, new Binding("Description") { Source = second });
                TextBlock type = new TextBlock();
                type.SetBinding(TextBlock.TextProperty, new Binding("EndpointType") { Source = second.Right });

                // The range grows from 0..10 to 0..20, so 30 pixels a unit become 15.
                second.Right.Value = 20;
                second.Right.EndpointType = EndpointType.Closed;

                // No further Measure or Arrange runs, so the edit itself must update sizes: going
                // from 30 to 15 pixels a unit, 0..5 gives 75 and 5..20 gives 225.
                Assert.Equal(75D, first.ActualWidth);
                Assert.Equal(75D, second.ActualMargin.Left);
                Assert.Equal(225D, second.ActualWidth);
                // An open left end prints "(" and a closed right end prints ">".
                Assert.Equal("(5, 20>", description.Text);
                Assert.Equal("Closed", type.Text);
            });
        }

        [Fact]
        public void FifthIntervalIsRefused()
        {
            Sta.Run(delegate()
            {
                HIntervalChart chart = new HIntervalChart();
                for (int i = 0; i < 4; i++)
                    chart.Items.Add(IntervalTests.Make(i, EndpointType.Open, i + 1, EndpointType.Closed));
                // After four accepted intervals, a fifth Add fails with NotSupportedException.
                Assert.Throws<NotSupportedException>(delegate() { chart.Items.Add(IntervalTests.Make(5, EndpointType.Open, 6, EndpointType.Open)); });
            });
        }

        [Fact]
        public void AxisDrawsALineAcrossItsWidth()
        {
            Sta.Run(delegate()
            {
                HorizontalAxis axis = new HorizontalAxis();
                axis.Measure(new Size(100, 10));
                axis.Arrange(new Rect(0, 0, 100, 10));

                // The axis's first visual child is a Rectangle, expected to fill the 100-pixel
                // width but stay 1 pixel high.
                Rectangle line = (Rectangle)VisualTreeHelper.GetChild(axis, 0);
                Assert.Equal(100D, line.ActualWidth);
                Assert.Equal(1D, line.ActualHeight);
            });
        }
    }
}
