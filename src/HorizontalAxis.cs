/*
 * Axis control with no logic; its look comes from its default style.
 */
using System.Windows.Controls;
using System.Windows;

namespace SolraRex.IntervalChart
{
    public class HorizontalAxis : Control
    {
        public HorizontalAxis()
        {
            DefaultStyleKey = typeof(HorizontalAxis);
        }
    }
}
