using System;
using Xunit;

namespace SolraRex.IntervalChart.Tests
{
    public class HIntervalChartTests
    {
        [Fact]
        public void FifthIntervalIsRefused()
        {
            Sta.Run(delegate()
            {
                HIntervalChart chart = new HIntervalChart();
                for (int i = 0; i < 4; i++)
                    chart.Items.Add(IntervalTests.Make(i, EndpointType.Open, i + 1, EndpointType.Closed));
                Assert.Throws<NotSupportedException>(delegate() { chart.Items.Add(IntervalTests.Make(5, EndpointType.Open, 6, EndpointType.Open)); });
            });
        }
    }
}
