using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Xceed.Wpf.Toolkit;

namespace SolreRa
{
    public partial class MainWindow
    {
        /// <summary>
        /// Returns 0 when loading is stopped, the reply is empty or the header names an instrument
        /// other than the selected one; otherwise it returns 1, even when no bar line could be
        /// used, because the final sort and recalculation still run.
        /// </summary>
        public int GetData(string response)
        {
            if (MainWindow.STOP_DATA_LOADING)
            {
                return 0;
            }
            int result = 0;
            // Stays -1 unless at least one bar line with a price-level section was applied; the
            // end of the method uses it to decide whether the load watermark may advance.
            int updatedCluster = -1;
            // lastBarTime and lastRangeId are carried from one bar line to the next, so range ids
            // can be tracked per day across the whole reply.
            DateTime lastBarTime = default(DateTime);
            int lastRangeId = 0;
            // Declared outside the loop, so a bar line with fewer than eight fields reuses the
            // delta extremes of the last line that had them.
            int deltaMin = 0;
            int deltaMax = 0;
            if (response.Length == 0)
            {
                return result;
            }
            // Seeded with the previous watermark and only replaced by later bar times, so it can
            // move forward but never back.
            DateTime newestTime = MainWindow.last_loaded;
            string[] lines = null;
            string[] header = null;
            string[] sections = null;
            string[] barFields = null;
            string[] levelFields = null;
            string[] levels = null;
            // result holds the number of lines and is reused below as the bound of the line loop.
            result = this.StringSplit(response, '\n', ref lines);
            if (result > 0)
            {
                this.FirstStringFromServer = lines[0];
                // A first line starting with "Alert" triggers the not-authorized handler, but
                // parsing still goes on with the rest of the reply.
                if (this.StringSubstr(this.FirstStringFromServer, 0, 5) == "Alert")
                {
                    this.UserNotAuthorized();
                }
            }
            // The header needs at least four space-separated tokens; with a one-line reply nothing
            // is parsed, yet the sort and recalculation at the end still run.
            if (result > 1 && this.StringSplit(lines[0], ' ', ref header) >= 4)
            {
                string futuresName = header[0];
                this.FuturesName = futuresName;
                // By this point FirstStringFromServer and FuturesName have already been
                // overwritten, even when the reply is then discarded.
                if (MainWindow.Instrument != this.FuturesName)
                {
                    return 0;
                }
                string tickText = header[1];
                this.DigitsAfterComa = 0;
                int dotPosition = tickText.IndexOf('.');
                // For these four instruments, when their reverse option is on, every incoming
                // price is later inverted as 1/x and rounded to ForceRoundIncomingPrice digits,
                // ask and bid columns are swapped and deltas are negated; the tick text is
                // replaced to match that precision.
                if (this.FuturesName == "6S" && MainWindow.Workspace.Reverse_6S_to_USDCHF || (this.FuturesName == "6C" && MainWindow.Workspace.Reverse_6C_to_USDCAD))
                {
                    tickText = "0.00001";
                    this.ForceRoundIncomingPrice = 5;
                }
                else if (this.FuturesName == "6J" && MainWindow.Workspace.Reverse_6J_to_USDJPY)
                {
                    tickText = "0.001";
                    this.ForceRoundIncomingPrice = 3;
                }
                else if (this.FuturesName == "6M" && MainWindow.Workspace.Reverse_6M_to_USDMXN)
                {
                    tickText = "0.001";
                    this.ForceRoundIncomingPrice = 3;
                }
                else
                {
                    // Zero disables inversion everywhere below and in GetFootprint.
                    this.ForceRoundIncomingPrice = 0;
                }
                if (dotPosition > 0)
                {
                    // Digits are counted after the dot, e.g. "0.25" has length 4 and dot at 1,
                    // giving 4 - 1 - 1 = 2.
                    this.DigitsAfterComa = tickText.Length - dotPosition - 1;
                }
                // TickSize is the instrument's raw tick; ticksize is that tick scaled by the
                // user's multiplier and rounded to 8 digits, e.g. 0.25 × 4 = 1.0.
                MainWindow.Workspace.TickSize = this.NormalizeDouble(this.StringToDouble(tickText), this.DigitsAfterComa);
                MainWindow.ticksize = this.NormalizeDouble(MainWindow.Workspace.TickSize * MainWindow.Workspace.TickMultiplier, 8);
                if (header[2] == "TMS")
                {
                    // The time offset is only read when the third header token is "TMS"; otherwise
                    // GMT keeps its previous value.
                    this.GMT = Convert.ToInt32(this.StringToInteger(header[3]));
                }
                for (int i = 1; i < result; i++)
                {
                    // "//!" starts a new server message and replaces any earlier one, while plain
                    // "//" lines append to it; the "//!" test has to come first because those
                    // lines also start with "//".
                    if (this.StringSubstr(lines[i], 0, 3) == "//!")
                    {
                        this.MessageFromServer = this.StringSubstr(lines[i], 3);
                    }
                    else if (this.StringSubstr(lines[i], 0, 2) == "//")
                    {
                        this.MessageFromServer += this.StringSubstr(lines[i], 2);
                    }
                    else if (this.StringSubstr(lines[i], 0, 3) == "Exp")
                    {
                        // The expiration text is taken from character 4 on, skipping the
                        // three-letter tag and one separator.
                        this.Expiration = this.StringSubstr(lines[i], 4);
                    }
                    else
                    {
                        // Lines starting with "*" only refresh the LastMinute snapshot and never
                        // touch Clusters; they are ignored unless the timeframe is positive.
                        if (this.StringSubstr(lines[i], 0, 1) == "*")
                        {
                            // Sections are split on '#': section 1 holds the bar fields and
                            // section 2 the ';'-separated price levels.
                            int sectionCount = this.StringSplit(lines[i], '#', ref sections);
                            if (this.StringToInteger(MainWindow.Workspace.CURRENT_TIMEFRAME) > 0L && sectionCount >= 2)
                            {
                                int fieldCount = this.StringSplit(sections[1], ';', ref barFields);
                                if (fieldCount >= 5)
                                {
                                    DateTime barTime = this.StringToTime(barFields[0]);
                                    // Snapshots older than the current LastMinute time are
                                    // dropped; an equal time is merged into what is already there.
                                    if (sectionCount >= 3 && MainWindow.LastMinute.opentime <= barTime)
                                    {
                                        int levelCount = this.StringSplit(sections[2], ';', ref levels);
                                        if (levelCount > 0)
                                        {
                                            // A strictly newer minute clears LastMinute to 40
                                            // empty slots before merging, so volumes from the
                                            // previous minute do not carry over.
                                            if (MainWindow.LastMinute.opentime < barTime)
                                            {
                                                MainWindow.LastMinute.opentime = barTime;
                                                ArrayResize(ref MainWindow.LastMinute.prices, 40);
                                                ArrayResize(ref MainWindow.LastMinute.ask, 40);
                                                ArrayResize(ref MainWindow.LastMinute.bid, 40);
                                                ArrayFill(ref MainWindow.LastMinute.prices, 0, 40, 0.0);
                                                ArrayFill(ref MainWindow.LastMinute.ask, 0, 40, 0L);
                                                ArrayFill(ref MainWindow.LastMinute.bid, 0, 40, 0L);
                                            }
                                            // The loop stops one short of levelCount, so the final
                                            // piece of the split is never read as a level.
                                            for (int j = 0; j < levelCount - 1; j++)
                                            {
                                                if (this.StringSplit(levels[j], ':', ref levelFields) >= 2)
                                                {
                                                    double price = this.NormalizeDouble(this.StringToDouble(levelFields[0]), this.DigitsAfterComa);
                                                    long askVolume = this.StringToInteger(levelFields[1]);
                                                    long bidVolume = this.StringToInteger(levelFields[2]);
                                                    if (this.ForceRoundIncomingPrice != 0)
                                                    {
                                                        // With inversion on, the price becomes 1/x and the
                                                        // first and second volume columns are read as bid
                                                        // and ask instead of ask and bid.
                                                        price = this.NormalizeDouble(1.0 / this.StringToDouble(levelFields[0]), this.ForceRoundIncomingPrice);
                                                        bidVolume = this.StringToInteger(levelFields[1]);
                                                        askVolume = this.StringToInteger(levelFields[2]);
                                                    }
                                                    int k;
                                                    // Linear search for a slot holding this price or for
                                                    // the first empty slot; 0.0 marks an unused slot, so
                                                    // the filled slots always form a prefix.
                                                    for (k = 0; k < ArraySize(MainWindow.LastMinute.prices); k++)
                                                    {
                                                        if (MainWindow.LastMinute.prices[k] == 0.0 || MainWindow.LastMinute.prices[k] == price)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                    // If every slot holds some other price, k equals the
                                                    // old length; the arrays grow by 40 and k becomes
                                                    // the first slot of the new block.
                                                    if (k == ArraySize(MainWindow.LastMinute.prices))
                                                    {
                                                        ArrayResize(ref MainWindow.LastMinute.prices, k + 40);
                                                        ArrayResize(ref MainWindow.LastMinute.ask, k + 40);
                                                        ArrayResize(ref MainWindow.LastMinute.bid, k + 40);
                                                        ArrayFill(ref MainWindow.LastMinute.prices, k, 40, 0.0);
                                                        ArrayFill(ref MainWindow.LastMinute.ask, k, 40, 0L);
                                                        ArrayFill(ref MainWindow.LastMinute.bid, k, 40, 0L);
                                                    }
                                                    if (MainWindow.LastMinute.prices[k] == 0.0)
                                                    {
                                                        MainWindow.LastMinute.prices[k] = price;
                                                    }
                                                    // Volumes here only go up: a repeated snapshot with
                                                    // a smaller value does not lower the stored one.
                                                    if (MainWindow.LastMinute.ask[k] < askVolume)
                                                    {
                                                        MainWindow.LastMinute.ask[k] = askVolume;
                                                    }
                                                    if (MainWindow.LastMinute.bid[k] < bidVolume)
                                                    {
                                                        MainWindow.LastMinute.bid[k] = bidVolume;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Any other line is a bar record: section 1 holds
                            // time;open;high;low;close with optional range id and delta fields,
                            // and section 2 holds price levels.
                            int sectionCount = this.StringSplit(lines[i], '#', ref sections);
                            if (sectionCount >= 2)
                            {
                                int fieldCount = this.StringSplit(sections[1], ';', ref barFields);
                                // At least five fields are needed; a sixth is the range bar id,
                                // and a seventh and eighth are the delta minimum and maximum.
                                if (fieldCount >= 5)
                                {
                                    DateTime barTime = this.StringToTime(barFields[0]);
                                    double openPrice = this.NormalizeDouble(this.StringToDouble(barFields[1]), this.DigitsAfterComa);
                                    double highPrice = this.NormalizeDouble(this.StringToDouble(barFields[2]), this.DigitsAfterComa);
                                    double lowPrice = this.NormalizeDouble(this.StringToDouble(barFields[3]), this.DigitsAfterComa);
                                    double closePrice = this.NormalizeDouble(this.StringToDouble(barFields[4]), this.DigitsAfterComa);
                                    if (this.ForceRoundIncomingPrice != 0)
                                    {
                                        // Inverted prices are rounded to the inversion precision
                                        // rather than to DigitsAfterComa.
                                        openPrice = this.NormalizeDouble(1.0 / this.StringToDouble(barFields[1]), this.ForceRoundIncomingPrice);
                                        highPrice = this.NormalizeDouble(1.0 / this.StringToDouble(barFields[2]), this.ForceRoundIncomingPrice);
                                        lowPrice = this.NormalizeDouble(1.0 / this.StringToDouble(barFields[3]), this.ForceRoundIncomingPrice);
                                        closePrice = this.NormalizeDouble(1.0 / this.StringToDouble(barFields[4]), this.ForceRoundIncomingPrice);
                                    }
                                    // Bars without a sixth field all get id "0", so for positive
                                    // timeframes the open time alone identifies the bar.
                                    string rangeBarId = "0";
                                    if (fieldCount >= 6)
                                    {
                                        // lastRangeId restarts when the day changes between
                                        // range-bar lines, e.g. ids up to 57 on one day followed
                                        // by id 3 on the next leave 3 as the highest.
                                        if (barTime.Day != lastBarTime.Day)
                                        {
                                            lastRangeId = 0;
                                        }
                                        rangeBarId = barFields[5];
                                        lastBarTime = barTime;
                                    }
                                    if (fieldCount >= 8)
                                    {
                                        deltaMin = Convert.ToInt32(this.StringToInteger(barFields[6]));
                                        deltaMax = Convert.ToInt32(this.StringToInteger(barFields[7]));
                                        if (this.ForceRoundIncomingPrice != 0)
                                        {
                                            // Inversion negates and swaps the extremes, e.g.
                                            // server min -20 and max 35 become min -35 and max 20.
                                            deltaMax = -Convert.ToInt32(this.StringToInteger(barFields[6]));
                                            deltaMin = -Convert.ToInt32(this.StringToInteger(barFields[7]));
                                        }
                                    }
                                    // The newest bar time only becomes last_loaded at the end, and
                                    // only if a price-level section was applied.
                                    if (newestTime < barTime)
                                    {
                                        newestTime = barTime;
                                    }
                                    if (lastRangeId < this.StringToInteger(rangeBarId))
                                    {
                                        lastRangeId = (int)this.StringToInteger(rangeBarId);
                                    }
                                    // Default target is IDX + 1, a fresh slot after the last used
                                    // one; it is replaced if an existing bar with the same open
                                    // time is found.
                                    int position = 0;
                                    int clusterIndex = MainWindow.IDX + 1;
                                    bool isNewCluster = true;
                                    int existingIndex = 0;
                                    for (position = 0; position <= MainWindow.IDX; position++)
                                    {
                                        existingIndex = this.ClusterINDEX(position);
                                        // For negative timeframes several bars can share an open
                                        // time, so a match also needs the bar to be marked onfly
                                        // or to carry the same range bar id.
                                        if (this.StringToInteger(MainWindow.Workspace.CURRENT_TIMEFRAME) < 0L)
                                        {
                                            if (MainWindow.Clusters[existingIndex].opentime == barTime && MainWindow.Clusters[existingIndex].onfly > 0)
                                            {
                                                clusterIndex = existingIndex;
                                                isNewCluster = false;
                                                break;
                                            }
                                            if (MainWindow.Clusters[existingIndex].opentime == barTime && MainWindow.Clusters[existingIndex].range_barid == rangeBarId)
                                            {
                                                clusterIndex = existingIndex;
                                                isNewCluster = false;
                                                break;
                                            }
                                        }
                                        else if (MainWindow.Clusters[existingIndex].opentime == barTime)
                                        {
                                            clusterIndex = existingIndex;
                                            isNewCluster = false;
                                            break;
                                        }
                                    }
                                    // IDX only grows when the line was appended as a new slot.
                                    if (MainWindow.IDX < clusterIndex)
                                    {
                                        MainWindow.IDX = clusterIndex;
                                    }
                                    // MAXIDX is the shared length of Clusters, opentimeIdx and
                                    // clustersIdx; all three grow together in steps of 5000 so any
                                    // position up to IDX stays valid in each.
                                    if (MainWindow.IDX >= this.MAXIDX)
                                    {
                                        this.MAXIDX += 5000;
                                        Array.Resize<MainWindow.Cluster>(ref MainWindow.Clusters, this.MAXIDX);
                                        Array.Resize<long>(ref MainWindow.opentimeIdx, this.MAXIDX);
                                        Array.Resize<int>(ref MainWindow.clustersIdx, this.MAXIDX);
                                    }
                                    if (isNewCluster)
                                    {
                                        // Formatted as "yyyy.MM.dd HH:mm" so the substrings below
                                        // can pick out the two-digit year, month, day, hour and
                                        // minute.
                                        string timeText = barTime.ToString("yyyy.MM.dd HH:mm");
                                        // Sort key = the ten digits yyMMddHHmm × 10^7 + range id,
                                        // so bars in the same minute order by their id as long as
                                        // ids stay below 10^7.
                                        MainWindow.opentimeIdx[clusterIndex] = this.StringToInteger(this.StringSubstr(timeText, 2, 2) + this.StringSubstr(timeText, 5, 2) + this.StringSubstr(timeText, 8, 2) + this.StringSubstr(timeText, 11, 2) + this.StringSubstr(timeText, 14, 2) + "0000000") + (int)this.StringToInteger(rangeBarId);
                                        // A new slot maps to itself until SortDictionary reorders
                                        // clustersIdx together with opentimeIdx.
                                        MainWindow.clustersIdx[clusterIndex] = clusterIndex;
                                        MainWindow.Clusters[clusterIndex].close = 0.0;
                                        MainWindow.Clusters[clusterIndex].dynamic_close = 0.0;
                                        MainWindow.Clusters[clusterIndex].high = 0.0;
                                        MainWindow.Clusters[clusterIndex].low = 0.0;
                                        // Every new bar starts with 40 zeroed price slots; zero
                                        // marks an empty slot in the merge search below.
                                        ArrayResize(ref MainWindow.Clusters[clusterIndex].prices, 40);
                                        ArrayResize(ref MainWindow.Clusters[clusterIndex].ask, 40);
                                        ArrayResize(ref MainWindow.Clusters[clusterIndex].bid, 40);
                                        ArrayFill(ref MainWindow.Clusters[clusterIndex].prices, 0, ArraySize(MainWindow.Clusters[clusterIndex].prices), 0.0);
                                        ArrayFill(ref MainWindow.Clusters[clusterIndex].ask, 0, ArraySize(MainWindow.Clusters[clusterIndex].ask), 0L);
                                        ArrayFill(ref MainWindow.Clusters[clusterIndex].bid, 0, ArraySize(MainWindow.Clusters[clusterIndex].bid), 0L);
                                        MainWindow.Clusters[clusterIndex].total_ask = 0L;
                                        MainWindow.Clusters[clusterIndex].total_bid = 0L;
                                        MainWindow.Clusters[clusterIndex].cumdelta = 0L;
                                        MainWindow.Clusters[clusterIndex].delta_max = 0L;
                                        MainWindow.Clusters[clusterIndex].delta_min = 0L;
                                        MainWindow.Clusters[clusterIndex].width = 0;
                                        MainWindow.Clusters[clusterIndex].height = 0;
                                        // onfly is cleared here and again after price levels are
                                        // applied, so a reloaded bar no longer counts as live for
                                        // the negative-timeframe match above.
                                        MainWindow.Clusters[clusterIndex].onfly = 0;
                                        MainWindow.Clusters[clusterIndex].need_regenerate_img = 0;
                                        MainWindow.Clusters[clusterIndex].range_barid = rangeBarId;
                                    }
                                    // Open is always taken from the latest line; close is only
                                    // written while it is still zero, so an existing bar keeps the
                                    // close it already had.
                                    MainWindow.Clusters[clusterIndex].open = openPrice;
                                    if (MainWindow.Clusters[clusterIndex].close == 0.0)
                                    {
                                        MainWindow.Clusters[clusterIndex].close = closePrice;
                                    }
                                    if (MainWindow.Clusters[clusterIndex].dynamic_close == 0.0)
                                    {
                                        MainWindow.Clusters[clusterIndex].close = closePrice;
                                    }
                                    // High and low only widen, with 0.0 meaning not yet set.
                                    if (MainWindow.Clusters[clusterIndex].high == 0.0 || MainWindow.Clusters[clusterIndex].high < highPrice)
                                    {
                                        MainWindow.Clusters[clusterIndex].high = highPrice;
                                    }
                                    if (MainWindow.Clusters[clusterIndex].low == 0.0 || MainWindow.Clusters[clusterIndex].low > lowPrice)
                                    {
                                        MainWindow.Clusters[clusterIndex].low = lowPrice;
                                    }
                                    MainWindow.Clusters[clusterIndex].opentime = barTime;
                                    // Delta extremes only widen here; in full-replace mode below
                                    // they are overwritten with this line's values.
                                    if (deltaMax > MainWindow.Clusters[clusterIndex].delta_max)
                                    {
                                        MainWindow.Clusters[clusterIndex].delta_max = deltaMax;
                                    }
                                    if (deltaMin < MainWindow.Clusters[clusterIndex].delta_min)
                                    {
                                        MainWindow.Clusters[clusterIndex].delta_min = deltaMin;
                                    }
                                    if (sectionCount >= 3)
                                    {
                                        int levelCount = this.StringSplit(sections[2], ';', ref levels);
                                        if (levelCount > 0)
                                        {
                                            int mergeMode = 0;
                                            // mergeMode 1 is used for bars at or after the last
                                            // load time, with a positive timeframe and after at
                                            // least one earlier load: levels are matched by price
                                            // and only volume increases are added. Otherwise mode
                                            // 0 rewrites the levels by position and rebuilds the
                                            // totals.
                                            if (MainWindow.Clusters[clusterIndex].opentime >= MainWindow.last_loaded && this.StringToInteger(MainWindow.Workspace.CURRENT_TIMEFRAME) > 0L && MainWindow.last_loaded != DateTime.MinValue)
                                            {
                                                mergeMode = 1;
                                            }
                                            else
                                            {
                                                // Grows the arrays to levelCount + 40 and clears
                                                // from levelCount - 1 for 41 entries, which ends
                                                // exactly at the new length, e.g. levelCount 50
                                                // gives length 90 and clears slots 49 to 89.
                                                if (levelCount - 1 >= ArraySize(MainWindow.Clusters[clusterIndex].prices))
                                                {
                                                    ArrayResize(ref MainWindow.Clusters[clusterIndex].prices, levelCount + 40);
                                                    ArrayResize(ref MainWindow.Clusters[clusterIndex].ask, levelCount + 40);
                                                    ArrayResize(ref MainWindow.Clusters[clusterIndex].bid, levelCount + 40);
                                                    ArrayFill(ref MainWindow.Clusters[clusterIndex].prices, levelCount - 1, 41, 0.0);
                                                    ArrayFill(ref MainWindow.Clusters[clusterIndex].ask, levelCount - 1, 41, 0L);
                                                    ArrayFill(ref MainWindow.Clusters[clusterIndex].bid, levelCount - 1, 41, 0L);
                                                }
                                                // Totals are rebuilt from the levels below; cumdelta
                                                // is recomputed later by RecalculateCumDelta.
                                                MainWindow.Clusters[clusterIndex].total_ask = 0L;
                                                MainWindow.Clusters[clusterIndex].total_bid = 0L;
                                                MainWindow.Clusters[clusterIndex].cumdelta = 0L;
                                                MainWindow.Clusters[clusterIndex].delta_max = (long)deltaMax;
                                                MainWindow.Clusters[clusterIndex].delta_min = (long)deltaMin;
                                            }
                                            for (int k = 0; k < levelCount - 1; k++)
                                            {
                                                if (this.StringSplit(levels[k], ':', ref levelFields) >= 2)
                                                {
                                                    double price = this.NormalizeDouble(this.StringToDouble(levelFields[0]), this.DigitsAfterComa);
                                                    long askVolume = this.StringToInteger(levelFields[1]);
                                                    long bidVolume = this.StringToInteger(levelFields[2]);
                                                    if (this.ForceRoundIncomingPrice != 0)
                                                    {
                                                        price = this.NormalizeDouble(1.0 / this.StringToDouble(levelFields[0]), this.ForceRoundIncomingPrice);
                                                        bidVolume = this.StringToInteger(levelFields[1]);
                                                        askVolume = this.StringToInteger(levelFields[2]);
                                                    }
                                                    if (mergeMode == 0)
                                                    {
                                                        // Slot k receives the k-th level of the line, and
                                                        // its volumes are added straight into the totals.
                                                        MainWindow.Clusters[clusterIndex].prices[k] = price;
                                                        MainWindow.Clusters[clusterIndex].ask[k] = askVolume;
                                                        MainWindow.Clusters[clusterIndex].bid[k] = bidVolume;
                                                        MainWindow.Clusters[clusterIndex].total_ask += askVolume;
                                                        MainWindow.Clusters[clusterIndex].total_bid += bidVolume;
                                                    }
                                                    else
                                                    {
                                                        int slot = 0;
                                                        // Same search as for LastMinute: stop at the
                                                        // matching price or the first empty slot, and grow
                                                        // by 40 when neither exists.
                                                        for (slot = 0; slot < ArraySize(MainWindow.Clusters[clusterIndex].prices); slot++)
                                                        {
                                                            if (MainWindow.Clusters[clusterIndex].prices[slot] == 0.0 || MainWindow.Clusters[clusterIndex].prices[slot] == price)
                                                            {
                                                                break;
                                                            }
                                                        }
                                                        if (slot >= ArraySize(MainWindow.Clusters[clusterIndex].prices))
                                                        {
                                                            ArrayResize(ref MainWindow.Clusters[clusterIndex].prices, slot + 40);
                                                            ArrayResize(ref MainWindow.Clusters[clusterIndex].ask, slot + 40);
                                                            ArrayResize(ref MainWindow.Clusters[clusterIndex].bid, slot + 40);
                                                            ArrayFill(ref MainWindow.Clusters[clusterIndex].prices, slot, 40, 0.0);
                                                            ArrayFill(ref MainWindow.Clusters[clusterIndex].ask, slot, 40, 0L);
                                                            ArrayFill(ref MainWindow.Clusters[clusterIndex].bid, slot, 40, 0L);
                                                        }
                                                        // A newly used slot starts at zero so the increase
                                                        // added below equals the whole incoming volume.
                                                        if (MainWindow.Clusters[clusterIndex].prices[slot] == 0.0)
                                                        {
                                                            MainWindow.Clusters[clusterIndex].prices[slot] = price;
                                                            MainWindow.Clusters[clusterIndex].ask[slot] = 0L;
                                                            MainWindow.Clusters[clusterIndex].bid[slot] = 0L;
                                                        }
                                                        // Totals grow only by the increase, e.g. stored ask
                                                        // 30 and incoming 45 add 15 and store 45, while
                                                        // incoming 25 changes nothing.
                                                        if (MainWindow.Clusters[clusterIndex].ask[slot] < askVolume)
                                                        {
                                                            MainWindow.Clusters[clusterIndex].total_ask += askVolume - MainWindow.Clusters[clusterIndex].ask[slot];
                                                            MainWindow.Clusters[clusterIndex].ask[slot] = askVolume;
                                                        }
                                                        if (MainWindow.Clusters[clusterIndex].bid[slot] < bidVolume)
                                                        {
                                                            MainWindow.Clusters[clusterIndex].total_bid += bidVolume - MainWindow.Clusters[clusterIndex].bid[slot];
                                                            MainWindow.Clusters[clusterIndex].bid[slot] = bidVolume;
                                                        }
                                                    }
                                                    // A level that traded volume can push high or low
                                                    // beyond the values from the bar fields.
                                                    if (price < MainWindow.Clusters[clusterIndex].low && askVolume + bidVolume > 0L)
                                                    {
                                                        MainWindow.Clusters[clusterIndex].low = price;
                                                    }
                                                    if (price > MainWindow.Clusters[clusterIndex].high && askVolume + bidVolume > 0L)
                                                    {
                                                        MainWindow.Clusters[clusterIndex].high = price;
                                                    }
                                                }
                                            }
                                            // Marks the bar for redrawing and records that a
                                            // footprint was applied, which lets the watermark
                                            // advance.
                                            MainWindow.Clusters[clusterIndex].need_regenerate_img = 1;
                                            updatedCluster = clusterIndex;
                                            MainWindow.Clusters[clusterIndex].onfly = 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Sorts the first IDX + 1 keys and carries clustersIdx along, so positions 0..IDX read
            // in time order; ClusterINDEX depends on this order.
            this.SortDictionary(ref MainWindow.opentimeIdx, ref MainWindow.clustersIdx, MainWindow.IDX + 1);
            if (MainWindow.IDX >= 0)
            {
                this.Find_TopValue();
                // After sorting, ClusterINDEX(IDX) is the newest bar; CURRENT_PRICE is taken from
                // its close only while no stream tick has set dynamic_close.
                if (MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].dynamic_close == 0.0)
                {
                    this.CURRENT_PRICE = MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].close;
                }
                this.RecalculateCumDelta();
                // The watermark and last range id move only when more than one bar exists and some
                // price levels were applied; otherwise they stay where they were.
                if (MainWindow.IDX > 0 && updatedCluster >= 0)
                {
                    MainWindow.last_loaded = newestTime;
                    this.last_rangeid = IntegerToString(lastRangeId);
                }
                this.RecalculateMarketProfile();
            }
            return 1;
        }

        /// <summary>
        /// Walks bars in time order, sets each bar's previous_cluster link and its running sum of
        /// total_ask - total_bid, e.g. bar deltas +5, -8, +2 give cumdelta 5, -3, -1.
        /// </summary>
        public void RecalculateCumDelta()
        {
            int previousIndex = -1;
            DateTime previousTime = default(DateTime);
            long cumDelta = 0L;
            for (int i = 0; i <= MainWindow.IDX; i++)
            {
                // Reset checks start from the second bar, since the first has nothing to compare
                // with.
                if (previousIndex >= 0 && (MainWindow.Reset_CumDelta_NewDay || MainWindow.Reset_CumDelta_NewWeek))
                {
                    DateTime opentime = MainWindow.Clusters[this.ClusterINDEX(i)].opentime;
                    // A day reset fires when the calendar day changes; a week reset fires at the
                    // first Monday bar after a non-Monday bar.
                    if ((MainWindow.Reset_CumDelta_NewDay && opentime.Day != previousTime.Day) || (MainWindow.Reset_CumDelta_NewWeek && opentime.DayOfWeek == DayOfWeek.Monday && previousTime.DayOfWeek != DayOfWeek.Monday))
                    {
                        // Clearing previousIndex leaves the first bar of a new session without a
                        // predecessor, so GetFootprint adds no earlier cumdelta to it.
                        previousIndex = -1;
                        cumDelta = 0L;
                    }
                }
                MainWindow.Clusters[this.ClusterINDEX(i)].previous_cluster = previousIndex;
                cumDelta = cumDelta + MainWindow.Clusters[this.ClusterINDEX(i)].total_ask - MainWindow.Clusters[this.ClusterINDEX(i)].total_bid;
                MainWindow.Clusters[this.ClusterINDEX(i)].cumdelta = cumDelta;
                previousTime = MainWindow.Clusters[this.ClusterINDEX(i)].opentime;
                previousIndex = this.ClusterINDEX(i);
            }
        }

        /// <summary>
        /// Resolves a fixed host name, connects over TCP to its first address on a fixed port,
        /// sends one ASCII request line and returns the text of the first reply it receives.
        /// </summary>
        public string Find_Server()
        {
            byte[] buffer = new byte[1024];
            string result = "";
            try
            {
                IPAddress address = System.Net.Dns.GetHostEntry("dispatch.marketfeed.example").AddressList[0];
                IPEndPoint endPoint = new IPEndPoint(address, 25550);
                Socket socket = new Socket(address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    socket.Connect(endPoint);

                    byte[] bytes = System.Text.Encoding.ASCII.GetBytes("ORDERFLOW_WIN##:##\n");
                    socket.Send(bytes);
                    // One Receive call into a 1024-byte buffer: a longer reply, or one spread
                    // across several packets, is returned only as far as this read got.
                    int count = socket.Receive(buffer);
                    result = System.Text.Encoding.ASCII.GetString(buffer, 0, count);
                    // Every exception in the exchange is swallowed; the method then returns
                    // whatever was stored in result before the failure, or an empty string.
                    socket.Shutdown(SocketShutdown.Both);
                    socket.Close();
                }
                catch (ArgumentNullException)
                {
                }
                catch (SocketException)
                {
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Applies live stream lines to LastMinute and to the newest bar; nothing happens while
        /// stream loading is stopped, before any bar exists or for empty input.
        /// </summary>
        public void GetFootprint(string ts_stream)
        {
            if (MainWindow.STOP_STREAM_LOADING)
            {
                return;
            }
            string[] fields = null;
            string[] lines = null;
            string[] parts = null;
            string[] values = null;
            if (MainWindow.IDX < 0)
            {
                return;
            }
            if (ts_stream.Length == 0)
            {
                return;
            }
            if ((int)this.StringToInteger(MainWindow.Workspace.CURRENT_TIMEFRAME) > 0 && MainWindow.IDX == -1)
            {
                return;
            }
            int lineCount = this.StringSplit(ts_stream, '\n', ref lines);
            for (int i = 0; i < lineCount; i++)
            {
                // A line is used only if it splits on ':' into at least three fields and names
                // this client id and the current instrument, compared case-insensitively;
                // everything after the second ':' must fit in fields[2].
                if (this.StringSplit(lines[i], ':', ref fields) >= 3 && fields[0] == MainWindow.evralor_client && fields[1].ToUpper() == this.FuturesName.ToUpper())
                {
                    // Same inversion rule as in GetData, worked out again because this method can
                    // be called independently of it.
                    if (this.FuturesName == "6S" && MainWindow.Workspace.Reverse_6S_to_USDCHF || (this.FuturesName == "6C" && MainWindow.Workspace.Reverse_6C_to_USDCAD))
                    {
                        this.ForceRoundIncomingPrice = 5;
                    }
                    else if (this.FuturesName == "6J" && MainWindow.Workspace.Reverse_6J_to_USDJPY)
                    {
                        this.ForceRoundIncomingPrice = 3;
                    }
                    else if (this.FuturesName == "6M" && MainWindow.Workspace.Reverse_6M_to_USDMXN)
                    {
                        this.ForceRoundIncomingPrice = 3;
                    }
                    else
                    {
                        this.ForceRoundIncomingPrice = 0;
                    }
                    string timeValue = "";
                    string openValue = "0";
                    string closeValue = "0";
                    // The payload is split on '|': the first part is time;open;close and each
                    // later part is price;ask;bid.
                    int partCount = this.StringSplit(fields[2], '|', ref parts);
                    if (partCount >= 1 && this.StringSplit(parts[0], ';', ref values) >= 3)
                    {
                        timeValue = values[0];
                        openValue = values[1];
                        closeValue = values[2];
                    }
                    // Lines without a usable head part are skipped, and a time that does not parse
                    // as yyyyMMddHHmmss skips the line too.
                    if (!(timeValue == ""))
                    {
                        DateTime tickTime;
                        try
                        {
                            tickTime = DateTime.ParseExact(timeValue, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                            continue;
                        }
                        // Ticks older than the current snapshot time are ignored.
                        if (tickTime >= MainWindow.LastMinute.opentime)
                        {
                            int idx = this.ClusterINDEX(MainWindow.IDX);
                            // Only ticks on the same calendar day as the newest bar, or on a
                            // Monday before 02:00, are applied.
                            if ((tickTime.ToString("yyyyMMdd") == MainWindow.Clusters[idx].opentime.ToString("yyyyMMdd")) || (tickTime.DayOfWeek == DayOfWeek.Monday && tickTime.Hour <= 1))
                            {
                                // A newer timestamp starts a fresh snapshot; LastMinute keeps the
                                // last reported volume per price for that timestamp, so incoming
                                // values can be turned into increments.
                                if (tickTime > MainWindow.LastMinute.opentime)
                                {
                                    MainWindow.LastMinute.opentime = tickTime;
                                    ArrayResize(ref MainWindow.LastMinute.prices, 40);
                                    ArrayResize(ref MainWindow.LastMinute.ask, 40);
                                    ArrayResize(ref MainWindow.LastMinute.bid, 40);
                                    ArrayFill(ref MainWindow.LastMinute.prices, 0, 40, 0.0);
                                    ArrayFill(ref MainWindow.LastMinute.ask, 0, 40, 0L);
                                    ArrayFill(ref MainWindow.LastMinute.bid, 0, 40, 0L);
                                    MainWindow.LastMinute.delta_max = 0L;
                                    MainWindow.LastMinute.delta_min = 0L;
                                }
                                int lastIndex = this.ClusterINDEX(MainWindow.IDX);
                                DateTime barTime;
                                // A tick at or past the newest bar's open + timeframe opens a new
                                // bar. The loop steps from that open in timeframe units until the
                                // step covers the tick, e.g. open 10:00, timeframe 5, tick 10:17:
                                // it tries 10:05, then 10:10, then stops at 10:15; empty periods
                                // in between get no bar.
                                if ((int)this.StringToInteger(MainWindow.Workspace.CURRENT_TIMEFRAME) > 0 && MainWindow.Clusters[lastIndex].opentime.AddMinutes((double)((int)this.StringToInteger(MainWindow.Workspace.CURRENT_TIMEFRAME))) <= tickTime)
                                {
                                    int step = 1;
                                    do
                                    {
                                        barTime = MainWindow.Clusters[lastIndex].opentime.AddMinutes((double)(step * (int)this.StringToInteger(MainWindow.Workspace.CURRENT_TIMEFRAME)));
                                        step++;
                                    }
                                    while (barTime.AddMinutes((double)((int)this.StringToInteger(MainWindow.Workspace.CURRENT_TIMEFRAME))) < tickTime);
                                    // The new bar is appended at slot IDX with an identity
                                    // mapping, so it only sorts correctly if its time is later
                                    // than every bar before it.
                                    MainWindow.IDX++;
                                    if (MainWindow.IDX >= this.MAXIDX)
                                    {
                                        this.MAXIDX += 5000;
                                        Array.Resize<MainWindow.Cluster>(ref MainWindow.Clusters, this.MAXIDX);
                                        Array.Resize<long>(ref MainWindow.opentimeIdx, this.MAXIDX);
                                        Array.Resize<int>(ref MainWindow.clustersIdx, this.MAXIDX);
                                    }
                                    //recreate bar
                                    string text = barTime.ToString("yyyy.MM.dd HH:mm");
                                    // Same key as in GetData but with no range id added.
                                    MainWindow.opentimeIdx[MainWindow.IDX] = this.StringToInteger(string.Concat(new string[]
                                    {
                                    this.StringSubstr(text, 2, 2),
                                    this.StringSubstr(text, 5, 2),
                                    this.StringSubstr(text, 8, 2),
                                    this.StringSubstr(text, 11, 2),
                                    this.StringSubstr(text, 14, 2),
                                    "0000000"
                                    }));
                                    MainWindow.clustersIdx[MainWindow.IDX] = MainWindow.IDX;
                                    MainWindow.Clusters[MainWindow.IDX].open = this.NormalizeDouble(this.StringToDouble(openValue), this.DigitsAfterComa);
                                    MainWindow.Clusters[MainWindow.IDX].close = this.NormalizeDouble(this.StringToDouble(closeValue), this.DigitsAfterComa);
                                    if (this.ForceRoundIncomingPrice > 0)
                                    {
                                        MainWindow.Clusters[MainWindow.IDX].open = this.NormalizeDouble(1.0 / this.StringToDouble(openValue), this.ForceRoundIncomingPrice);
                                        MainWindow.Clusters[MainWindow.IDX].close = this.NormalizeDouble(1.0 / this.StringToDouble(closeValue), this.ForceRoundIncomingPrice);
                                    }
                                    // High and low start from open and close only; the price
                                    // levels below can widen them.
                                    MainWindow.Clusters[MainWindow.IDX].high = ((MainWindow.Clusters[MainWindow.IDX].open >= MainWindow.Clusters[MainWindow.IDX].close) ? MainWindow.Clusters[MainWindow.IDX].open : MainWindow.Clusters[MainWindow.IDX].close);
                                    MainWindow.Clusters[MainWindow.IDX].low = ((MainWindow.Clusters[MainWindow.IDX].open >= MainWindow.Clusters[MainWindow.IDX].close) ? MainWindow.Clusters[MainWindow.IDX].close : MainWindow.Clusters[MainWindow.IDX].open);

                                    MainWindow.Clusters[MainWindow.IDX].opentime = barTime;
                                    MainWindow.Clusters[MainWindow.IDX].total_ask = 0L;
                                    MainWindow.Clusters[MainWindow.IDX].total_bid = 0L;
                                    MainWindow.Clusters[MainWindow.IDX].cumdelta = 0L;
                                    MainWindow.Clusters[MainWindow.IDX].delta_max = 0L;
                                    MainWindow.Clusters[MainWindow.IDX].delta_min = 0L;
                                    MainWindow.Clusters[MainWindow.IDX].width = 0;
                                    MainWindow.Clusters[MainWindow.IDX].height = 0;
                                    MainWindow.Clusters[MainWindow.IDX].need_regenerate_img = 0;
                                    MainWindow.Clusters[MainWindow.IDX].onfly = 0;
                                    // Links to the previous newest bar so the cumulative delta
                                    // carries over into the new bar.
                                    MainWindow.Clusters[MainWindow.IDX].previous_cluster = this.ClusterINDEX(MainWindow.IDX - 1);
                                    ArrayResize(ref MainWindow.Clusters[MainWindow.IDX].prices, 40);
                                    ArrayResize(ref MainWindow.Clusters[MainWindow.IDX].ask, 40);
                                    ArrayResize(ref MainWindow.Clusters[MainWindow.IDX].bid, 40);
                                    ArrayFill(ref MainWindow.Clusters[MainWindow.IDX].prices, 0, ArraySize(MainWindow.Clusters[MainWindow.IDX].prices), 0.0);
                                    ArrayFill(ref MainWindow.Clusters[MainWindow.IDX].ask, 0, ArraySize(MainWindow.Clusters[MainWindow.IDX].ask), 0L);
                                    ArrayFill(ref MainWindow.Clusters[MainWindow.IDX].bid, 0, ArraySize(MainWindow.Clusters[MainWindow.IDX].bid), 0L);
                                    // The bar that just closed is marked for redrawing.
                                    MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX - 1)].need_regenerate_img = 1;
                                }
                                for (int j = 1; j < partCount; j++)
                                {
                                    if (this.StringSplit(parts[j], ';', ref values) < 3)
                                    {
                                        continue;
                                    }
                                    double price = this.NormalizeDouble(this.StringToDouble(values[0]), this.DigitsAfterComa);
                                    long askVolume = this.StringToInteger(values[1]);
                                    long bidVolume = this.StringToInteger(values[2]);
                                    if (this.ForceRoundIncomingPrice > 0)
                                    {
                                        price = this.NormalizeDouble(1.0 / this.StringToDouble(values[0]), this.ForceRoundIncomingPrice);
                                        bidVolume = this.StringToInteger(values[1]);
                                        askVolume = this.StringToInteger(values[2]);
                                    }
                                    // Levels with a zero price or negative volume are skipped
                                    // before they reach the snapshot.
                                    if (price == 0.0 || askVolume < 0L || bidVolume < 0L)
                                        continue;
                                    
                                    int k;
                                    int arraySize = ArraySize(MainWindow.LastMinute.prices);
                                    // Converts reported totals into increments: on a matching
                                    // price the stored value is subtracted and replaced, e.g.
                                    // stored ask 10 and incoming 14 give an increment of 4 and
                                    // store 14.
                                    for (k = 0; k < arraySize; k++)
                                    {
                                        if (MainWindow.LastMinute.prices[k] == price)
                                        {
                                            long newAsk = askVolume;
                                            long newBid = bidVolume;
                                            askVolume -= MainWindow.LastMinute.ask[k];
                                            bidVolume -= MainWindow.LastMinute.bid[k];
                                            MainWindow.LastMinute.ask[k] = newAsk;
                                            MainWindow.LastMinute.bid[k] = newBid;
                                            break;
                                        }
                                        if (MainWindow.LastMinute.prices[k] == 0.0)
                                        {
                                            break;
                                        }
                                    }
                                    // Grows LastMinute by 40 when every slot holds another price,
                                    // the same way as in GetData.
                                    if (k >= arraySize)
                                    {
                                        ArrayResize(ref MainWindow.LastMinute.prices, k + 40);
                                        ArrayResize(ref MainWindow.LastMinute.ask, k + 40);
                                        ArrayResize(ref MainWindow.LastMinute.bid, k + 40);
                                        ArrayFill(ref MainWindow.LastMinute.prices, k, 40, 0.0);
                                        ArrayFill(ref MainWindow.LastMinute.ask, k, 40, 0L);
                                        ArrayFill(ref MainWindow.LastMinute.bid, k, 40, 0L);
                                    }
                                    // First report of this price at this timestamp: the whole
                                    // volume is the increment and is stored as the new baseline.
                                    if (MainWindow.LastMinute.prices[k] == 0.0)
                                    {
                                        MainWindow.LastMinute.prices[k] = price;
                                        MainWindow.LastMinute.ask[k] = askVolume;
                                        MainWindow.LastMinute.bid[k] = bidVolume;
                                    }
                                    int currentIndex = this.ClusterINDEX(MainWindow.IDX);
                                    // Increments reach the newest bar only if the timeframe is
                                    // positive and the tick lies inside the bar's window;
                                    // otherwise only LastMinute is updated.
                                    if ((int)this.StringToInteger(MainWindow.Workspace.CURRENT_TIMEFRAME) > 0 && MainWindow.Clusters[currentIndex].opentime.AddMinutes((double)((int)this.StringToInteger(MainWindow.Workspace.CURRENT_TIMEFRAME))) > tickTime)
                                    {
                                        for (k = 0; k < ArraySize(MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].prices); k++)
                                        {
                                            if (MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].prices[k] == price || MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].prices[k] == 0.0)
                                            {
                                                break;
                                            }
                                        }
                                        if (k == ArraySize(MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].prices))
                                        {
                                            ArrayResize(ref MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].prices, k + 40);
                                            ArrayResize(ref MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].ask, k + 40);
                                            ArrayResize(ref MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].bid, k + 40);
                                            ArrayFill(ref MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].prices, k, 40, 0.0);
                                            ArrayFill(ref MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].ask, k, 40, 0L);
                                            ArrayFill(ref MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].bid, k, 40, 0L);
                                        }
                                        if (MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].prices[k] == 0.0)
                                        {
                                            MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].ask[k] = 0;
                                            MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].bid[k] = 0;
                                            MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].prices[k] = price;
                                        }
                                        // A report lower than the stored baseline would give a
                                        // negative increment, so it is clamped to zero before
                                        // being added.
                                        if (askVolume < 0L)
                                        {
                                            askVolume = 0;
                                        }
                                        if (bidVolume < 0L)
                                        {
                                            bidVolume = 0;
                                        }
                                        MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].ask[k] = MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].ask[k] + askVolume;
                                        MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].bid[k] = MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].bid[k] + bidVolume;
                                        MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].total_ask += askVolume;
                                        MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].total_bid += bidVolume;
                                        // The market profile receives the same increment at the
                                        // bar's open time.
                                        this.MarketProfileOnlineData(MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].opentime, price, askVolume, bidVolume);
                                        // The bar's own delta is tracked for the min/max extremes
                                        // and then turned into cumdelta by adding the
                                        // predecessor's cumdelta; a bar stored in slot 0 never
                                        // gets that addition.
                                        long delta = MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].total_ask - MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].total_bid;
                                        if (delta < MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].delta_min)
                                        {
                                            MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].delta_min = delta;
                                        }
                                        if (delta > MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].delta_max)
                                        {
                                            MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].delta_max = delta;
                                        }
                                        MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].cumdelta = delta;
                                        if (this.ClusterINDEX(MainWindow.IDX) > 0)
                                        {
                                            int previousIndex = MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].previous_cluster;
                                            if (previousIndex >= 0)
                                            {
                                                MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].cumdelta += MainWindow.Clusters[previousIndex].cumdelta;
                                            }
                                        }
                                        if (price > MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].high)
                                        {
                                            MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].high = price;
                                        }
                                        if (price < MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].low)
                                        {
                                            MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].low = price;
                                        }
                                        MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].need_regenerate_img = 1;
                                        // dynamic_close is copied before the inversion below; once
                                        // it is nonzero, GetData no longer overwrites
                                        // CURRENT_PRICE from the bar's close.
                                        MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].close = this.NormalizeDouble(this.StringToDouble(closeValue), this.DigitsAfterComa);
                                        MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].dynamic_close = MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].close;
                                        this.CURRENT_PRICE = this.NormalizeDouble(this.StringToDouble(closeValue), this.DigitsAfterComa);
                                        if (this.ForceRoundIncomingPrice > 0)
                                        {
                                            MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].close = this.NormalizeDouble(1.0 / this.StringToDouble(closeValue), this.ForceRoundIncomingPrice);
                                            this.CURRENT_PRICE = this.NormalizeDouble(1.0 / this.StringToDouble(closeValue), this.ForceRoundIncomingPrice);
                                        }
                                    }
                                }
                                // Any applied in-day line marks the newest bar for redrawing, even
                                // when none of its levels passed the checks above.
                                MainWindow.Clusters[this.ClusterINDEX(MainWindow.IDX)].need_regenerate_img = 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps a chronological position to a Clusters slot: -1 is passed through as "no bar", and
        /// positions above IDX are clamped, e.g. with IDX 9 a call with 12 returns clustersIdx[9].
        /// </summary>
        public int ClusterINDEX(int idx)
        {
            if (idx == -1)
            {
                return -1;
            }
            if (idx > MainWindow.IDX)
            {
                idx = MainWindow.IDX;
            }
            return MainWindow.clustersIdx[idx];
        }
    }
}
