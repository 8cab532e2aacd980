/*
 * Turns each price cluster's ask and bid volume per price into a cached bitmap made of grouped
 * price rows. GenerateClusterImage walks a cluster from its high to its low one tick at a time. It
 * sums ask and bid volume through getVolumeByPrice and closes a row whenever GroupPriceValue
 * changes; Find_ClusterPOCValue uses the same walk to find per-cluster maxima. Find_TopValue turns
 * those maxima into the Workspace scaling values that Get_CellColorScheme and the bar widths
 * divide by, and it runs when cluster 0 is rendered. RegenerateClusters and GenerateClusterIMG
 * only set need_regenerate_img, which GenerateClusterImage clears after it stores the new image.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Net.WebSockets;
using System.Media;
using System.Timers;
using System.Windows.Media.TextFormatting;
using System.Windows.Media.Imaging;
using System.Linq;

namespace SolreRa
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Derives the chart-wide scaling values from every cluster from 0 to IDX, using
        /// per-cluster maxima from Find_ClusterPOCValue. TopValueAsk and TopValueBid keep the
        /// largest single-row ask and bid seen. TopValueVolume and TopValueDelta are averages of
        /// the largest few per-cluster row totals and row deltas. TopValueAsk and TopValueBid are
        /// only ever raised here, so they keep earlier maxima across calls.
        /// </summary>
        public void Find_TopValue()
        {

            int[] ask_array = { };
            int[] bid_array = { };
            int[] delta_v_array = { };
            int[] delta_oi_array = { };

            // An IDX below zero means there is no cluster to scan, and returning leaves every
            // Workspace value as it was.
            if (MainWindow.IDX < 0)
            {
                return;
            }

            // Each array gets one slot per cluster and starts at zero. This matters because
            // Find_ClusterPOCValue only raises the values passed to it by ref.
            ArrayResize(ref ask_array, MainWindow.IDX + 1);
            ArrayFill(ref ask_array, 0, MainWindow.IDX, 0);
            ArrayResize(ref bid_array, MainWindow.IDX + 1);
            ArrayFill(ref bid_array, 0, MainWindow.IDX, 0);
            ArrayResize(ref delta_v_array, MainWindow.IDX + 1);
            ArrayFill(ref delta_v_array, 0, MainWindow.IDX + 1, 0);
            ArrayResize(ref delta_oi_array, MainWindow.IDX + 1);
            ArrayFill(ref delta_oi_array, 0, MainWindow.IDX + 1, 0);

            for (int i = 0; i <= MainWindow.IDX; i++)
            {
                // By parameter order (maxvolume, maxdelta, maxask, maxbid), ask_array receives the
                // cluster's largest row total (ask plus bid) and bid_array its largest row |ask −
                // bid|. delta_v_array receives its largest row ask and delta_oi_array its largest
                // row bid.
                this.Find_ClusterPOCValue(i, ref ask_array[i], ref bid_array[i], ref delta_v_array[i], ref delta_oi_array[i]);

                // The largest single-row ask and bid across all clusters become the full-scale
                // values for the ask and bid shading and bars.
                if (Workspace.TopValueAsk < delta_v_array[i])
                {
                    Workspace.TopValueAsk = delta_v_array[i];
                }
                if (Workspace.TopValueBid < delta_oi_array[i])
                {
                    Workspace.TopValueBid = delta_oi_array[i];
                }
            }

            // An ascending sort puts the largest per-cluster row totals and deltas at the end,
            // where the summing loop reads them from index IDX downward.
            Array.Sort(ask_array);
            Array.Sort(bid_array);

            // min_k is TopValue_k percent of IDX, clamped to the range 1..IDX. Example: IDX 200
            // and TopValue_k 5 give round(10.0) = 10, so the ten largest values are averaged. IDX
            // 10 and TopValue_k 3 give round(0.3) = 0, which is raised to 1.
            int min_k = (int)Math.Round(MainWindow.IDX * Workspace.TopValue_k / 100.00);

            if (min_k > MainWindow.IDX)
            {
                min_k = MainWindow.IDX;
            }

            // Keeping min_k at least 1 makes the loop read at least one value and keeps the
            // averages below from dividing by zero.
            if (min_k == 0)
            {
                min_k = 1;
            }


            int val1 = 0;
            int val2 = 0;
            int val3 = 0;
            int val4 = 0;
            // Reads indexes IDX down to IDX − min_k + 1. These stay in range because min_k never
            // exceeds IDX, or is 1 when IDX is 0.
            for (int i = 0; i < min_k; i++)
            {
                val1 += ask_array[MainWindow.IDX - i];
                val2 += bid_array[MainWindow.IDX - i];
                val3 += delta_v_array[MainWindow.IDX - i];
                val4 += delta_oi_array[MainWindow.IDX - i];
            }

            // TopValueVolume is the mean of the min_k largest row totals. Example: with min_k 3
            // and largest values 900, 800 and 700, it is round(2400 / 3) = 800.
            Workspace.TopValueVolume = (int)Math.Round(1.00 * (val1) / min_k);
            if (Workspace.TopValueVolume < MainWindow.Minimum_TopValue)
            {
                Workspace.TopValueVolume = MainWindow.Minimum_TopValue;
            }
            // Whenever Maximum_TopValue is positive and above Minimum_TopValue, it replaces the
            // averaged value outright, whatever that average was.
            if ((MainWindow.Maximum_TopValue > 0) && (MainWindow.Maximum_TopValue > MainWindow.Minimum_TopValue))
            {
                Workspace.TopValueVolume = MainWindow.Maximum_TopValue;
            }

            // TopValueDelta is the mean of the min_k largest row |delta| values. It is the full
            // scale for delta gradients and delta bar widths.
            Workspace.TopValueDelta = (int)Math.Round(1.00 * val2 / min_k);
        }



        /// <summary>
        /// Scans cluster i from its high downward one tick per step and sums ask and bid over each
        /// group of prices sharing a GroupPriceValue. For each group it raises the four ref values
        /// to that group's total, |ask − bid|, ask and bid when those are larger. The refs are
        /// never reset, so callers pass zeros to get this cluster's own maxima. Returns 0 without
        /// touching them when TickSize is 0, otherwise 1.
        /// </summary>
        public int Find_ClusterPOCValue(int i, ref int maxvolume, ref int maxdelta, ref int maxask, ref int maxbid)
        {
            if (Workspace.TickSize == 0)
            {
                return 0;
            }

            // LoopsCount is the number of tick levels from high to low inclusive. Example: high
            // 101.75, low 100.50 and TickSize 0.25 give 1 + round(1.25 / 0.25) = 6 steps.
            int LoopsCount = 1 + (int)Math.Round((NormalizeDouble(MainWindow.Clusters[i].high - MainWindow.Clusters[i].low, DigitsAfterComa)) / Workspace.TickSize);


            double _price;

            _price = Clusters[i].high;

            double _pricenext;


            int ask_all_tick = 0;

            int bid_all_tick = 0;
            int _ask = 0;
            int _bid = 0;

            for (int j = 0; j < LoopsCount; j++)
            {
                this.getVolumeByPrice(i, _price, ref _ask, ref _bid);


                ask_all_tick += _ask;
                bid_all_tick += _bid;

                // The stepped price is re-normalized to DigitsAfterComa so repeated subtraction
                // stays on the stored price grid. getVolumeByPrice matches prices only by exact
                // equality.
                _pricenext = NormalizeDouble(_price - Workspace.TickSize, DigitsAfterComa);

                // A group closes when the next tick belongs to a different group, or on the last
                // step. Example with TickSize 0.25 and TickMultiplier 4: 101.75, 101.50, 101.25
                // and 101.00 all map to 404 and are summed together, while 100.75 maps to 400 and
                // starts the next group.
                if ((GroupPriceValue(_pricenext) != GroupPriceValue(_price)) || j == (LoopsCount - 1))
                {
                    if (maxvolume < (ask_all_tick + bid_all_tick))
                    {
                        maxvolume = (ask_all_tick + bid_all_tick);
                    }
                    if (maxdelta < Math.Abs(ask_all_tick - bid_all_tick))
                    {
                        maxdelta = Math.Abs(ask_all_tick - bid_all_tick);
                    }
                    if (maxask < Math.Abs(ask_all_tick))
                    {
                        maxask = Math.Abs(ask_all_tick);
                    }
                    if (maxbid < Math.Abs(bid_all_tick))
                    {
                        maxbid = Math.Abs(bid_all_tick);
                    }

                    // Totals are cleared only after a group closes, so each sum spans every tick
                    // of its group.
                    ask_all_tick = 0;
                    bid_all_tick = 0;
                }
                _price = _pricenext;
            }

            return 1;
        }

        /// <summary>
        /// Converts a price to a count of ticks and rounds it down to a multiple of TickMultiplier,
        /// so all prices in one grouped row share one value. Example: 101.75 with TickSize 0.25 is
        /// 407 ticks, and 407 % 4 = 3 gives 404. TickMultiplier must be nonzero, because integer %
        /// throws on a zero divisor.
        /// </summary>
        public int GroupPriceValue(double p)
        {
            if (Workspace.TickSize == 0)
            {
                return 0;
            }

            int val = (int)Math.Round(p / Workspace.TickSize);

            int mtick = val % Workspace.TickMultiplier;

            val = val - mtick;

            return val;
        }

        /// <summary>
        /// Linear search of cluster ci's prices for an exact match with pi. On the first match, a
        /// and b get that level's ask and bid truncated to int. When no level matches, both stay 0,
        /// so ticks with no trades add nothing to the walks that call this.
        /// </summary>
        public void getVolumeByPrice(int ci, double pi, ref int a, ref int b)
        {
            int size = ArraySize(Clusters[ci].prices);
            a = 0;
            b = 0;

            for (int i = 0; i < size; i++)
            {
                if (Clusters[ci].prices[i] == pi)
                {
                    a = (int)Clusters[ci].ask[i];//ask_vol
                    b = (int)Clusters[ci].bid[i];//bid_vol
                    return;
                }
            }
        }

       
        /// <summary>
        /// Marks clusters start..last inclusive for redraw without drawing anything;
        /// GenerateClusterImage later builds the images and clears the flag. Nothing is marked when
        /// no cluster exists (IDX −1) or the cluster width is 0.
        /// </summary>
        public void RegenerateClusters(int start, int last, int visible_only = 0)
        {

            if (MainWindow.IDX == -1 || Workspace.BAR_CLUSTER_WIDTH == 0)
            {
                return;
            }

            for (int i = start; i <= last; i++)
            {
                MainWindow.Clusters[i].need_regenerate_img = 1;
            }
        }
        /// <summary>
        /// Maps q through ClusterINDEX and flags that cluster for redraw rather than rendering it
        /// immediately.
        /// </summary>
        private void GenerateClusterIMG(int q, int timeIdx = 0)
        {
            int ii = ClusterINDEX(q);

            Clusters[ii].need_regenerate_img = 1;
        }

        /// <summary>
        /// Sets VALUE to the text for one cell from a row's ask and bid sums. Codes 1/11 give total
        /// volume, 2/12 ask minus bid, 3/13 ask and 4/14 bid. Codes 5/15 give the delta only when
        /// it is zero or positive, and 6/16 only when it is negative. Other codes, and a delta of
        /// the wrong sign, leave VALUE empty, which GenerateClusterImage takes as no text. Example:
        /// ask 120 and bid 150 give DV −30, so code 6 gets the text of −30 and code 5 gets "".
        /// </summary>
        private void Get_CellValue(int cell_value, int _AskCumulate, int _BidCumulate, ref String VALUE)
        {
            VALUE = "";

            int TV = _AskCumulate + _BidCumulate;
            int DV = _AskCumulate - _BidCumulate;

            if (cell_value == 1)
            {
                VALUE = IntegerToString(TV);
            }
            if (cell_value == 2)
            {
                VALUE = IntegerToString(DV);
            }
            if (cell_value == 3)
            {
                VALUE = IntegerToString(_AskCumulate);
            }
            if (cell_value == 4)
            {
                VALUE = IntegerToString(_BidCumulate);
            }
            if (cell_value == 5)
            {
                if (DV >= 0)
                {
                    VALUE = IntegerToString(DV);
                }
            }
            if (cell_value == 6)
            {
                if (DV < 0)
                {
                    VALUE = IntegerToString(DV);
                }
            }

            if (cell_value == 11)
            {
                VALUE = IntegerToString(TV);
            }
            if (cell_value == 12)
            {
                VALUE = IntegerToString(DV);
            }
            if (cell_value == 13)
            {
                VALUE = IntegerToString(_AskCumulate);
            }
            if (cell_value == 14)
            {
                VALUE = IntegerToString(_BidCumulate);
            }
            if (cell_value == 15)
            {
                if (DV >= 0)
                {
                    VALUE = IntegerToString(DV);
                }

            }
            if (cell_value == 16)
            {
                if (DV < 0)
                {
                    VALUE = IntegerToString(DV);
                }

            }


        }
        /// <summary>
        /// Chooses a cell's background, font color and bold flag from a row's ask and bid sums. It
        /// first builds a volume scheme, with tiers from TopValueVolume, and a delta scheme, with a
        /// gradient and extremes from TopValueDelta. cell_colorstyle then picks one of them or a
        /// per-style gradient. Later blocks overwrite earlier ones, so their order decides the
        /// result.
        /// </summary>
        private void Get_CellColorScheme(int cell_colorstyle, int _AskCumulate, int _BidCumulate, bool _cell_is_currentprice, ref uint _cell_BG, ref uint _cell_Font, ref bool _cell_Bold)
        {
            int TV = _AskCumulate + _BidCumulate;

            int DV = _AskCumulate - _BidCumulate;

            // Volume thresholds are percents of TopValueVolume. Example: TopValueVolume 1000 with
            // TopPercent 90, MinorPercent 30 and MajorPercent 60 gives TopV 900, TopVMinor 301 and
            // TopVMajor 600.
            int TopV = (int)MathRound(Workspace.TopValueVolume * Workspace.TopPercent / 100.0);
            int TopVMinor = (int)MathRound(Workspace.TopValueVolume * Workspace.MinorPercent / 100.0) + 1;
            int TopVMajor = (int)MathRound(Workspace.TopValueVolume * Workspace.MajorPercent / 100.0);

            int TopVDelta = (int)MathRound(Workspace.TopValueDelta * Workspace.TopPercent / 100.0);
            int TopVA = (int)MathRound(Workspace.TopValueAsk);
            int TopVB = (int)MathRound(Workspace.TopValueBid);


            // Zero scales are raised to 1 so the extreme-delta comparison and the gradient ranges
            // built from them always have a positive upper end.
            if (TopVDelta == 0)
            {
                TopVDelta = 1;
            }
            if (TopVA == 0)
            {
                TopVA = 1;
            }
            if (TopVB == 0)
            {
                TopVB = 1;
            }

            uint cell_BG = Workspace.ClusterBackground;
            uint cell_BGD;
            uint cell_FontColor = Workspace.ClusterFontColor;
            uint cell_FontColorD;
            bool cell_is_Bold_V = false;

            //----------------------------------------------------------------VC
            if (TV > TopV)
            {
                // Tiers are tested from the top down, so a row above TopV gets the top style even
                // though it also exceeds the lower thresholds. With the numbers above, TV 950 is
                // top tier and 700 is above major. 450 is shaded between the minor and major
                // colors, and 301 or less keeps the default cluster colors.
                cell_BG = Workspace.BackgroundVColor_TopMajor;
                cell_FontColor = Workspace.FontVColor_TopMajor;
                cell_is_Bold_V = Workspace.FontVBold_TopMajor;
            }
            else if (TV > TopVMajor)
            {
                cell_BG = Workspace.BackgroundVColor_AboveMajor;
                cell_FontColor = Workspace.FontVColor_AboveMajor;
                cell_is_Bold_V = Workspace.FontVBold_AboveMajor;

            }
            else if (TV > TopVMinor)
            {
                cell_BG = find_gradient_color(Workspace.BackgroundVColor_Minor, Workspace.BackgroundVColor_Major, TopVMinor, TopVMajor, TV);
                cell_FontColor = Workspace.FontVColor_MinorMajor;
                cell_is_Bold_V = Workspace.FontVBold_MinorMajor;
            }

            //-----------------------------------------------------------------D

            bool cell_is_Bold_D;

            if (DV >= 0)
            {
                // The delta background is a gradient of |DV| over 0..TopValueDelta, with separate
                // color pairs for positive and negative delta. Bold stays off unless an extreme
                // check below applies.
                cell_BGD = find_gradient_color(Workspace.BackgroundDeltaPColor, Workspace.BackgroundDeltaPMaxColor, 0, Workspace.TopValueDelta, DV);
                cell_FontColorD = Workspace.FontDeltaPColor;
                cell_is_Bold_D = false;
            }
            else
            {
                cell_BGD = find_gradient_color(Workspace.BackgroundDeltaNColor, Workspace.BackgroundDeltaNMaxColor, 0, Workspace.TopValueDelta, Math.Abs(DV));
                cell_FontColorD = Workspace.FontDeltaNColor;
                cell_is_Bold_D = false;
            }


            // Deltas beyond TopVDelta, which is TopPercent of TopValueDelta, switch to the solid
            // max color and the extreme font. Example: TopValueDelta 200 and TopPercent 90 give
            // TopVDelta 180. DV 190 gets the positive max style, −190 the negative one, and 170
            // keeps the gradient.
            if ((DV > TopVDelta) && (DV > 0))
            {
                cell_BGD = Workspace.BackgroundDeltaPMaxColor;
                cell_FontColorD = Workspace.FontDeltaPMaxColor;
                cell_is_Bold_D = Workspace.FontDBold_Positive;
            }

            if ((DV < -MathAbs(TopVDelta)) && (DV < 0))
            {
                cell_BGD = Workspace.BackgroundDeltaNMaxColor;
                cell_FontColorD = Workspace.FontDeltaNMaxColor;
                cell_is_Bold_D = Workspace.FontDBold_Negative;
            }


            // These defaults apply to any style code that no block below handles: profile
            // background with the volume tier's font and bold.
            _cell_BG = UInt32.MaxValue & VolumeProfileBGColor;
            _cell_Font = cell_FontColor;
            _cell_Bold = cell_is_Bold_V;

            // Styles 1–4 fill the whole cell. 1 uses the volume tiers and 2 the delta scheme,
            // while 3 and 4 shade the ask or bid sum over 0..max(TopVA, TopVB) with the volume
            // font.
            if (cell_colorstyle == 1)
            {//Volume

                _cell_BG = cell_BG;
                _cell_Font = cell_FontColor;
                _cell_Bold = cell_is_Bold_V;
            }
            if (cell_colorstyle == 2)
            {
                //Delta
                _cell_BG = cell_BGD;
                _cell_Font = cell_FontColorD;
                _cell_Bold = cell_is_Bold_D;
            }

            if (cell_colorstyle == 3)
            {
                //Ask                          
                _cell_BG = find_gradient_color(Workspace.BackgroundDeltaPColor, Workspace.BackgroundDeltaPMaxColor, 0, Math.Max(TopVA, TopVB), _AskCumulate);
                _cell_Font = cell_FontColor;
                _cell_Bold = cell_is_Bold_V;
            }

            if (cell_colorstyle == 4)
            {
                //Bid                           
                _cell_BG = find_gradient_color(Workspace.BackgroundDeltaNColor, Workspace.BackgroundDeltaNMaxColor, 0, (Math.Max(TopVA, TopVB)), _BidCumulate);
                _cell_Font = cell_FontColor;
                _cell_Bold = cell_is_Bold_V;
            }

            // The current-price colors come after styles 1–4 but before the bar styles. For styles
            // 5 and up, the background set below replaces this one and only the font color
            // survives.
            if (_cell_is_currentprice)
            {
                _cell_BG = Workspace.Background_CurrentPrice;
                _cell_Font = Workspace.FontColor_CurrentPrice;
            }

            if (cell_colorstyle == 5 || cell_colorstyle == 6)
            {//Volume

                // Profile bars (styles 5 and 6) shade TV over 0..TopV and get alpha forced to 255
                // from the color's R, G and B. Above TopV they take the solid top-tier volume
                // color held in cell_BG.
                uint FP_VBCOLOR = find_gradient_color(Workspace.BackgroundVColor_Minor, Workspace.BackgroundVColor_Major, 0, TopV, TV);
                uint FP_VBCOLOR2 = ARGB(255, (byte)(Color_GetR(FP_VBCOLOR)), (byte)(Color_GetG(FP_VBCOLOR)), (byte)(Color_GetB(FP_VBCOLOR)));

                if (TV > TopV)
                {
                    FP_VBCOLOR2 = ARGB(255, (byte)(Color_GetR(cell_BG)), (byte)(Color_GetG(cell_BG)), (byte)(Color_GetB(cell_BG)));
                }

                _cell_BG = FP_VBCOLOR2;
            }

            if ((cell_colorstyle >= 7 && cell_colorstyle <= 10) || (cell_colorstyle == 15 || cell_colorstyle == 16))
            {//Delta
                // Delta bar styles 7–10, 15 and 16 shade |DV| over 0..TopVDelta, using the
                // negative color pair when DV is below zero.
                uint FP_DBCOLOR = find_gradient_color(Workspace.BackgroundDeltaPColor, Workspace.BackgroundDeltaPMaxColor, 0, TopVDelta, Math.Abs(DV));
                uint FP_DNCOLOR = find_gradient_color(Workspace.BackgroundDeltaNColor, Workspace.BackgroundDeltaNMaxColor, 0, TopVDelta, Math.Abs(DV));
                uint FP_DCOLOR = DV < 0 ? FP_DNCOLOR : FP_DBCOLOR;
                _cell_BG = FP_DCOLOR;
            }

            if ((cell_colorstyle >= 11) && (cell_colorstyle <= 12))
            {
                uint FP_DBCOLOR, FP_DNCOLOR;
                FP_DBCOLOR = FP_DNCOLOR = 0;

                // Styles 11–12 shade the ask sum, and 13–14 below shade the bid sum, both over
                // 0..max(TopVA, TopVB).
                FP_DBCOLOR = find_gradient_color(Workspace.BackgroundDeltaPColor, Workspace.BackgroundDeltaPMaxColor, 0, Math.Max(TopVA, TopVB), _AskCumulate);
                _cell_BG = FP_DBCOLOR;

            }

            if ((cell_colorstyle >= 13) && (cell_colorstyle <= 14))
            {
                uint FP_DBCOLOR, FP_DNCOLOR;
                FP_DBCOLOR = FP_DNCOLOR = 0;

                FP_DNCOLOR = find_gradient_color(Workspace.BackgroundDeltaNColor, Workspace.BackgroundDeltaNMaxColor, 0, (Math.Max(TopVA, TopVB)), _BidCumulate);
                _cell_BG = FP_DNCOLOR;

            }

        }

        /// <summary>
        /// Renders cluster i into Clusters[i].Img. After sizing the image, it finds the cluster's
        /// largest row total and a value area grown inward from the high and the low. It then walks
        /// the rows again, drawing each cell's fill or bar, body markers, value-area edges and
        /// text, plus an outline on the largest-volume row. For the newest cluster it also records
        /// imbalance line anchors. TickSize and TickMultiplier must be nonzero because both are
        /// divisors below.
        /// </summary>
        public void GenerateClusterImage(int i, int timeIdx = 0)
        {
            if (Workspace.TickSize == 0 || Workspace.TickMultiplier == 0)
            {
                return;
            }

            int ask_vol = 0;
            int bid_vol = 0;
            int dCumulate = 0;
            int dCumulateMAX = 0;
            double price = 0;
            double price_next = 0;
            // The bitmap is one pixel wider and taller than the drawn area, so the closing
            // outline's right and bottom coordinates still fall inside it.
            int cluster_width = Workspace.BAR_CLUSTER_WIDTH + 1;

            int LoopsCount = 1 + (int)Math.Round((NormalizeDouble(Clusters[i].high - Clusters[i].low, DigitsAfterComa)) / Workspace.TickSize);
            // LoopsCount counts ticks, while LoopsCount2 counts grouped rows. Example: high
            // 101.75, low 100.50, TickSize 0.25 and TickMultiplier 4 give groups 404 and 400, so 1
            // + (404 − 400) / 4 = 2 rows are drawn from 6 tick steps.
            int LoopsCount2 = (1 + (int)Math.Round((this.GroupPriceValue(Clusters[i].high) - this.GroupPriceValue(Clusters[i].low)) / (double)Workspace.TickMultiplier));


            int cluster_height = Workspace.PRICE_HEIGHT * LoopsCount2 + 1;

            // Recomputes the scaling values whenever cluster 0 is drawn, so the scale used here
            // reflects every cluster up to IDX.
            if (i == 0)
            {
                Find_TopValue();
            }


            DrawingVisual visual = new DrawingVisual();
            DrawingContext dc = visual.RenderOpen();

            Clusters[i].width = cluster_width;
            Clusters[i].height = cluster_height;


            int xf1 = 0;
            int yf1 = 0;

            int xf2 = 0;
            int yf2 = 0;


            // Only the cluster that maps to IDX handles imbalance line objects. This loop removes
            // or keeps the existing objects of types 30, 32, 40 and 42 before the row walk below
            // appends new ones.
            if (ClusterINDEX(i) == MainWindow.IDX)
            {

                if ((MainWindow.Imbalance_Line) || (MainWindow.Alternative_Imbalance_Line))
                {
                    int NumberOfObj = ArraySize(MyObjects);
                    bool removed = false;
                    for (int j = 0; j < NumberOfObj; j++)
                    {
                        if (MyObjects[j].type == 30 || MyObjects[j].type == 32 ||
                            MyObjects[j].type == 40 || MyObjects[j].type == 42)
                        {

                            // Objects are removed when this cluster is redrawn while IDX is
                            // unchanged, or when the matching Keep setting is off. Removal copies
                            // the last element into slot j and shrinks the array, so j is
                            // decremented to examine the moved element, and the array order
                            // changes.
                            if (LastIDX == IDX || (((MyObjects[j].type == 30 || MyObjects[j].type == 32) && Keep_Imbalance_Lines == false) || (MyObjects[j].type == 40 || MyObjects[j].type == 42) && Keep_Alternative_Imbalance_Line == false))
                            {
                                MyObjects[j] = MyObjects[NumberOfObj - 1];
                                Array.Resize(ref MyObjects, NumberOfObj - 1);

                                removed = true;
                                NumberOfObj--;
                                j--;

                            }
                            else if (LastIDX != IDX)
                            {
                                // When IDX has moved on and the Keep setting is on, adding 20
                                // turns types 30, 32, 40 and 42 into 50, 52, 60 and 62. The loop
                                // no longer matches those types, so these lines survive later
                                // redraws.
                                if ((((MyObjects[j].type == 30 || MyObjects[j].type == 32) && Keep_Imbalance_Lines == true) || (MyObjects[j].type == 40 || MyObjects[j].type == 42) && Keep_Alternative_Imbalance_Line == true))
                                {
                                    if ((MyObjects[j].type == 30 && Keep_Imbalance_Lines == true) ||
                                        ((MyObjects[j].type == 40 && Keep_Alternative_Imbalance_Line == true) ||
                                        ((MyObjects[j].type == 32 && Keep_Imbalance_Lines == true) ||
                                        ((MyObjects[j].type == 42 && Keep_Alternative_Imbalance_Line == true)))))
                                    {
                                        MyObjects[j].type += 20;
                                    }
                                }
                            }
                        }
                    }
                    // Recording IDX makes the next redraw without a new cluster take the removal
                    // branch. DrawCluster(0) runs only when at least one object was removed.
                    LastIDX = MainWindow.IDX;
                    if (removed == true)
                    {
                        DrawCluster(0);
                    }
                }
            }
            // The whole row area is filled black first; cells are drawn one pixel inside their
            // bounds, so this black shows between them.
            FillRectangle(ref dc, 0 + xf1, 0 + yf1, 0 + xf1 + Workspace.BAR_CLUSTER_WIDTH, 0 + yf1 + (LoopsCount2 + 0) * Workspace.PRICE_HEIGHT, 0xFF000000);

            int delta_gorizontal = 0;
            dCumulate = 0;
            // dCumulate sums a row's ask and delta_gorizontal its bid. This first pass only finds
            // dCumulateMAX, the largest row total. Because it starts at 1, an all-zero cluster
            // never matches it in the outline check below.
            dCumulateMAX = 1;

            price = Clusters[i].high;

            for (int j = 0; j < LoopsCount; j++)
            {
                
                this.getVolumeByPrice(i, price, ref ask_vol, ref bid_vol);

                dCumulate = dCumulate + ask_vol;
                delta_gorizontal = delta_gorizontal + bid_vol;

                price_next = NormalizeDouble(price - Workspace.TickSize, DigitsAfterComa);

                if ((GroupPriceValue(price_next) != GroupPriceValue(price)) || j == (LoopsCount - 1))
                {

                    int V = (int)(dCumulate + delta_gorizontal);
                    if (dCumulateMAX < V)
                    {
                        dCumulateMAX = (int)(V);
                    }
                    dCumulate = 0;
                    delta_gorizontal = 0;
                }
                price = price_next;
            }




           
            // The required volume is (100 − ValueAreaPercent) percent of the cluster's total ask
            // plus bid. Example: total 1000 and ValueAreaPercent 70 give 300. The loop adds single
            // ticks from whichever end has collected less so far, taking the top on ties, and
            // moves ValueAreaTop down and ValueAreaBottom up. It stops once the requirement is
            // reached or the two ends meet.
            int ValueAreaRequiredVolume = (int)MathRound((100 - ValueAreaPercent) * (Clusters[i].total_ask + Clusters[i].total_bid) / 100);
            int ValueAreaVolumeTop = 0;
            int ValueAreaVolumeBottom = 0;
            int ValueAreaVolume = 0;
            double ValueAreaTop = Clusters[i].high;
            double ValueAreaBottom = Clusters[i].low;

            while (ValueAreaVolume < ValueAreaRequiredVolume && ValueAreaTop > ValueAreaBottom)
            {
                
                if (ValueAreaVolumeTop <= ValueAreaVolumeBottom)
                {
                    this.getVolumeByPrice(i, ValueAreaTop, ref ask_vol, ref bid_vol);
                    ValueAreaVolumeTop = ValueAreaVolumeTop + ask_vol + bid_vol;
                    ValueAreaTop = NormalizeDouble(ValueAreaTop - Workspace.TickSize, DigitsAfterComa);
                }
                else
                {
                    this.getVolumeByPrice(i, ValueAreaBottom, ref ask_vol, ref bid_vol);
                    ValueAreaVolumeBottom = ValueAreaVolumeBottom + ask_vol + bid_vol;
                    ValueAreaBottom = NormalizeDouble(ValueAreaBottom + Workspace.TickSize, DigitsAfterComa);
                }
                ValueAreaVolume = ValueAreaVolumeTop + ValueAreaVolumeBottom;
            }

            // POCDELTA is the row number, 0 at the top, so rows stack downward at PRICE_HEIGHT
            // each. POCASK and POCBID carry the previous row's ask and bid into
            // Indicators_Initialize, and both are 0 for the top row.
            int POCASK = 0;
            int POCBID = 0;
            int POCDELTA = 0;

            ask_vol = 0;
            bid_vol = 0;

            dCumulate = 0;
            delta_gorizontal = 0;

            price = Clusters[i].high;

            for (int j = 0; j < LoopsCount; j++)
            {
                
                this.getVolumeByPrice(i, price, ref ask_vol, ref bid_vol);

                dCumulate = dCumulate + ask_vol;
                delta_gorizontal = delta_gorizontal + bid_vol;

                price_next = NormalizeDouble(price - Workspace.TickSize, DigitsAfterComa);

                if ((GroupPriceValue(price_next) != GroupPriceValue(price)) || j == (LoopsCount - 1))
                {

                    // Indicators_Initialize gets this row's sums, the previous row's sums, the
                    // tick step, the cluster maximum and the row's group value before the row's
                    // cells are drawn.
                    Indicators_Initialize(dCumulate, delta_gorizontal, POCASK, POCBID, j, LoopsCount, dCumulateMAX, GroupPriceValue(price));
                    // cell_width is recomputed for every row because cell 3 overwrites it.
                    // Example: width 100 with three cells gives 33 for cells 1 and 2, and 100 − 66
                    // = 34 for cell 3, which takes the division remainder.
                    int cell_width = Workspace.BAR_CLUSTER_WIDTH / CurrentChartType.number_of_cells;
                    // The current-price highlight applies only when timeIdx equals IDX and this
                    // row's group contains CURRENT_PRICE.
                    bool cell_is_currentprice = ((timeIdx == IDX) && GroupPriceValue(price) == GroupPriceValue(CURRENT_PRICE));

                    for (int c = 1; c <= CurrentChartType.number_of_cells; c++)
                    {
                       
                        uint CELL_BG = 0;
                        uint CELL_Font = 0;
                        bool CELL_Bold = false;
                        // Cell 1's value and style codes are the defaults; cells 2 and 3 replace
                        // them.
                        int CELL_value = CurrentChartType.cell1_value;
                        int CELL_colorstyle = CurrentChartType.cell1_colorstyle;
                        String VALUE = "";

                        if (c == 2)
                        {
                            CELL_value = CurrentChartType.cell2_value;
                            CELL_colorstyle = CurrentChartType.cell2_colorstyle;
                        }

                        if (c == 3)
                        {
                            CELL_value = CurrentChartType.cell3_value;
                            CELL_colorstyle = CurrentChartType.cell3_colorstyle;
                            cell_width = Workspace.BAR_CLUSTER_WIDTH - cell_width * 2;
                        }

                       
                        Get_CellValue(CELL_value, dCumulate, delta_gorizontal, ref VALUE);
                        Get_CellColorScheme(CELL_colorstyle, dCumulate, delta_gorizontal, cell_is_currentprice, ref CELL_BG, ref CELL_Font, ref CELL_Bold);


                        xf1 = (int)(cell_width * (c - 1));
                        xf2 = xf1 + cell_width;
                        yf1 = (int)(POCDELTA * Workspace.PRICE_HEIGHT);
                        yf2 = (int)((POCDELTA + 1) * Workspace.PRICE_HEIGHT);

                        Typeface CalibriX = this.CalibriLightNormal;

                        if (CELL_Bold == true)
                        {
                            CalibriX = this.CalibriBold;
                        }

                        // Style codes below 5 fill the whole cell. Codes 5 and above draw a
                        // horizontal bar over a profile background.
                        if (CELL_colorstyle < 5)
                        {
                            FillRectangle(ref dc, 0 + xf1 + 1, 0 + yf1 + 1, 0 + xf2 - 1, 0 + yf2, CELL_BG);

                            if ((c >= 2) && (CurrentChartType.number_of_cells > 1))
                            {

                                // Cells after the first get a dotted left edge drawn in the cell's
                                // own background color.
                                LineVerticalDot(ref dc, 0 + xf1, 0 + yf1 + 1, 0 + yf2, CELL_BG, 0, 0, 0, "");



                            }
                        }
                        else
                        {//Horizontal bar
                            int Z = 0;
                            if (CELL_colorstyle == 5 || CELL_colorstyle == 6)
                            {//Volume
                                // Bar length Z is cell_width scaled by the row value over its
                                // full-scale value, with a 2-pixel minimum once a bar applies.
                                // Example: cell_width 50, row volume 300 and TopValueVolume 1000
                                // give 50 × 300 / 1000 = 15 pixels.
                                Z = (int)(cell_width * (dCumulate + delta_gorizontal) / (Workspace.TopValueVolume));
                                if (Z < 2)
                                {
                                    Z = 2;
                                }
                            }

                            // Styles 7 and 8 get a length only for a negative delta, and 9 and 10
                            // below only for a positive one. Otherwise Z stays 0 and no bar is
                            // drawn.
                            if (CELL_colorstyle == 7 || CELL_colorstyle == 8)
                            {//DeltaN
                                if (dCumulate - delta_gorizontal < 0)
                                {
                                    Z = (int)(cell_width * MathAbs(dCumulate - delta_gorizontal) / Workspace.TopValueDelta);
                                    if (Z < 2)
                                    {
                                        Z = 2;
                                    }
                                }
                            }

                            if (CELL_colorstyle == 9 || CELL_colorstyle == 10)
                            {//DeltaP
                                if (dCumulate - delta_gorizontal > 0)
                                {
                                    Z = (int)(cell_width * MathAbs(dCumulate - delta_gorizontal) / Workspace.TopValueDelta);
                                    if (Z < 2)
                                    {
                                        Z = 2;
                                    }
                                }
                            }

                            if (CELL_colorstyle == 11 || CELL_colorstyle == 12)
                            {//Ask

                                // Ask bars (11 and 12) get a length only when the row has some
                                // bid, and bid bars (13 and 14) only when it has some ask. Both
                                // scale by the larger of TopValueAsk and TopValueBid.
                                if (MathAbs(delta_gorizontal) > 0)
                                {
                                    Z = (int)(cell_width * MathAbs(dCumulate) / Math.Max(Workspace.TopValueAsk, Workspace.TopValueBid));
                                    if (Z < 2)
                                    {
                                        Z = 2;
                                    }
                                }
                            }


                            if (CELL_colorstyle == 13 || CELL_colorstyle == 14)
                            {//Bid

                                if (MathAbs(dCumulate) > 0)
                                {
                                    Z = (int)(cell_width * MathAbs(delta_gorizontal) / Math.Max(Workspace.TopValueAsk, Workspace.TopValueBid));
                                    if (Z < 2)
                                    {
                                        Z = 2;
                                    }
                                }
                            }

                            if (CELL_colorstyle == 15 || CELL_colorstyle == 16)
                            {
                                Z = (int)(cell_width * MathAbs(dCumulate - delta_gorizontal) / Workspace.TopValueDelta);
                                if (Z < 2)
                                {
                                    Z = 2;
                                }
                            }

                            if (CELL_colorstyle == 5 || CELL_colorstyle == 6)
                            {
                                // Profile bar rows whose group lies between the final ValueAreaTop
                                // and ValueAreaBottom get VolumeProfileVAColor behind the bar when
                                // Show_VAH_VAL is on.
                                if (GroupPriceValue(price) <= GroupPriceValue(ValueAreaTop) && Show_VAH_VAL == true && GroupPriceValue(price) >= GroupPriceValue(ValueAreaBottom))
                                {
                                    FillRectangle(ref dc, 0 + xf1 + 1, 0 + yf1 + 1, 0 + xf2 - 1, 0 + yf2, VolumeProfileVAColor);
                                }
                                else
                                {
                                    FillRectangle(ref dc, 0 + xf1 + 1, 0 + yf1 + 1, 0 + xf2 - 1, 0 + yf2, VolumeProfileBGColor);
                                }

                            }
                            if ((CELL_colorstyle >= 7 && CELL_colorstyle <= 14) || (CELL_colorstyle == 15 || CELL_colorstyle == 16))
                            {
                                FillRectangle(ref dc, 0 + xf1 + 1, 0 + yf1 + 1, 0 + xf2 - 1, 0 + yf2, DeltaABProfileBGColor);

                            }


                            // Styles 6, 7, 10, 11, 14 and 16 grow from the right edge. A Z of 0
                            // puts the start past xf2 − 1, so the check below skips drawing.
                            if ((CELL_colorstyle) == 6 || CELL_colorstyle == 7 || CELL_colorstyle == 10 || CELL_colorstyle == 11 ||
                                (CELL_colorstyle) == 14 || (CELL_colorstyle) == 16)
                            {

                                if (0 + xf1 + 1 + (cell_width - Z) <= 0 + xf2 - 1)
                                {
                                    FillRectangle(ref dc, 0 + xf1 + 1 + (cell_width - Z), 0 + yf1 + 1, 0 + xf2 - 1, 0 + yf2, CELL_BG);
                                }
                            }


                            // The remaining bar styles grow from the left edge, and the Z > 1 test
                            // skips them when Z is 0.
                            if ((CELL_colorstyle == 5) || (CELL_colorstyle == 8) || (CELL_colorstyle == 9) || (CELL_colorstyle == 12) || CELL_colorstyle == 13 || CELL_colorstyle == 15)
                            {
                                if (Z > 1)
                                {
                                    FillRectangle(ref dc, 0 + xf1 + 1, 0 + yf1 + 1, 0 + xf1 - 1 + Z, 0 + yf2, CELL_BG);
                                }
                            }
                        }

                        uint CHART_BODY_C;
                        // Body markers go on rows whose group lies between open and close
                        // inclusive, in either direction, and are colored bearish when close is
                        // below open. Each marker is one body_style bit paired with one cell
                        // number, so several can show at once.
                        if (GroupPriceValue(price) >= GroupPriceValue(Clusters[i].open) && GroupPriceValue(price) <= GroupPriceValue(Clusters[i].close) || (GroupPriceValue(price) <= GroupPriceValue(Clusters[i].open) && GroupPriceValue(price) >= GroupPriceValue(Clusters[i].close)))
                        {
                            CHART_BODY_C = Clusters[i].close < Clusters[i].open ? Workspace.BearColor : Workspace.BullColor;
                            if ((CurrentChartType.body_style & 1) == 1 && c == 1)
                            {//Green Left Line
                                FillRectangle(ref dc, 0 + xf1 + 2, 0 + yf1 + 2, 0 + xf1 + 4, 0 + yf2 - 2, CHART_BODY_C);
                            }
                            if ((CurrentChartType.body_style & 2) == 2 && c == 1)
                            {//Green Right Line                          
                                FillRectangle(ref dc, 0 + xf2 - 4, 0 + yf1 + 2, 0 + xf2 - 2, 0 + yf2 - 2, CHART_BODY_C);
                            }

                            if ((CurrentChartType.body_style & 4) == 4 && c == 2)
                            {//Green Left Line
                                FillRectangle(ref dc, 0 + xf1 + 2, 0 + yf1 + 2, 0 + xf1 + 4, 0 + yf2 - 2, CHART_BODY_C);
                            }
                            if ((CurrentChartType.body_style & 8) == 8 && c == 2)
                            {//Green Right Line
                                FillRectangle(ref dc, 0 + xf2 - 4, 0 + yf1 + 2, 0 + xf2 - 2, 0 + yf2 - 2, CHART_BODY_C);
                            }
                            if ((CurrentChartType.body_style & 64) == 64 && c == 2)
                            {//Side Left Body Lines
                                FillRectangle(ref dc, 0 + xf1 - 1, 0 + yf1 + 2, 0 + xf1 + 1, 0 + yf2 - 2, CHART_BODY_C);
                            }


                            if ((CurrentChartType.body_style & 16) == 16 && c == 3)
                            {//Green Left Line
                                FillRectangle(ref dc, 0 + xf1 + 2, 0 + yf1 + 2, 0 + xf1 + 4, 0 + yf2 - 2, CHART_BODY_C);
                            }
                            if ((CurrentChartType.body_style & 32) == 32 && c == 3)
                            {//Green Right Line
                                FillRectangle(ref dc, 0 + xf2 - 4, 0 + yf1 + 2, 0 + xf2 - 2, 0 + yf2 - 2, CHART_BODY_C);
                            }

                            if ((CurrentChartType.body_style & 128) == 128 && c == 3)
                            {//Side Left Body Lines
                                FillRectangle(ref dc, 0 + xf1 - 1, 0 + yf1 + 2, 0 + xf1 + 1, 0 + yf2 - 2, CHART_BODY_C);
                            }

                            //TOP BLACK
                            if ((CurrentChartType.body_style & 16384) == 16384 && c == 1)
                            {//Top Black Left                          
                                FillRectangle(ref dc, 0 + xf1, 0 + yf1, 0 + xf1 + 3, 0 + yf2, CHART_BODY_C);
                            }
                            if ((CurrentChartType.body_style & 32768) == 32768 && c == 1)
                            {//Top Black Right                          
                                FillRectangle(ref dc, 0 + xf2 - 3, 0 + yf1, 0 + xf2, 0 + yf2, CHART_BODY_C);
                            }

                            if ((CurrentChartType.body_style & 262144) == 262144 && c == 2)
                            {//Top Black Left                          
                                FillRectangle(ref dc, 0 + xf1, 0 + yf1, 0 + xf1 + 3, 0 + yf2, CHART_BODY_C);
                            }
                            if ((CurrentChartType.body_style & 65536) == 65536 && c == 2)
                            {//Top Black Right                          
                                FillRectangle(ref dc, 0 + xf2 - 3, 0 + yf1, 0 + xf2, 0 + yf2, CHART_BODY_C);
                            }

                            if ((CurrentChartType.body_style & 524288) == 524288 && c == 3)
                            {//Top Black Left                          
                                FillRectangle(ref dc, 0 + xf1, 0 + yf1, 0 + xf1 + 3, 0 + yf2, CHART_BODY_C);
                            }
                            if ((CurrentChartType.body_style & 131072) == 131072 && c == 3)
                            {//Top Black Right                          
                                FillRectangle(ref dc, 0 + xf2 - 3, 0 + yf1, 0 + xf2, 0 + yf2, CHART_BODY_C);
                            }



                            //for Doji both style
                            if ((GroupPriceValue(price) == GroupPriceValue(Clusters[i].open) && Clusters[i].close >= Clusters[i].open) ||
                                GroupPriceValue(price) == GroupPriceValue(Clusters[i].close) && Clusters[i].close < Clusters[i].open)
                            {
                                //up side!        
                                if ((((CurrentChartType.body_style & 2048) == 2048) && c == 1))
                                {//Upside style 1
                                    // This block handles the lower boundary row of the body: open
                                    // when close is at or above open, close otherwise. That row
                                    // gets a 2-pixel line along its bottom edge.
                                    FillRectangle(ref dc, 0 + xf1, 0 + yf2 - 2, 0 + xf2, 0 + yf2, CHART_BODY_C);
                                }

                                if ((((CurrentChartType.body_style & 4096) == 4096) && c == 2))
                                {//Upside style 2
                                    FillRectangle(ref dc, 0 + xf1, 0 + yf2 - 2, 0 + xf2, 0 + yf2, CHART_BODY_C);
                                }

                                if ((((CurrentChartType.body_style & 8192) == 8192) && c == 3))
                                {//Upside style 3
                                    FillRectangle(ref dc, 0 + xf1, 0 + yf2 - 2, 0 + xf2, 0 + yf2, CHART_BODY_C);
                                }
                            }

                            //for Doji both style
                            if ((GroupPriceValue(price) == GroupPriceValue(Clusters[i].close) && Clusters[i].close >= Clusters[i].open) ||
                                GroupPriceValue(price) == GroupPriceValue(Clusters[i].open) && Clusters[i].close < Clusters[i].open)
                            {
                                // The upper boundary row gets a 2-pixel line along its top edge.
                                // When open and close fall in the same group, one row gets both
                                // lines.
                                if ((((CurrentChartType.body_style & 256) == 256) && c == 1))
                                {//Downstyle style 1
                                    FillRectangle(ref dc, 0 + xf1, 0 + yf1, 0 + xf2, 0 + yf1 + 2, CHART_BODY_C);
                                }

                                if ((((CurrentChartType.body_style & 512) == 512) && c == 2))
                                {//Downstyle style 2
                                    FillRectangle(ref dc, 0 + xf1, 0 + yf1, 0 + xf2, 0 + yf1 + 2, CHART_BODY_C);
                                }

                                if ((((CurrentChartType.body_style & 1024) == 1024) && c == 3))
                                {//Downstyle style 3
                                    FillRectangle(ref dc, 0 + xf1, 0 + yf1, 0 + xf2, 0 + yf1 + 2, CHART_BODY_C);
                                }
                            }
                        }

                        // VAH and VAL lines mark the rows of the final ValueAreaTop and
                        // ValueAreaBottom for non-profile styles. Styles 5 and 6 already show the
                        // value area through their background.
                        if (GroupPriceValue(price) == GroupPriceValue(ValueAreaTop) && Show_VAH_VAL == true && (CELL_colorstyle != 5 && CELL_colorstyle != 6))
                        {
                            FillRectangle(ref dc, 0 + xf1, 0 + yf1 + 1, 0 + xf2, 0 + yf1 + 3, ValueArea_Color);
                        }
                        if (GroupPriceValue(price) == GroupPriceValue(ValueAreaBottom) && Show_VAH_VAL == true && (CELL_colorstyle != 5 && CELL_colorstyle != 6))
                        {
                            FillRectangle(ref dc, 0 + xf1, 0 + yf2 - 3, 0 + xf2, 0 + yf2 - 1, ValueArea_Color);
                        }

                        // Indicator backgrounds are applied after the fills and body markers but
                        // before the text, so the text stays on top.
                        Indicators_Background_Apply(CELL_value, ref dc, xf1, yf1, xf2, yf2, 0);


                        // An empty VALUE from Get_CellValue, or a font size of 0, skips the text.
                        // Codes 1–9 are placed against the right edge with TextOut mode 18, and
                        // the others against the left edge with mode 17, both at mid-row height.
                        if (VALUE != "" && Workspace.FontSize > 0)
                        {

                            if (CELL_value < 10 && CELL_value > 0)
                            {
                                TextOut(ref dc, CalibriX, VALUE, 0 + xf2 - 3, 0 + yf1 + Workspace.PRICE_HEIGHT / 2, 18, CELL_Font);
                            }
                            else
                            {
                                TextOut(ref dc, CalibriX, VALUE, 0 + xf1 + 3, 0 + yf1 + Workspace.PRICE_HEIGHT / 2, 17, CELL_Font);
                            }
                        }
                    }

                    // The row whose total equals dCumulateMAX from the first pass gets the COT
                    // outline, and tied rows each get it. With COT_Bold, the outer border is drawn
                    // only when neither imbalance view is shown; otherwise the imbalance highlight
                    // colors are drawn instead.
                    if ((COT) && dCumulateMAX == (dCumulate + delta_gorizontal))
                    {
                        Rectangle(ref dc, 0 + 1 + 1, 0 + yf1 + 1 + 1, 0 + Workspace.BAR_CLUSTER_WIDTH - 1 - 1, 0 + yf2 - 2, COT_Color);
                        if ((COT_Bold))
                        {
                            if (Is_Imbalance_Applied() == 0 || Imbalance_Show_onTheChart == false)
                            {
                                if (Is_Alternative_Imbalance_Applied() == 0 || Alternative_Imbalance_Show == false)
                                {
                                    Rectangle(ref dc, 0 + 1, 0 + yf1 + 1, 0 + Workspace.BAR_CLUSTER_WIDTH - 1, 0 + yf2 - 1, COT_Border);
                                }
                            }
                        }
                        if (COT_Bold && Is_Imbalance_Applied() != 0 && Imbalance_Show_onTheChart && Imbalance_Highlight_OnPOC)
                        {
                            Rectangle(ref dc, 0 + 1 + 2, 0 + yf1 + 1 + 2, 0 + Workspace.BAR_CLUSTER_WIDTH - 1 - 2, 0 + yf2 - 3, Imbalance_Highlight_OnPOC_Color);
                        }
                        if (COT_Bold && Is_Alternative_Imbalance_Applied() != 0 && Alternative_Imbalance_Show && Alternative_Imbalance_Highlight_OnPOC)
                        {
                            Rectangle(ref dc, 0 + 1 + 2, 0 + yf1 + 1 + 2, 0 + Workspace.BAR_CLUSTER_WIDTH - 1 - 2, 0 + yf2 - 3, Alternative_Imbalance_Highlight_OnPOC_Color);
                        }
                    }


                    // Draws a dotted separator along the row's bottom edge.
                    if (LinesBetweenCells)
                    {
                        LineDot(ref dc, 0 + 1, yf2, 0 + Workspace.BAR_CLUSTER_WIDTH - 1, yf2, 0xFF000000, 0, 0, 0, "");
                    }

                    // For the newest cluster, every row appends one object anchored at the row's
                    // price and the cluster's open time. Its type is 30 or 32 by bit 0 of
                    // Is_Imbalance_Applied, or 40 or 42 for the alternative imbalance. When both
                    // kinds are enabled, the alternative type is written last and wins. These are
                    // the objects pruned or retyped at the start of the next redraw.
                    if (ClusterINDEX(i) == MainWindow.IDX)
                    {//Imbalance START

                        if (Imbalance_Show_onTheChart || Alternative_Imbalance_Show)
                        {
                            if ((Is_Imbalance_Applied() != 0 && Imbalance_Line && Imbalance_Show_onTheChart) ||
                                (Is_Alternative_Imbalance_Applied() != 0 && Alternative_Imbalance_Line && Alternative_Imbalance_Show))
                            {

                                int NumberOfObj = ArraySize(MyObjects);
                                Array.Resize(ref MyObjects, NumberOfObj + 1);

                                MyObjects[NumberOfObj].coord_price1 = price;
                                MyObjects[NumberOfObj].coord_time1 = Clusters[i].opentime;

                                if ((Imbalance_Line) && (Is_Imbalance_Applied() != 0 && Imbalance_Show_onTheChart))
                                {
                                    MyObjects[NumberOfObj].type = ((Is_Imbalance_Applied() & 1) == 1) ? 30 : 32;

                                }

                                if ((Alternative_Imbalance_Line) && (Is_Alternative_Imbalance_Applied() != 0 && Alternative_Imbalance_Show))
                                {
                                    MyObjects[NumberOfObj].type = ((Is_Alternative_Imbalance_Applied() & 1) == 1) ? 40 : 42;
                                }
                            }
                        }
                    }// Imbalance END

                    // This row's sums become the previous row for the next Indicators_Initialize
                    // call. The sums are then cleared and the row counter advances.
                    POCASK = dCumulate;
                    POCBID = delta_gorizontal;
                    dCumulate = 0;
                    delta_gorizontal = 0;
                    POCDELTA = POCDELTA + 1;
                }
                price = price_next;


            }

            // Draws the outline of the whole drawn area. The context must be closed before
            // rendering, or the visual would have no committed content.
            Rectangle(ref dc, 0, 0, 0 + Workspace.BAR_CLUSTER_WIDTH, 0 + (Workspace.PRICE_HEIGHT * LoopsCount2), 0xFF000000);

            dc.Close();
            TextOptions.SetTextRenderingMode(visual, TextRenderingMode.ClearType);
            // Rasterizes at 96 DPI, so one drawing unit is one pixel, into a premultiplied BGRA
            // bitmap of cluster_width × cluster_height.
            RenderTargetBitmap renderTarget = new RenderTargetBitmap(cluster_width, cluster_height, 96, 96, PixelFormats.Pbgra32);
            renderTarget.Render(visual);
            Clusters[i].Img = renderTarget;
            // modified marks the cluster as having a new image, and clearing need_regenerate_img
            // ends the request set by RegenerateClusters or GenerateClusterIMG.
            Clusters[i].modified = 1;
            Clusters[i].need_regenerate_img = 0;
        }
    }
}
