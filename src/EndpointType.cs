/*
 * Kind of an interval endpoint; numbering starts at 1, leaving 0 unnamed.
 */
namespace SolraRex.IntervalChart
{
    public enum EndpointType
    {
        Open = 1,
        Closed
    }
}
