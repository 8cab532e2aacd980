using System;
using System.Windows.Media.Imaging;

namespace SolreRa
{
    // One bar of the chart (value of TorraVia.CANDLES): prices, volume and delta totals, the largest
    // cell values, value area and the cached cluster image.
    public class Candle
    {
        public decimal open, high, low, close;
        public int total_volume, total_delta, total_cumdelta;
        public int max_delta, min_delta, max_delta_size, max_volume_size, max_ask, max_bid;
        public decimal vah_price, val_price;
        public bool need_redraw, drawn;
        public BitmapSource Img;
        public int width, height;
        public DateTime previous_cluster;
    }
}
