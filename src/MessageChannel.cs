/*
 * Relays refresh messages from intervals and endpoints to subscribed handlers, here the chart;
 * with no handler, sending does nothing.
 */
namespace SolraRex.IntervalChart
{
    internal class MessageChannel
    {
        public event MessageEventHandler MessageReceived;

        public void SendMessage(RefreshMessage message)
        {
            if (MessageReceived != null)
                MessageReceived(message);
        }
    }
}
