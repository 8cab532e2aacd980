/*
 * Defines the numeric type codes of drawn chart objects, grouped in tens: 10s for horizontal
 * lines, 20s for vertical lines, 30s and 40s for ask and bid signals.
 */
namespace SolreRa.Analyzer.Owner
{
    public static class SignalManager
    {
        // Type codes of the drawn objects (TorraVia.MyObjects[].type)
        public enum MyType
        {
            TYPE_HORZ_LINE = 10, TYPE_HORZ_LINE_1 = 11, TYPE_HORZ_LINE_2 = 12,
            TYPE_VERT_LINE = 20, TYPE_VERT_LINE_1 = 21, TYPE_VERT_LINE_2 = 22,
            TYPE_ASK_SIGNAL = 30, TYPE_BID_SIGNAL = 32,
            TYPE_AlternativeImbalance_ASK_SIGNAL = 40, TYPE_AlternativeImbalance_BID_SIGNAL = 42
        };
    }
}
