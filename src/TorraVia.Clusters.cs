/*
 * Turns footprint text lines into per-time candles (CANDLES) and per-price clusters (CLUSTERS),
 * then derives the per-candle, per-session and running-delta figures used when drawing.
 * ProcessFootprintLine stores parsed data and calls Recalculate_Max_Values, which calls
 * Recalculate_VAH_VAL; price grouping goes through GroupPriceValue using EvraLor_TickSize and
 * Workspace.TickMultiplier. Recalculate_Session_MaxValues and RecalculateCumDelta walk CANDLES in
 * its enumeration order to aggregate per session and to accumulate delta. When
 * ForceRoundIncomingPrice is non-zero, prices are inverted and rounded, and ask/bid and high/low
 * are swapped to match. Most parse failures are swallowed by empty catch blocks, so malformed
 * input leaves partial state rather than throwing.
 */
#pragma warning disable CA1416
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows;
using SolreRa;
using Xceed.Wpf.Toolkit;

namespace SolreRa
{
    public partial class TorraVia : Window
    {
        /// <summary>
        /// Splits the line on '#'. A first field of "*" marks a live-bar record that only updates
        /// the LastCluster dictionaries. Any other line with at least three fields is a candle: a
        /// ';' header plus ';'-separated price:ask:bid entries, merged into CLUSTERS and CANDLES.
        /// Returns the candle time, or DateTime.MinValue when nothing was stored.
        /// </summary>
        private DateTime ProcessFootprintLine(string line)
        {
            decimal _price;
            int _ask;
            int _bid;
            int _cluster_volume;
            int _delta;
            // Stays MinValue unless the candle header timestamp parses, and the caller reads
            // MinValue as "no candle stored".
            DateTime _ClusterTime = DateTime.MinValue;

            try
            {
                string[] _data_arr = line.Split('#');
                int count_elements = _data_arr.Count();
                if (_data_arr[0] == "*")
                {
                    try
                    {
                        if (_data_arr.Count() == 3)
                        {
                            string[] _v2_arr_mainheader = _data_arr[1].Split(';');
                            // Only the exact pattern "yyyy.MM.dd HH:mm:ss" in invariant culture is
                            // accepted; anything else throws, the empty catch swallows it and
                            // MinValue is returned.
                            DateTime _date = DateTime.ParseExact(_v2_arr_mainheader[0], "yyyy.MM.dd HH:mm:ss", CultureInfo.InvariantCulture);
                            // A newer timestamp starts a new live bar, so all three LastCluster
                            // maps are cleared first and levels from the previous bar do not carry
                            // over.
                            if (_date > LastClusterTime)
                            {
                                LastClusterTime = _date;
                                LastCluster.Clear();
                                LastClusterAskData.Clear();
                                LastClusterBidData.Clear();
                            }
                            // Records older than the current live bar are ignored, and their own
                            // date is returned instead of MinValue.
                            if (_date < LastClusterTime) return _date;

                            string[] _v2_arr = _data_arr[2].Split(';');
                            int _v2_arr_count = _v2_arr.Count();
                            for (int i = 0; i < _v2_arr_count; i++)
                            {
                                // Each entry must split into exactly price, ask and bid; entries
                                // with any other number of parts are skipped silently.
                                string[] _element = _v2_arr[i].Split(':');
                                if (_element.Count() == 3)
                                {
                                    _price = ConvertToDecimal(_element[0]);
                                    _ask = Convert.ToInt32(_element[1]);
                                    _bid = Convert.ToInt32(_element[2]);

                                    // Inversion example: price 1.25 with ForceRoundIncomingPrice 4
                                    // becomes 0.8000, and ask and bid trade places. The non-zero
                                    // check avoids dividing by zero.
                                    if (ForceRoundIncomingPrice != 0 && _price != 0)
                                    {
                                        _price = Math.Round(1 / _price, ForceRoundIncomingPrice);

                                        _ask = Convert.ToInt32(_element[2]);
                                        _bid = Convert.ToInt32(_element[1]);
                                    }

                                    if (_price != 0)
                                    {
                                        if (!LastCluster.ContainsKey(_price)) LastCluster.Add(_price, true);
                                        if (!LastClusterAskData.ContainsKey(_price)) LastClusterAskData.Add(_price, 0);
                                        if (!LastClusterBidData.ContainsKey(_price)) LastClusterBidData.Add(_price, 0);
                                        // Each level keeps the largest ask and bid seen rather
                                        // than a sum, so a repeated snapshot of the same level is
                                        // not counted twice.
                                        if (LastClusterAskData[_price] < _ask) LastClusterAskData[_price] = _ask;
                                        if (LastClusterBidData[_price] < _bid) LastClusterBidData[_price] = _bid;
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                    // A live-bar record that is current or newer always ends here with MinValue,
                    // so it is never taken for a candle.
                    return DateTime.MinValue;
                }

                if (count_elements >= 3)
                {
                    string[] _candle_data = _data_arr[1].Split(';');
                    // Starts with zeroed statistics; total_volume and total_delta are summed from
                    // the entries below, and need_redraw asks the drawing code to render it.
                    Candle _candle = new Candle { open = 0, close = 0, low = 0, high = 0, total_volume = 0, total_delta = 0, total_cumdelta = 0, max_delta = 0, min_delta = 0, max_ask = 0, max_bid = 0, max_volume_size = 0, max_delta_size = 0, val_price = 0, vah_price = 0, need_redraw = true, drawn = false };

                    try
                    {
                        // Header layout: time, open, high, low, close, then min and max delta at
                        // indexes 6 and 7.
                        _ClusterTime = DateTime.ParseExact(_candle_data[0], "yyyy.MM.dd HH:mm:ss", CultureInfo.InvariantCulture);
                        _candle.open = ConvertToDecimal(_candle_data[1]);
                        _candle.high = ConvertToDecimal(_candle_data[2]);
                        _candle.low = ConvertToDecimal(_candle_data[3]);
                        _candle.close = ConvertToDecimal(_candle_data[4]);


                        // An empty seventh field means no delta range was sent, so both bounds
                        // stay zero and index 7 is not read.
                        if (_candle_data[6] == "")
                        {
                            _candle.min_delta = 0;
                            _candle.max_delta = 0;
                        }
                        else
                        {
                            _candle.min_delta = Convert.ToInt32(_candle_data[6]);
                            _candle.max_delta = Convert.ToInt32(_candle_data[7]);
                        }

                        _candle.need_redraw = true;
                        _candle.drawn = true;
                        // last_loaded only moves forward, so it holds the newest candle time
                        // parsed so far.
                        if (last_loaded < _ClusterTime) last_loaded = _ClusterTime;

                        // Under inversion the reciprocal of the high becomes the low, so fields 2
                        // and 3 are swapped. Delta bounds change sign and trade places: min -30
                        // and max 50 become min -50 and max 30.
                        if (ForceRoundIncomingPrice != 0)
                        {
                            // The raw fields are parsed again because the candle fields already
                            // hold the uninverted values. A zero price throws here, and the catch
                            // keeps whatever fields were already set.
                            _candle.open = Math.Round(1 / ConvertToDecimal(_candle_data[1]), ForceRoundIncomingPrice);
                            _candle.high = Math.Round(1 / ConvertToDecimal(_candle_data[3]), ForceRoundIncomingPrice);
                            _candle.low = Math.Round(1 / ConvertToDecimal(_candle_data[2]), ForceRoundIncomingPrice);
                            _candle.close = Math.Round(1 / ConvertToDecimal(_candle_data[4]), ForceRoundIncomingPrice);

                            if (_candle_data[6] != "")
                            {
                                _candle.min_delta = -1 * Convert.ToInt32(_candle_data[7]);
                                _candle.max_delta = -1 * Convert.ToInt32(_candle_data[6]);
                            }
                        }
                    }
                    catch { }

                    // An unparsable header timestamp stores nothing.
                    if (_ClusterTime == DateTime.MinValue) return _ClusterTime;

                    try
                    {
                        // The price map for this time is created only the first time the time is
                        // seen, so later lines for the same candle merge into the existing levels.
                        if (!CLUSTERS.ContainsKey(_ClusterTime)) CLUSTERS[_ClusterTime] = new Dictionary<decimal, Cluster>();
                    }
                    catch { }

                    string[] _data_arr_data = _data_arr[2].Split(';');
                    int _data_arr_data_count = _data_arr_data.Count();
                    for (int i = 0; i < _data_arr_data_count; i++)
                    {
                        string[] _element = _data_arr_data[i].Split(':');
                        if (_element.Count() == 3)
                        {
                            // Reset for each entry, so if parsing fails _price stays 0 and the
                            // check after the try skips the entry.
                            _price = 0;
                            _ask = 0;
                            _bid = 0;
                            _cluster_volume = 0;
                            _delta = 0;

                            try
                            {
                                _price = ConvertToDecimal(_element[0]);
                                _ask = Convert.ToInt32(_element[1]);
                                _bid = Convert.ToInt32(_element[2]);

                                if (ForceRoundIncomingPrice != 0 && _price != 0)
                                {
                                    _price = Math.Round(1 / _price, ForceRoundIncomingPrice);
                                    _ask = Convert.ToInt32(_element[2]);
                                    _bid = Convert.ToInt32(_element[1]);
                                }

                                if (_price == 0) continue;

                                // Example: ask 12 and bid 5 give volume 17 and delta 7.
                                _cluster_volume = _ask + _bid;
                                _delta = _ask - _bid;

                                if (CLUSTERS[_ClusterTime].ContainsKey(_price)) // Вдруг такой ключ есть на множестве ключей в границах текущей свечи
                                {
                                    if (CLUSTERS[_ClusterTime][_price].volume > _cluster_volume) // Мы хотим, чтобы в данных была запись с всеми сделками, а не подмножество в несколько сделок
                                    {
                                        // Найденныя запись в множестве имеет больший объем - запись текущей строки - не очень подходящая.
                                        _ask = CLUSTERS[_ClusterTime][_price].ask;
                                        _bid = CLUSTERS[_ClusterTime][_price].bid;
                                        _cluster_volume = CLUSTERS[_ClusterTime][_price].volume;
                                        _delta = CLUSTERS[_ClusterTime][_price].delta;
                                    }
                                }
                                else // Если такой записи еще не было - создаем стандартную
                                {
                                    // A new level starts zeroed; its fields are filled in after
                                    // the try, together with those of existing levels.
                                    CLUSTERS[_ClusterTime][_price] = new Cluster { ask = 0, bid = 0, delta = 0, volume = 0 };
                                }
                            }
                            catch { }

                            // Covers entries whose price failed to parse inside the try.
                            if (_price == 0) continue;

                            // If the stored level had the larger volume, the locals now hold its
                            // own values, so a level is never replaced by a smaller record.
                            CLUSTERS[_ClusterTime][_price].volume = _cluster_volume;
                            CLUSTERS[_ClusterTime][_price].delta = _delta;
                            CLUSTERS[_ClusterTime][_price].bid = _bid;
                            CLUSTERS[_ClusterTime][_price].ask = _ask;

                            // These running totals only matter for deciding the merge below;
                            // Recalculate_Max_Values later replaces the stored totals with values
                            // recomputed from every level.
                            _candle.total_volume += _cluster_volume;
                            _candle.total_delta += _delta;
                        }
                    }

                    // Merging into an existing candle: open takes the latest line, and high and
                    // low only widen. Close, totals and delta bounds are replaced only when the
                    // new line carries at least as much volume.
                    if (CANDLES.ContainsKey(_ClusterTime))
                    {
                        CANDLES[_ClusterTime].need_redraw = true;
                        CANDLES[_ClusterTime].open = _candle.open;
                        CANDLES[_ClusterTime].high = Math.Max(CANDLES[_ClusterTime].high, _candle.high);
                        CANDLES[_ClusterTime].low = Math.Min(CANDLES[_ClusterTime].low, _candle.low);
                        if (CANDLES[_ClusterTime].total_volume <= _candle.total_volume)
                        {
                            CANDLES[_ClusterTime].close = _candle.close;
                            CANDLES[_ClusterTime].total_volume = _candle.total_volume;
                            CANDLES[_ClusterTime].total_delta = _candle.total_delta;
                            CANDLES[_ClusterTime].min_delta = _candle.min_delta;
                            CANDLES[_ClusterTime].max_delta = _candle.max_delta;
                        }
                    }
                    else CANDLES[_ClusterTime] = _candle;

                    Recalculate_Max_Values(_ClusterTime);
                };
            }
            catch { }
            return _ClusterTime;
        }

        /// <summary>
        /// Scans the candle's levels from the highest price down to the lowest in steps of
        /// EvraLor_TickSize. Ask and bid are summed within each group from GroupPriceValue, and
        /// each finished group updates the maxima and the totals, which are stored on the candle.
        /// Example: tick 0.25 and TickMultiplier 2 put 10.00 and 10.25 in group 40, while 9.75
        /// falls in group 38.
        /// </summary>
        private void Recalculate_Max_Values(DateTime cluster)
        {
            // With a zero tick the price loop below would never advance, so the previous
            // statistics are left unchanged.
            if (EvraLor_TickSize == 0) return;

            // The scan starts at the highest stored price and ends at the lowest, whatever the
            // variable names say.
            decimal candle_close_price = CLUSTERS[cluster].Keys.Max();
            decimal candle_low_price = CLUSTERS[cluster].Keys.Min();

            int temp_ask, temp_bid;
            int temp_cluster_cum_ask = 0;
            int temp_cluster_cum_bid = 0;

            int _max_cluster_volume_size = 0;
            int _max_delta_size = 0;
            int _max_ask = 0;
            int _max_bid = 0;

            int _total_volume = 0;
            int _total_delta = 0;

            // Only levels that fall on the tick grid from the top price are found; grid steps with
            // no stored level add zero.
            for (decimal price = candle_close_price; price >= candle_low_price; price -= EvraLor_TickSize)
            {
                temp_ask = 0;
                temp_bid = 0;
                try
                {
                    if (CLUSTERS[cluster].ContainsKey(price))
                    {
                        temp_ask = CLUSTERS[cluster][price].ask;
                        temp_bid = CLUSTERS[cluster][price].bid;
                    }
                }
                catch { }

                temp_cluster_cum_ask += temp_ask;
                temp_cluster_cum_bid += temp_bid;

                // A group closes when the next level down belongs to another group, or when the
                // lowest price is reached, so the last partial group is still counted.
                decimal next_price = Math.Round(price - EvraLor_TickSize, DigitsAfterComa);
                if (GroupPriceValue(next_price) != GroupPriceValue(price) || price == candle_low_price)
                {
                    if (_max_cluster_volume_size < temp_cluster_cum_ask + temp_cluster_cum_bid) _max_cluster_volume_size = temp_cluster_cum_ask + temp_cluster_cum_bid;
                    // Delta size and the ask and bid maxima are compared by absolute value; delta
                    // keeps its sign only in _total_delta.
                    if (_max_delta_size < Math.Abs(temp_cluster_cum_ask - temp_cluster_cum_bid)) _max_delta_size = Math.Abs(temp_cluster_cum_ask - temp_cluster_cum_bid);
                    if (_max_ask < Math.Abs(temp_cluster_cum_ask)) _max_ask = Math.Abs(temp_cluster_cum_ask);
                    if (_max_bid < Math.Abs(temp_cluster_cum_bid)) _max_bid = Math.Abs(temp_cluster_cum_bid);

                    _total_volume += temp_cluster_cum_ask + temp_cluster_cum_bid;
                    _total_delta += temp_cluster_cum_ask - temp_cluster_cum_bid;

                    temp_cluster_cum_ask = 0;
                    temp_cluster_cum_bid = 0;
                }
            }

            CANDLES[cluster].max_ask = _max_ask;
            CANDLES[cluster].max_bid = _max_bid;
            CANDLES[cluster].max_volume_size = _max_cluster_volume_size;
            CANDLES[cluster].max_delta_size = _max_delta_size;

            // Totals rebuilt from all levels replace those summed from the latest line.
            CANDLES[cluster].total_volume = _total_volume;
            CANDLES[cluster].total_delta = _total_delta;

            Recalculate_VAH_VAL(cluster);
        }

        /// <summary>
        /// Finds the value area by trimming (100 - ValueAreaPercent)% of the candle volume from
        /// both ends. Example: total 1000 with ValueAreaPercent 70 gives 300 to trim. _ask and _bid
        /// here count volume trimmed from the top and from the bottom, not ask and bid. On a tie
        /// the top side is trimmed, and the loop stops once enough is trimmed or the two prices
        /// meet.
        /// </summary>
        private void Recalculate_VAH_VAL(DateTime cluster)
        {
            try
            {
                int _volume = (int)Math.Round((100 - ValueAreaPercent) * (double)CANDLES[cluster].total_volume / 100.0);
                int _ask = 0;
                int _bid = 0;
                decimal _price_u = CANDLES[cluster].high;
                decimal _price_d = CANDLES[cluster].low;
                while (_ask + _bid < _volume && _price_u > _price_d)
                {
                    if (_ask <= _bid)
                    {
                        if (CLUSTERS[cluster].ContainsKey(_price_u)) _ask += CLUSTERS[cluster][_price_u].volume;
                        _price_u -= EvraLor_TickSize;
                    }
                    else
                    {
                        if (CLUSTERS[cluster].ContainsKey(_price_d)) _bid += CLUSTERS[cluster][_price_d].volume;
                        _price_d += EvraLor_TickSize;
                    }
                }

                // The prices after trimming become VAH and VAL; any exception, such as a missing
                // candle, leaves the old values.
                CANDLES[cluster].vah_price = _price_u;
                CANDLES[cluster].val_price = _price_d;
            }
            catch { }
        }

        /// <summary>
        /// Returns the next session end at or after t, on the hour, with the end hour set at 24 +
        /// TMS. Example: TMS -2 gives 22, so 15:40 moves to 22:00 the same day and 23:10 moves to
        /// 22:00 the next day. TMS +3 gives 27, so 10:00 moves to 03:00 the next day and 01:20
        /// moves to 03:00 the same day. Seconds are not cleared.
        /// </summary>
        private DateTime SessionIterator(DateTime t)
        {
            int _session_hour_end = 24 + TMS;

            int _add_hours = 0;
            if (_session_hour_end < 24 && t.Hour >= _session_hour_end) _add_hours = _session_hour_end - t.Hour + 24;
            if (_session_hour_end < 24 && t.Hour < _session_hour_end) _add_hours = _session_hour_end - t.Hour;
            if (_session_hour_end >= 24 && t.Hour >= _session_hour_end - 24) _add_hours = _session_hour_end - t.Hour;
            if (_session_hour_end >= 24 && t.Hour < _session_hour_end - 24) _add_hours = _session_hour_end - t.Hour - 24;

            return t.AddHours(_add_hours).AddMinutes(-t.Minute);
        }

        /// <summary>
        /// Builds one CandleMaxValues per session, keyed by the "start end" text of its
        /// DateTime.ToString() bounds. The last candle's session key is removed first, so only the
        /// forming session is recomputed; sessions already in MaxValues are skipped. PrevDatas
        /// links each session key to the key of the session before it. CANDLES must not be empty,
        /// since Last() throws otherwise.
        /// </summary>
        public void Recalculate_Session_MaxValues()
        {
            int _period = Convert.ToInt32(Workspace.CURRENT_TIMEFRAME);

            DateTime session_time_start = CANDLES.Last().Key;
            DateTime session_time_end = SessionIterator(session_time_start);
            DateTime session_time_end_next = session_time_end.AddHours(-24);

            // 10080 minutes is one week: the end moves back to the Sunday of its week, and the
            // session runs seven days from there.
            if (Convert.ToInt32(Workspace.CURRENT_TIMEFRAME) == 10080)//Weekly
            {
                session_time_end_next = session_time_end.AddDays(-1 * (int)session_time_end.DayOfWeek);
                session_time_end = session_time_end_next.AddDays(7);
            }

            string session_key = session_time_end_next.ToString() + " " + session_time_end.ToString();

            string session_key_prev = "";
            // Seeding from PrevDatas keeps the link of the recomputed last session to the session
            // before it.
            if (PrevDatas.ContainsKey(session_key)) session_key_prev = PrevDatas[session_key];

            if (MaxValues.ContainsKey(session_key)) MaxValues.Remove(session_key);

            // Cutoff at one period after the last candle, plus another 1440 minutes for daily and
            // longer frames; candles whose time plus one minute passes it are skipped.
            DateTime _m = session_time_start.AddMinutes(_period);
            if (_period >= 1440) _m = _m.AddMinutes(1440);
            foreach (KeyValuePair<DateTime, Candle> _bar in CANDLES)
            {
                DateTime _candle_time = _bar.Key;
                if (_candle_time.AddMinutes(1) > _m) continue;
                try
                {
                    session_time_end = SessionIterator(_candle_time);
                    session_time_end_next = session_time_end.AddHours(-24);

                    if (_period == 10080)//Weekly
                    {
                        // For weekly frames every candle maps to one session, from the first
                        // candle up to but not including the last.
                        session_time_end_next = CANDLES.First().Key;
                        session_time_end = CANDLES.Last().Key;
                    }

                    session_key = session_time_end_next.ToString() + " " + session_time_end.ToString();
                    if (MaxValues.ContainsKey(session_key)) continue;

                    MaxValues[session_key] = new CandleMaxValues();

                    // Candles in [start, end); if none falls inside, every candle before the end
                    // is used instead.
                    var _list_volume = CANDLES.Where(o => o.Key >= session_time_end_next && o.Key < session_time_end);

                    if (_list_volume.Count() == 0) _list_volume = CANDLES.Where(o => o.Key < session_time_end);

                    MaxValues[session_key].max_volume_size = _list_volume.Max(m => m.Value.max_volume_size);
                    MaxValues[session_key].max_delta_size = _list_volume.Max(m => m.Value.max_delta_size);
                    MaxValues[session_key].max_ask = _list_volume.Max(m => m.Value.max_ask);
                    MaxValues[session_key].max_bid = _list_volume.Max(m => m.Value.max_bid);

                    // The number of top candles is TopValue_koef percent of the session's candle
                    // count, rounded, with at least one. Example: 37 candles at 10 gives 3.7, so
                    // 4.
                    int _topvalue_cnt = (int)Math.Round(_list_volume.Count() * TopValue_koef / 100.0);
                    if (_topvalue_cnt == 0) _topvalue_cnt = 1;

                    // Integer division, so the average of the top values is truncated.
                    MaxValues[session_key].avetopvolume = _list_volume.OrderByDescending(o => o.Value.max_volume_size).Take(_topvalue_cnt).Sum(l => l.Value.max_volume_size) / _topvalue_cnt;
                    MaxValues[session_key].avetopdelta = _list_volume.OrderByDescending(o => Math.Abs(o.Value.max_delta_size)).Take(_topvalue_cnt).Sum(l => Math.Abs(l.Value.total_delta)) / _topvalue_cnt;

                    MaxValues[session_key].total_volume = _list_volume.Max(o => o.Value.total_volume);
                    // total_volume and total_delta hold the largest single-candle values in the
                    // session, with delta taken by absolute value.
                    MaxValues[session_key].total_delta = _list_volume.Max(o => Math.Abs(o.Value.total_delta));

                    MaxValues[session_key].max_delta = _list_volume.Max(o => o.Value.max_delta);
                    MaxValues[session_key].min_delta = _list_volume.Min(o => o.Value.min_delta);

                    // The first session computed in a pass links to itself unless an earlier link
                    // was found in PrevDatas.
                    PrevDatas[session_key] = session_key_prev == "" ? session_key : session_key_prev;
                    session_key_prev = session_key;
                }
                catch { };

            }

        }

        /// <summary>
        /// Writes a running sum of total_delta into each candle, in CANDLES order. Example: deltas
        /// 5, -3 and 8 give 5, 2 and 10. previous_cluster points to the prior candle, or to
        /// MinValue for the first candle and after each reset.
        /// </summary>
        public void RecalculateCumDelta()
        {
            DateTime cluster_prev = DateTime.MinValue;
            DateTime cluster_time_old = DateTime.MinValue;

            int value_cumdelta = 0;
            foreach (KeyValuePair<DateTime, Candle> bar in CANDLES)
            {
                DateTime cluster_time = bar.Key;

                if (cluster_time_old >= DateTime.MinValue)
                {
                    if (Reset_CumDelta_NewDay || Reset_CumDelta_NewWeek)
                    {
                        // A day reset happens when the day of month changes. A week reset happens
                        // on the first Monday candle after a candle on another day.
                        if ((Reset_CumDelta_NewDay && cluster_time.Day != cluster_time_old.Day) || (Reset_CumDelta_NewWeek && cluster_time.DayOfWeek == DayOfWeek.Monday && cluster_time_old.DayOfWeek != DayOfWeek.Monday))
                        {
                            cluster_prev = DateTime.MinValue;
                            value_cumdelta = 0;
                        }
                    }
                }
                CANDLES[cluster_time].previous_cluster = cluster_prev;
                value_cumdelta += bar.Value.total_delta;
                CANDLES[cluster_time].total_cumdelta = value_cumdelta;


                cluster_time_old = cluster_time;
                cluster_prev = cluster_time;
            }

        }

        /// <summary>
        /// Resolves FOOTPRINT_MASTER_HOST, connects over TCP to the first resolved address, sends a
        /// fixed ASCII request ending in a newline, and reads the reply as "host:port".
        /// Footprint_Online_Server and Footprint_Online_Port change only when the port parses as a
        /// positive number; any failure leaves them as they were.
        /// </summary>
        public void Find_Footprint_Online_Server()
        {
            byte[] bytes = new byte[1024];
            string response = "";
            try
            {
                IPAddress ipAddress = Dns.GetHostEntry(FOOTPRINT_MASTER_HOST).AddressList[0];
                IPEndPoint remoteEP = new IPEndPoint(ipAddress, FOOTPRINT_MASTER_PORT);

                Socket sender = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                try
                {
                    sender.Connect(remoteEP);

                    byte[] msg = Encoding.ASCII.GetBytes("ORDERFLOW_WIN##:##" + "\n");
                    int bytesSent = sender.Send(msg);

                    // Only what this single Receive returns is parsed, up to 1024 bytes.
                    int bytesRec = sender.Receive(bytes);
                    response = Encoding.ASCII.GetString(bytes, 0, bytesRec);

                    sender.Shutdown(SocketShutdown.Both);
                    sender.Close();

                    try
                    {
                        string[] online_server_arr = null;
                        int online_server_port = 0;
                        online_server_arr = response.Split(':');
                        // A missing or non-numeric part after the colon throws, and the empty
                        // catch keeps the previous server.
                        online_server_port = (int)Convert.ToInt64(online_server_arr[1]);
                        if (online_server_port > 0)
                        {
                            Footprint_Online_Server = online_server_arr[0];
                            Footprint_Online_Port = online_server_port;
                        }
                    }
                    catch { }
                }
                catch (ArgumentNullException) { }
                catch (SocketException) { }
                catch (Exception) { }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Maps a price to the first tick index of its group of Workspace.TickMultiplier ticks.
        /// Example: tick 0.25 and multiplier 4 turn 10.60 into index 42, and 42 - 42 % 4 gives 40.
        /// A zero tick puts every price in group 0; a zero multiplier throws.
        /// </summary>
        public int GroupPriceValue(decimal p)
        {
            if (EvraLor_TickSize == 0) return 0;
            int round_number = (int)Math.Floor(p / EvraLor_TickSize);
            return round_number - (round_number % Workspace.TickMultiplier);
        }

        /// <summary>
        /// Marks candles by position, from start to last clamped to the range 0..IDX(), for redraw.
        /// Nothing is marked when IDX() is -1 or the bar width is zero.
        /// </summary>
        public void RegenerateClusters(int start, int last, int visible_only = 0)
        {
            if (IDX() == -1 || Workspace.BAR_CLUSTER_WIDTH == 0) return;
            if (last >= IDX()) last = IDX();

            if (start < 0) start = 0;
            for (int i = start; i <= last; i++)
            {
                CANDLES.ElementAt(i).Value.need_redraw = true;
            }
        }

        /// <summary>
        /// Marks only the candle at position q for redraw; an out-of-range q throws.
        /// </summary>
        private void GenerateClusterIMG(int q)
        {
            CANDLES.ElementAt(q).Value.need_redraw = true;
        }

        /// <summary>
        /// Chooses the text of one footprint cell and whether it passes the highlight threshold.
        /// Each threshold is MajorPercent of its Workspace top value: TopValueVolume 500 with
        /// MajorPercent 40 gives 200.
        /// </summary>
        private void Get_CellValue(cell_values cell_value, int _AskCumulate, int _BidCumulate, ref string VALUE, ref bool is_value_enough_big)
        {
            VALUE = "";
            int _volume = _AskCumulate + _BidCumulate;
            int _delta = _AskCumulate - _BidCumulate;

            int _minimal_volume = (int)Math.Round(Workspace.TopValueVolume * Workspace.MajorPercent / 100.0);
            int _minimal_delta = (int)Math.Round(Workspace.TopValueDelta * Workspace.MajorPercent / 100.0);
            int _minimal_ask = (int)Math.Round(Workspace.TopValueAsk * Workspace.MajorPercent / 100.0);
            int _minimal_bid = (int)Math.Round(Workspace.TopValueBid * Workspace.MajorPercent / 100.0);

            is_value_enough_big = false;
            bool is_volume_enough_big = false;
            bool is_delta_enough_big = false;
            bool is_ask_enough_big = false;
            bool is_bid_enough_big = false;

            // Each cell_value matches at most one branch, so VALUE is set once or left empty. For
            // example, a delta_negative cell with delta 0 or more shows nothing and is not
            // flagged.
            if (cell_value == cell_values.volume_right || cell_value == cell_values.volume_left)
            {
                VALUE = IntegerToString(_volume);
                is_volume_enough_big = (_volume >= _minimal_volume);
            }

            if (cell_value == cell_values.delta_left || cell_value == cell_values.delta_right || ((cell_value == cell_values.delta_negative_left || cell_value == cell_values.delta_negative_right) && _delta < 0) || ((cell_value == cell_values.delta_positive_left || cell_value == cell_values.delta_positive_right) && _delta >= 0))
            {
                VALUE = IntegerToString(_delta);
                // Volume and delta pass at a value equal to the threshold, while the ask and bid
                // checks below need a value strictly greater.
                is_delta_enough_big = (Math.Abs(_delta) >= Math.Abs(_minimal_delta));
            }

            // ask_or_bid cells show ask when ask is at least bid and bid otherwise, so a tie shows
            // ask.
            if (cell_value == cell_values.ask_left || cell_value == cell_values.ask_right || ((cell_value == cell_values.ask_or_bid_left || cell_value == cell_values.ask_or_bid_right) && _AskCumulate >= _BidCumulate))
            {
                VALUE = IntegerToString(_AskCumulate);
                is_ask_enough_big = (_AskCumulate > _minimal_ask);
            }
            if (cell_value == cell_values.bid_left || cell_value == cell_values.bid_right || ((cell_value == cell_values.ask_or_bid_left || cell_value == cell_values.ask_or_bid_right) && _AskCumulate < _BidCumulate))
            {
                VALUE = IntegerToString(_BidCumulate);
                is_bid_enough_big = (_BidCumulate > _minimal_bid);
            }

            if (cell_value == cell_values.ask_x_bid)
            {
                VALUE = IntegerToString(_AskCumulate) + '|' + IntegerToString(_BidCumulate);
                is_ask_enough_big = (_AskCumulate > _minimal_ask);
                is_bid_enough_big = (_BidCumulate > _minimal_bid);
            }
            if (cell_value == cell_values.bid_x_ask)
            {
                VALUE = IntegerToString(_BidCumulate) + '|' + IntegerToString(_AskCumulate);
                is_ask_enough_big = (_AskCumulate > _minimal_ask);
                is_bid_enough_big = (_BidCumulate > _minimal_bid);
            }

            // The cell counts as large when any check that ran passed.
            is_value_enough_big = (is_volume_enough_big || is_delta_enough_big || is_ask_enough_big || is_bid_enough_big);
        }
    }
}
