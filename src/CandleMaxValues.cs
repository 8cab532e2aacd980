namespace SolreRa
{
    // Largest bar values of one session (TorraVia.MaxValues), used to scale cell colours and indicators.
    public class CandleMaxValues
    {
        public int total_volume, total_delta, total_cumdelta;
        public int max_delta, min_delta, max_delta_size, max_volume_size, max_ask, max_bid;
        public int avetopdelta, avetopvolume;
    }
}
