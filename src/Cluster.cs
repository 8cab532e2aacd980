namespace SolreRa
{
    // Volume traded at one price of a bar (value of TorraVia.CLUSTERS and of the market profile).
    public class Cluster
    {
        public int volume, ask, bid, delta;
    }
}
