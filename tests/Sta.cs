using System;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace SolraRex.IntervalChart.Tests
{
    /// <summary>
    /// Runs a test body on an STA thread, as WPF controls need, and rethrows what it throws.
    /// </summary>
    internal static class Sta
    {
        public static void Run(Action body)
        {
            Exception error = null;
            Thread thread = new Thread(delegate()
            {
                try
                {
                    body();
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
