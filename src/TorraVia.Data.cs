/*
 * Loads order-flow footprint history over HTTP and merges a live footprint feed from a TCP socket
 * into the chart's CANDLES and CLUSTERS maps. SetData fetches a chosen date window while keeping
 * the WPF dispatcher pumping, and GetUpdatesAsync refetches from last_loaded on a worker thread.
 * Both pass the raw text to GetData, which reads a header line for symbol, tick size and time
 * shift, then hands each later line to ProcessFootprintLine. After loading recent, authorized
 * data, GetData subscribes to the live feed; GetOnline then drains buffered socket text through
 * GetFootprintOnlineData, and ProcessOnlineData folds each packet into the candle maps. The
 * query_in_progress and STOP_* flags, plus locks on Receive_Object, Footprint_SocketData and
 * FootprintLoadOnlineData, coordinate these paths.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using System.Globalization;

namespace SolreRa
{
    /// <summary>
    ///      Order Flow AddOn for EvraLor
    /// </summary>
    public partial class TorraVia : Window
    {
        /// <summary>
        /// Returns -1 only when no instrument is set, and 0 otherwise, whether or not the request
        /// succeeded. A non-negative mindays asks for one day, or seven days for timeframes of 60
        /// and more. A negative mindays asks for everything from startDate up to the day after
        /// Workspace.MinTime.
        /// </summary>
        public int SetData(DateTime startDate, int mindays = 0)
        {
            // An empty instrument would produce a query with blank symbol fields, so nothing is
            // requested.
            if (Instrument == "")
            {
                return -1;
            }
            DateTime start_time = startDate;
            getdata_timer = DateTime.Now;

            // Subtracting the hour, minute and second moves the time back to the start of its day
            // but leaves any milliseconds in place, so 14:35:20.5 becomes 00:00:00.5.
            start_time = start_time.AddHours(-start_time.Hour);
            start_time = start_time.AddMinutes(-start_time.Minute);
            start_time = start_time.AddSeconds(-start_time.Second);


            // stock market should rewind to Friday when it is weekend
            // CRYPTO ROLLING THRU WEEKEND
            if (Instrument != "BTCUSDT" && Instrument != "ETHUSDT" && Instrument != "ADAUSDT" && Instrument != "APEUSDT" && Instrument != "AVAXUSDT" && Instrument != "BNBUSDT" && Instrument != "DOTUSDT" && Instrument != "FTMUSDT" && Instrument != "GMTUSDT" && Instrument != "LINKUSDT" && Instrument != "LITUSDT" && Instrument != "LTCUSDT" && Instrument != "NEARUSDT" && Instrument != "PEOPLEUSDT" && Instrument != "SOLUSDT" && Instrument != "TONUSDT" && Instrument != "TRXUSDT" && Instrument != "WAVESUSDT" && Instrument != "XRPUSDT") 
            {
                // DayOfWeek 0 is Sunday, so Sunday steps back two days and Saturday one day to
                // reach Friday. Other days are unchanged. This applies only to symbols outside the
                // listed USDT pairs.
                start_time = start_time.AddDays((int)(start_time.DayOfWeek == 0 ? -2 : (start_time.DayOfWeek == DayOfWeek.Saturday ? -1 : 0)));
            }

            DateTime end_time = start_time;

            // mindays only selects between the two branches; its size is never used.
            if (mindays >= 0)
            {
                end_time = end_time.AddDays(1);

                // CURRENT_TIMEFRAME is in minutes, the same unit ProcessOnlineData passes to
                // AddMinutes. For 60 and above, the window totals seven days, so a Friday-midnight
                // start ends at the next Friday midnight.
                if (Convert.ToInt32(Workspace.CURRENT_TIMEFRAME) >= 60)
                {
                    end_time = end_time.AddDays(6);
                }
            }
            else
            {
                // The end is the midnight after Workspace.MinTime's date, so a MinTime of 15:10
                // gives 00:00 of the following day.
                end_time = Workspace.MinTime;
                end_time = end_time.AddHours(-(end_time.Hour));
                end_time = end_time.AddMinutes(-(end_time.Minute));
                end_time = end_time.AddSeconds(-(end_time.Second));
                end_time = end_time.AddDays(1);
            }

            try
            {
                DateTime user_time = DateTime.Now;
                DateTime lastloaded = last_loaded;
                DateTime dtCustomStartDate = start_time;
                DateTime dtCustomEndDate = end_time;
                // While this flag is set, GetUpdatesAsync returns at once instead of starting a
                // second query. It is cleared only after the outer try.
                query_in_progress = true;

                string host = FOOTPRINT_HISTORY_HOST;
                string script = "/scripts/global_footprint.php";
                string query = host + script + "?symbol=" + Instrument + "&timeframe=" + Workspace.CURRENT_TIMEFRAME + "&instrument=" + Instrument + "&usertime=" + user_time.ToString("yyyy.MM.dd HH:mm") + "&lastloaded=" + lastloaded.ToString("yyyy.MM.dd HH:mm") + "&mtgmt=" + Workspace.CURRENT_APP_GMT + "&customstart=" + dtCustomStartDate.ToString("yyyy.MM.dd HH:mm") + "&customend=" + dtCustomEndDate.ToString("yyyy.MM.dd HH:mm") + "&company=TorraVia";
                string received = "";
                try
                {
                    // This cancels every outstanding request on the shared client, including a
                    // background GetUpdatesAsync call. That call then fails inside its own catch
                    // and leaves its result empty.
                    Client.CancelPendingRequests();
                    Task<HttpResponseMessage> request = Client.GetAsync(query);
                    // A nested dispatcher frame keeps processing UI messages while this method
                    // waits. The continuation ends the frame when the request finishes, whether it
                    // succeeded, failed or was cancelled.
                    DispatcherFrame requestFrame = new DispatcherFrame();
                    request.ContinueWith(t => requestFrame.Continue = false);
                    Dispatcher.PushFrame(requestFrame);
                    // The task has already completed here, so Result does not block. A faulted or
                    // cancelled task throws and lands in the catch below, with received still
                    // empty.
                    HttpResponseMessage response = request.Result;
                    if (response.IsSuccessStatusCode)
                    {
                        received = response.Content.ReadAsStringAsync().Result;
                        // A body starting with "alert" in any case triggers one re-authorization
                        // and one blocking retry. If the retry fails, received keeps the alert
                        // text, and GetData then marks access as denied. A body shorter than five
                        // characters makes Substring throw, but received already holds that text.
                        if (received.Substring(0, 5).ToLower() == "alert")
                        {
                            RefreshAuthorization();
                            // RETRY
                            response = Client.GetAsync(query).Result;
                            if (response.IsSuccessStatusCode)
                            {
                                received = response.Content.ReadAsStringAsync().Result;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    // Timeout / Internet Connection Lost
                }
                // GetData is not awaited. Its parsing still finishes before it returns, because
                // its only await is the subscribe at its end. The label update and flag resets
                // therefore see the loaded data.
                STOP_DATA_LOADING = false;
                GetData(received);
                TickMultiplier_LabelValue();
                STOP_ASYNC_LOADING = false;
                STOP_STREAM_LOADING = false;
                // The size-change handler is called directly with null sender and arguments, so it
                // must accept nulls.
                Window_SizeChanged(null, null);
            }
            catch { }
            // Cleared after the outer catch so that a failure anywhere above cannot leave
            // GetUpdatesAsync blocked.
            query_in_progress = false;
            getdata_timer = DateTime.Now;
            return 0;
        }

        /// <summary>
        /// Refetches on a thread-pool thread from the start of last_loaded's day through the next
        /// seven days. It fetches only when last_loaded is under four days old or was never set.
        /// </summary>
        private async Task GetUpdatesAsync()
        {
            // Skips when SetData or another update is querying, or when async loading has been
            // stopped.
            if (query_in_progress || STOP_ASYNC_LOADING)
            {
                return;
            }
            getdata_timer = DateTime.Now;
            await Task.Run(() =>
            {
                try
                {
                    query_in_progress = true;
                    string received = "";
                    DateTime start_time = last_loaded;
                    DateTime end_time = DateTime.Now;
                    DateTime user_time = DateTime.Now;
                    // TimeSpan.Days truncates, so 3 days 23 hours still fetches while exactly 4
                    // days does not. For DateTime.MinValue the difference is hundreds of thousands
                    // of days, which is why it needs its own test.
                    if (((user_time - last_loaded).Days < 4) || (last_loaded == DateTime.MinValue))
                    {
                        // When last_loaded is MinValue, this trimming leaves it unchanged.
                        // MinValue falls on a Monday, so no weekend shift applies and the query
                        // carries that year-one date.
                        start_time = start_time.AddHours(-start_time.Hour);
                        start_time = start_time.AddMinutes(-start_time.Minute);
                        start_time = start_time.AddSeconds(-start_time.Second);


                        // stock market should rewind to Friday when it is weekend
                        // CRYPTO ROLLING THRU WEEKEND
                        if (Instrument != "BTCUSDT" && Instrument != "ETHUSDT" && Instrument != "ADAUSDT" && Instrument != "APEUSDT" && Instrument != "AVAXUSDT" && Instrument != "BNBUSDT" && Instrument != "DOTUSDT" && Instrument != "FTMUSDT" && Instrument != "GMTUSDT" && Instrument != "LINKUSDT" && Instrument != "LITUSDT" && Instrument != "LTCUSDT" && Instrument != "NEARUSDT" && Instrument != "PEOPLEUSDT" && Instrument != "SOLUSDT" && Instrument != "TONUSDT" && Instrument != "TRXUSDT" && Instrument != "WAVESUSDT" && Instrument != "XRPUSDT") 
                        {
                            start_time = start_time.AddDays((int)(start_time.DayOfWeek == 0 ? -2 : (start_time.DayOfWeek == DayOfWeek.Saturday ? -1 : 0)));
                        }

                        end_time = start_time;


                        // Every branch of this conditional yields 7, so the end is always exactly
                        // one week after start_time.
                        end_time = end_time.AddDays((int)(end_time.DayOfWeek == 0 ? 7 : (end_time.DayOfWeek == DayOfWeek.Saturday ? 7 : 7)));

                        // Async Loading of Last 3 Days
                        string host = FOOTPRINT_HISTORY_HOST;
                        string script = "/scripts/global_footprint.php";
                        if (Instrument != "")
                        {
                            string query = host + script + "?symbol=" + Instrument + "&timeframe=" + Workspace.CURRENT_TIMEFRAME + "&instrument=" + Instrument + "&usertime=" + user_time.ToString("yyyy.MM.dd HH:mm") + "&lastloaded=" + last_loaded.ToString("yyyy.MM.dd HH:mm") + "&mtgmt=" + Workspace.CURRENT_APP_GMT + "&customstart=" + start_time.ToString("yyyy.MM.dd HH:mm") + "&customend=" + end_time.ToString("yyyy.MM.dd HH:mm") + "&company=TorraVia";

                            try
                            {
                                // Blocking on Result is allowed here because this runs on a worker
                                // thread, not the dispatcher. SetData's CancelPendingRequests can
                                // abort it, and the catch then leaves received empty.
                                HttpResponseMessage response = Client.GetAsync(query).Result;
                                if (response.IsSuccessStatusCode)
                                {
                                    received = response.Content.ReadAsStringAsync().Result;
                                    if (received.Substring(0, 5).ToLower() == "alert")
                                    {
                                        RefreshAuthorization();
                                        // RETRY
                                        response = Client.GetAsync(query).Result;
                                        if (response.IsSuccessStatusCode)
                                        {
                                            received = response.Content.ReadAsStringAsync().Result;
                                        }
                                    }
                                }
                            }
                            catch { }
                            // Rechecks the stop flag after the network wait, so a stop requested
                            // during the request still prevents the merge.
                            if ((received.Length > 0) && (!STOP_ASYNC_LOADING))
                            {
                                GetData(received);
                            }
                        }
                    }
                    // Also cleared after the Task.Run completes, so an exception that skips this
                    // line does not leave the flag set.
                    query_in_progress = false;
                }
                catch { }
            });
            getdata_timer = DateTime.Now;
            query_in_progress = false;
        }

        /// <summary>
        /// Makes sure the live socket is connected, then sends
        /// "TICKER:&lt;instrument&gt;:1:&lt;client&gt;" followed by a newline. It contains no await
        /// and runs synchronously to the end.
        /// </summary>
        public async Task Footprint_Subscribe(string evralor_client, string EvraLor_Instrument)
        {
            // Either value empty would produce a malformed subscription line, so nothing is sent.
            if ((EvraLor_Instrument == "") || (evralor_client == "")) { return; }
            try
            {
                // A connect attempt is made when the socket is missing or disconnected. If
                // checking or connecting throws, one more attempt is made below.
                if (FOOTPRINT_ONLINE != null)
                {
                    if (!FOOTPRINT_ONLINE.Connected)
                    {
                        Footprint_Online_Server_Connect();
                    }
                }
                else
                {
                    Footprint_Online_Server_Connect();
                }
            }
            catch
            {
                // This second attempt runs only after the first path threw.
                try
                {
                    Footprint_Online_Server_Connect();
                }
                catch
                {
                }
            }

            try
            {
                // The lock serializes sends with the stream parsing in GetFootprintOnlineStream.
                // If no socket exists, Send throws and the catch drops the subscription silently.
                lock (Footprint_SocketData)
                {
                    FOOTPRINT_ONLINE.Send(Encoding.ASCII.GetBytes("TICKER:" + EvraLor_Instrument + ":1:" + evralor_client + "\n"));
                }
            }
            catch { }
        }

        /// <summary>
        /// Connects a TCP socket to Footprint_Online_Server:Footprint_Online_Port, first looking up
        /// the server when the port is 0 or no live connection exists. Every failure is swallowed.
        /// Callers see the result only through FOOTPRINT_ONLINE and its Connected state.
        /// </summary>
        private void Footprint_Online_Server_Connect()
        {
            // A port of 0 means no server has been located yet.
            if (Footprint_Online_Port == 0)
            {
                Find_Footprint_Online_Server();
            }
            try
            {
                if (FOOTPRINT_ONLINE != null)
                {
                    // An already-connected socket is kept, so repeated calls are cheap.
                    if (FOOTPRINT_ONLINE.Connected)
                    {
                        return;
                    }
                    else
                    {
                        Find_Footprint_Online_Server();
                    }
                }
                else
                {
                    Find_Footprint_Online_Server();
                }
            }
            catch { }
            try
            {
                // IPAddress.Parse accepts only a literal address, not a host name. A bad value
                // throws and is swallowed.
                IPAddress ipAddr = IPAddress.Parse(Footprint_Online_Server);
                IPEndPoint localEndPoint = new IPEndPoint(ipAddr, Footprint_Online_Port);
                // The new socket is stored before Connect. If Connect fails, FOOTPRINT_ONLINE
                // holds an unconnected socket, and the next caller sees Connected as false and
                // retries.
                FOOTPRINT_ONLINE = new Socket(ipAddr.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                FOOTPRINT_ONLINE.Connect(localEndPoint);
                // Non-blocking mode lets GetFootprintOnlineStream read without waiting. That
                // method receives only when Available reports data.
                FOOTPRINT_ONLINE.Blocking = false;
                // A partial line from a previous connection would corrupt the first line of the
                // new one, so it is discarded.
                Footprint_PartialLine = "";
            }
            catch (SocketException)
            {
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Holds the text after the last newline of the previous read. It is prepended to the next
        /// read so that a line split across two receives is rebuilt.
        /// </summary>
        private string Footprint_PartialLine = "";

        /// <summary>
        /// Drains available socket bytes and appends each complete line to a per-client buffer in
        /// Footprint_SocketResponces, keyed by the text before the first colon. It has no await, so
        /// it finishes before GetFootprintOnlineData reads the buffers.
        /// </summary>
        private async void GetFootprintOnlineStream()
        {
            if (FOOTPRINT_ONLINE == null)
            {
                return;
            }

            if (!FOOTPRINT_ONLINE.Connected)
            {
                return;
            }

            // Returning when nothing is waiting avoids a non-blocking Receive that would throw for
            // lack of data.
            if (FOOTPRINT_ONLINE.Available == 0)
            {
                return;
            }
            string received_text = "";
            byte[] receive_bytes = new byte[65535];
            lock (FootprintLoadOnlineData)
            {
                try
                {
                    // At most 65000 bytes are read per call; anything more stays queued for the
                    // next call. Bytes are decoded as ASCII.
                    int rec = FOOTPRINT_ONLINE.Receive(receive_bytes, 65000, SocketFlags.None);
                    received_text = Encoding.ASCII.GetString(receive_bytes, 0, rec);
                }
                catch
                {
                }
            }
            if (received_text.Length > 0)
            {
                try
                {
                    lock (Footprint_SocketData)
                    {
                        // The last element after splitting is always the incomplete remainder, and
                        // it becomes the new partial line. For example, "c1:A" followed by a
                        // receive of "B...\nc2:X" yields the line "c1:AB..." while "c2:X" is
                        // saved.
                        var lines = (Footprint_PartialLine + received_text).Split('\n');
                        Footprint_PartialLine = lines[lines.Length - 1];
                        for (int i = 0; i < lines.Count() - 1; i++)
                        {
                            try
                            {
                                string line = lines[i];
                                // Lines under four characters or without a colon cannot carry a
                                // client and symbol, so they are skipped.
                                if (line.Length < 4)
                                {
                                    continue;
                                }
                                var data = line.Split(':');
                                if (data.Count() < 2)
                                {
                                    continue;
                                }
                                string evralor_client = data[0];
                                // This local shadows the class's Instrument only inside the loop.
                                string Instrument = data[1];
                                if (!Footprint_SocketResponces.ContainsKey(evralor_client))
                                {
                                    Footprint_SocketResponces.Add(evralor_client, "");
                                }
                                // Whole lines are kept, with their client prefix, so
                                // ProcessOnlineData can match the header against evralor_client.
                                Footprint_SocketResponces[evralor_client] = Footprint_SocketResponces[evralor_client]
                                + line + "\n";
                                // A first-seen client gets a fetch time now, so the 200-second
                                // pruning can also remove clients that are never fetched.
                                if (!Footprint_LastFetchTime.ContainsKey(evralor_client))
                                {
                                    Footprint_LastFetchTime[evralor_client] = DateTime.Now;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Pulls new socket data, then hands back and clears the buffered lines for one client. Any
        /// client not fetched in the last 200 seconds is dropped from both dictionaries. Returns an
        /// empty string when the client has nothing buffered.
        /// </summary>
        public string GetFootprintOnlineData(string evralor_client)
        {
            string data = "";
            GetFootprintOnlineStream();
            lock (Footprint_SocketData)
            {
                try
                {
                    if (Footprint_SocketResponces.ContainsKey(evralor_client))
                    {
                        // Taking and clearing the buffer under the same lock as the stream parser
                        // ensures each line is returned once.
                        data = Footprint_SocketResponces[evralor_client];
                        Footprint_LastFetchTime[evralor_client] = DateTime.Now;
                        Footprint_SocketResponces[evralor_client] = "";
                    }
                    try
                    {
                        // Failures during pruning are caught separately, so data already taken for
                        // the caller is still returned.
                        foreach (var ticker in Footprint_LastFetchTime.Keys)
                        {
                            DateTime last_fetch_time = Footprint_LastFetchTime[ticker];
                            // For example, a client last fetched 201 seconds ago is removed. Its
                            // later lines start a fresh buffer and a fresh fetch time.
                            if (DateTime.Now > last_fetch_time.AddSeconds(200))
                            {
                                try
                                {
                                    Footprint_LastFetchTime.Remove(ticker);
                                    Footprint_SocketResponces.Remove(ticker);
                                }
                                catch { }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                catch (Exception)
                {
                    data = "";
                }
            }
            return data;
        }

        /// <summary>
        /// Polls the live feed for this window's client and merges anything received.
        /// </summary>
        protected void GetOnline()
        {
            // History_Date is set by GetData when the newest data is four or more days old. Live
            // merging is skipped then, and also while access is denied.
            if (got_access_denied || History_Date)
            {
                return;
            }
            string data = "";
            try
            {
                data = GetFootprintOnlineData(evralor_client);
            }
            catch { }
            if (data != "")
            {
                ProcessOnlineData(data);
            }
        }

        /// <summary>
        /// Each line reads "client:symbol:yyyyMMddHHmmss;open;close", followed by '|'-separated
        /// "price;ask;bid" entries. Each line's volumes are added to the candle whose timeframe
        /// bucket contains the packet time, creating later candles as needed. Lines for other
        /// clients or symbols, or with malformed headers, are skipped. A bad volume or an empty
        /// CANDLES abandons the rest of the batch through the outer catch.
        /// </summary>
        protected void ProcessOnlineData(string online)
        {
            if (online == "")
            {
                return;
            }
            decimal packet_open = 0;
            decimal packet_close = 0;
            decimal tick_price;
            int packet_ask_volume = 0, packet_bid_volume = 0, askvolume, bidvolume, ask, bid;
            DateTime lowest_change_time = DateTime.MinValue;
            DateTime packet_OpenTime;
            // Shares a lock with GetData so that history loads and live merges never change
            // CANDLES and CLUSTERS at the same time.
            lock (Receive_Object)
            {
                try
                {
                    // Parse data
                    var lines = online.Split('\n');
                    int lines_count = lines.Count();
                    for (int l = 0; l < lines_count; l++)
                    {
                        int timeframe_shift;
                        var candle_data = lines[l].Split('|');
                        int packet_size = candle_data.Count();
                        if (packet_size == 0)
                        {
                            continue;
                        }
                        try
                        {
                            // The header must split into exactly client, symbol and prices. The
                            // prices part holds no colon because its fields use ';'.
                            var header = candle_data[0].Split(':');
                            if (header.Count() != 3)
                            {
                                continue;
                            }
                            if (header[0] != evralor_client)
                            {
                                continue;
                            }
                            if (header[1] != Instrument)
                            {
                                // The feed symbols BTC and ETH are accepted as aliases for BTCUSDT
                                // and ETHUSDT. Any other mismatch is skipped.
                                if ((header[1] == "BTC") && (Instrument == "BTCUSDT"))
                                {
                                }
                                else if ((header[1] == "ETH") && (Instrument == "ETHUSDT"))
                                {
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            var prices_array = header[2].Split(';');
                            if (prices_array.Count() != 3)
                            {
                                continue;
                            }
                            var price_time = prices_array[0];
                            var price_open = prices_array[1];
                            var price_close = prices_array[2];

                            packet_close = ConvertToDecimal(price_close); // LAST INCOMING PRICE
                            packet_open = ConvertToDecimal(price_open);
                            // TMP FIX WRONG REVERSED PRICE FEED
                            // Fix Reversed by Algo Instead of Broker
                            if ((ForceRoundIncomingPrice != 0) && (ConvertToDecimal(price_open) != 0) && (ConvertToDecimal(price_close) != 0))
                            {
                                packet_open = Math.Round(1 / ConvertToDecimal(price_open), ForceRoundIncomingPrice);
                                packet_close = Math.Round(1 / ConvertToDecimal(price_close), ForceRoundIncomingPrice);

                            }
                            // The feed time is shifted by TMS hours, taken from GetData's header.
                            // A parse failure skips only this line.
                            packet_OpenTime = DateTime.ParseExact(price_time, "yyyyMMddHHmmss", CultureInfo.InvariantCulture).AddHours(TMS);
                        }
                        catch { continue; }
                        // Everything from here on is outside the per-line try, so an exception
                        // ends the whole batch.
                        timeframe_shift = Convert.ToInt32(Workspace.CURRENT_TIMEFRAME);

                        // IS IN SUITABLE CANDLE ?
                        var selCLUSTERS = CANDLES.Where(o => (o.Key <= packet_OpenTime && packet_OpenTime < o.Key.AddMinutes(timeframe_shift)));

                        // Refresh Chart too
                        CANDLES.Last().Value.need_redraw = true;

                        DateTime selected_key;
                        // An existing candle matches when its key is at or before the packet time
                        // and the packet time is before key plus one timeframe. When several
                        // match, the last is used. If CANDLES is empty, the preceding Last() call
                        // throws and the batch is abandoned.
                        if (selCLUSTERS.Count() > 0)
                        {
                            selected_key = selCLUSTERS.Last().Key;
                        }
                        else
                        {
                            // CREATE NEW FORMATION IF ITS OUT OF RANGE OR WEEK END !
                            DateTime last_candle_time = CANDLES.Last().Key;
                            int last_candle_i = 0;
                            // Steps forward from the last candle in whole timeframes until a
                            // bucket contains the packet. With a 5-minute timeframe, a last key of
                            // 10:00 and a packet at 10:17:30, the steps are 10:05, 10:10 and
                            // 10:15, which matches at step 3.
                            do
                            {
                                last_candle_i++;
                                // Come Next Candle and Check
                                selected_key = last_candle_time.AddMinutes(timeframe_shift * last_candle_i);
                                // 10080 steps stops the search. A packet older than the last
                                // candle never matches, so it reaches this limit, and the rest of
                                // the batch is dropped by the return.
                                if (last_candle_i >= 10080)
                                {
                                    return; // no more than +1 week limit by weekend logic
                                }
                            } while (!((selected_key <= packet_OpenTime) && (packet_OpenTime < selected_key.AddMinutes(timeframe_shift))));

                            // A new bucket starts with an empty price map and a zeroed candle.
                            // Zero in open, low and high means unset below. The last-cluster
                            // baselines restart at this packet's time.
                            if (!CLUSTERS.ContainsKey(selected_key))
                            {
                                CLUSTERS[selected_key] = new Dictionary<decimal, Cluster>();
                                CANDLES[selected_key] = new Candle
                                {
                                    open = 0,
                                    close = 0,
                                    low = 0,
                                    high = 0,
                                    total_volume = 0,
                                    total_delta = 0,
                                    total_cumdelta = 0,
                                    max_delta = 0,
                                    min_delta = 0,
                                    max_ask = 0,
                                    max_bid = 0,
                                    max_volume_size = 0,
                                    max_delta_size = 0,
                                    val_price = 0,
                                    vah_price = 0
                                };
                                // CLEAR CLUSTER TICKS BUFFER
                                LastCluster.Clear();
                                LastClusterAskData.Clear();
                                LastClusterBidData.Clear();
                                LastClusterTime = packet_OpenTime;
                            }
                        }

                        // Both selection paths already require the packet time to be below the
                        // bucket end, so this skip guards against packets past that end.
                        if (packet_OpenTime > selected_key.AddMinutes(timeframe_shift))
                        {
                            continue;
                        }

                        // Tracks the earliest bucket touched in this batch.
                        if ((lowest_change_time == DateTime.MinValue) || (selected_key < lowest_change_time))
                        {
                            lowest_change_time = selected_key;
                        }

                        // Per-price baselines are reset whenever a newer packet time arrives.
                        // Volumes are treated as running totals only within one packet time.
                        if (packet_OpenTime > LastClusterTime)
                        {
                            LastClusterTime = packet_OpenTime;
                            LastCluster.Clear();
                            LastClusterAskData.Clear();
                            LastClusterBidData.Clear();
                        }

                        packet_ask_volume = 0;
                        packet_bid_volume = 0;
                        // Fill the Cluster Price Volumes
                        for (int i = 1; i < packet_size; i++)
                        {
                            // Entries without exactly three fields are ignored. A non-numeric
                            // volume throws and ends the batch.
                            var candle_ticks = candle_data[i].Split(';');
                            if (candle_ticks.Count() == 3)
                            {
                                tick_price = ConvertToDecimal(candle_ticks[0]);
                                askvolume = Convert.ToInt32(candle_ticks[1]);
                                bidvolume = Convert.ToInt32(candle_ticks[2]);

                                // TMP FIX WRONG REVERSED PRICE FEED
                                if ((ForceRoundIncomingPrice != 0) && (tick_price != 0))
                                {
                                    // For reversed pairs the price is inverted and the ask and bid
                                    // columns are swapped, so buyers and sellers stay on the
                                    // correct side after inversion.
                                    tick_price = Math.Round(1 / tick_price, ForceRoundIncomingPrice); // ROUND TO * TICKSIZE = 0.01 0.0001 0.0005 etc.. 1/2000 * 0.25 - WRONG!
                                    {
                                        askvolume = Convert.ToInt32(candle_ticks[2]); // REVERSED INCOMING VALUES
                                        bidvolume = Convert.ToInt32(candle_ticks[1]); // REVERSED INCOMING VALUES
                                    }
                                }

                                // Zero is the unset marker for low and high, so a zero price is
                                // never stored.
                                if (tick_price == 0)
                                {
                                    continue;
                                }

                                // Complete Candle OHLC
                                if (CANDLES[selected_key].open == 0)
                                {
                                    CANDLES[selected_key].open = packet_open;
                                }
                                CANDLES[selected_key].close = packet_close;
                                if ((CANDLES[selected_key].low == 0) || (CANDLES[selected_key].low > tick_price))
                                {
                                    CANDLES[selected_key].low = tick_price;
                                }
                                if ((CANDLES[selected_key].high == 0) || (CANDLES[selected_key].high < tick_price))
                                {
                                    CANDLES[selected_key].high = tick_price;
                                }


                                // Create cluster volume if not exists
                                if (!CLUSTERS[selected_key].ContainsKey(tick_price))
                                {
                                    CLUSTERS[selected_key][tick_price] = new Cluster { volume = 0, delta = 0, ask = 0, bid = 0 };
                                    ask = 0;
                                    bid = 0;
                                }
                                else
                                {
                                    ask = CLUSTERS[selected_key][tick_price].ask;
                                    bid = CLUSTERS[selected_key][tick_price].bid;
                                }

                                // Last Price Cluster Time Broadcasting - Updates Only For Changed Values
                                if (!LastCluster.ContainsKey(tick_price))
                                {
                                    LastCluster.Add(tick_price, true);
                                }
                                if (!LastClusterAskData.ContainsKey(tick_price))
                                {
                                    LastClusterAskData.Add(tick_price, 0);
                                }
                                if (!LastClusterBidData.ContainsKey(tick_price))
                                {
                                    LastClusterBidData.Add(tick_price, 0);
                                }

                                // Calculate BUY and SELL volumes for IMBALANCE TABLE
                                packet_ask_volume = (int)LastClusterAskData[tick_price];
                                packet_bid_volume = (int)LastClusterBidData[tick_price];
                                // BROKEN BROADCAST VALUES FIX
                                if (askvolume < packet_ask_volume)
                                {
                                    askvolume += packet_ask_volume;
                                }
                                if (bidvolume < packet_bid_volume)
                                {
                                    bidvolume += packet_bid_volume;
                                }

                                LastClusterAskData[tick_price] = askvolume;
                                LastClusterBidData[tick_price] = bidvolume;
                                // The stored cluster value grows by the increment only. For
                                // example, a stored ask of 20, an incoming 10 and a baseline of 7
                                // give 23.
                                int mask_ask = ask + askvolume - packet_ask_volume;
                                int mask_bid = bid + bidvolume - packet_bid_volume;
                                int mask_total = mask_ask + mask_bid;
                                int mask_delta = mask_ask - mask_bid;

                                // Store & Calculate
                                CLUSTERS[selected_key][tick_price].ask = mask_ask;
                                CLUSTERS[selected_key][tick_price].bid = mask_bid;
                                CLUSTERS[selected_key][tick_price].volume = mask_total;
                                CLUSTERS[selected_key][tick_price].delta = mask_delta;

                                // Candle totals take the same increments, and delta is the ask
                                // increment minus the bid increment.
                                CANDLES[selected_key].total_volume += (askvolume - packet_ask_volume) + (bidvolume - packet_bid_volume);
                                CANDLES[selected_key].total_delta += (askvolume - packet_ask_volume) - (bidvolume - packet_bid_volume);
                                CANDLES[selected_key].need_redraw = true;
                                CANDLES[selected_key].drawn = true;

                                // The market profile receives the same increments, so it stays in
                                // step with the clusters.
                                MarketProfileOnlineData(selected_key, tick_price, (askvolume - packet_ask_volume), (bidvolume - packet_bid_volume));

                                // max_delta and min_delta record the extremes of total_delta as it
                                // moves tick by tick. A new candle starts both at 0.
                                if (CANDLES[selected_key].max_delta < CANDLES[selected_key].total_delta)
                                {
                                    CANDLES[selected_key].max_delta = CANDLES[selected_key].total_delta;
                                }
                                if (CANDLES[selected_key].min_delta > CANDLES[selected_key].total_delta)
                                {
                                    CANDLES[selected_key].min_delta = CANDLES[selected_key].total_delta;
                                }
                            }
                        }
                        // Recalculated once per line, after all of that line's ticks are merged.
                        Recalculate_Max_Values(selected_key);
                    }
                    // CURRENT_PRICE follows the close of the last candle in CANDLES. A zero close
                    // leaves the previous price in place.
                    if (CANDLES.Count > 0)
                    {
                        // LAST SCAN TAKE CLOSE PRICE AS LAST BROADCASTED TICK PRICE = CLOSE PRICE !
                        decimal close_price = CANDLES.Last().Value.close;
                        if (close_price != 0)
                        {
                            CURRENT_PRICE = close_price;
                        }
                    }
                }
                catch
                {
                }
            }
        }


        /// <summary>
        /// Commas are turned into dots and the result is parsed with the invariant culture, so
        /// "1,25" and "1.25" both give 1.25. A value with both separators, such as "1,234.5",
        /// becomes "1.234.5" and throws.
        /// </summary>
        private decimal ConvertToDecimal(string s)
        {
            return Convert.ToDecimal(s.ToString(CultureInfo.InvariantCulture).Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Parses a history response: a header line, then one footprint line per entry passed to
        /// ProcessFootprintLine. It sets tick size, digits, time shift and per-symbol price
        /// inversion from the header. Afterwards it recalculates cumulative delta and market
        /// profile, decides whether the data counts as history, and subscribes to live updates for
        /// recent, authorized data. Returns early on empty input, an alert, a symbol mismatch or a
        /// zero tick size.
        /// </summary>
        private async Task GetData(string Received_Data)
        {
            if (Received_Data == "")
            {
                return;
            }

            DateTime data_start_loading = DateTime.MinValue;
            string received = "";
            // Shares a lock with ProcessOnlineData so that a history merge and a live merge never
            // interleave.
            lock (Receive_Object)
            {
                received = Received_Data;
                IDX();
                try
                {
                    // Returning from inside the lock releases it and also skips the live
                    // subscription. Text shorter than five characters makes Substring throw, and
                    // the catch then skips all parsing.
                    if (received.Substring(0, 5).ToLower() == "alert")
                    {
                        got_access_denied = true;
                        UserNotAuthorized();
                        return;
                    }
                    else if (got_access_denied && CheckAccess())
                    {
                        got_access_denied = false;
                        RefreshAuthorization();
                    }
                    var lines = received.Split('\n');
                    int count = lines.Count();
                    if (count > 0)
                    {
                        try
                        {
                            // Leading spaces are trimmed, then fields are read by position. For a
                            // header "H ABC 0.25 TMS -1", the symbol is ABC, the tick size 0.25
                            // and the hour shift -1. A missing field throws, the catch skips the
                            // rest of the header, and the data lines are still parsed.
                            var footprint_properties = lines[0].TrimStart(' ').Split(' ');
                            FuturesName = footprint_properties[1];
                            // A response for a different symbol, such as one that arrives after
                            // the instrument changed, is discarded before any state is set from
                            // it.
                            if (Instrument != FuturesName)
                            {
                                return;
                            }
                            EvraLor_TickSize = ConvertToDecimal(footprint_properties[2]);
                            if (footprint_properties[3] == "TMS")
                            {
                                TMS = Convert.ToInt32(footprint_properties[4]);
                            }
                            // CRYPTO BTC USDT BROKER FUTURES FIX
                            if (FuturesName == "BTCUSDT")
                            {
                                // The multiplier default is applied only on a first load, when
                                // last_loaded is MinValue, so later reloads keep whatever
                                // multiplier is set.
                                if (last_loaded == DateTime.MinValue)
                                {
                                    Workspace.TickMultiplier = 10;
                                }
                            }

                            // FOREX PAIRS AUTO DIRECTION FIX
                            if (((FuturesName == "6S") && (Workspace.Reverse_6S_to_USDCHF)) ||
                                ((FuturesName == "6C") && (Workspace.Reverse_6C_to_USDCAD)))
                            {
                                EvraLor_TickSize = 0.00001m;
                                ForceRoundIncomingPrice = 5;
                                if (last_loaded == DateTime.MinValue)
                                {
                                    Workspace.TickMultiplier = 10;
                                }
                            }
                            // FOREX PAIRS VALUE AUTO DIRECTION FIX
                            else if (((FuturesName == "6J") && (Workspace.Reverse_6J_to_USDJPY)))
                            {
                                EvraLor_TickSize = 0.001m;
                                ForceRoundIncomingPrice = 3;
                                if (last_loaded == DateTime.MinValue)
                                {
                                    Workspace.TickMultiplier = 10;
                                }
                            }
                            // FOREX PAIRS VALUE AUTO DIRECTION FIX
                            else if (((FuturesName == "6M") && (Workspace.Reverse_6M_to_USDMXN)))
                            {
                                EvraLor_TickSize = 0.001m;
                                ForceRoundIncomingPrice = 3;
                                if (last_loaded == DateTime.MinValue)
                                {
                                    Workspace.TickMultiplier = 5;
                                }
                            }
                            else
                            {
                                // Zero turns off live price inversion. The field keeps its value
                                // until the next header, so it must be reset here for every other
                                // symbol.
                                ForceRoundIncomingPrice = 0;
                            }

                            // The string uses the current culture, so both '.' and ',' are tried
                            // as separators. "0.25" gives 2 digits and "0.00001" gives 5. An
                            // integer tick has no separator and gives 0, while a tick stored as
                            // 0.250 gives 3 because decimal keeps trailing zeros.
                            string fraction_digit = (EvraLor_TickSize).ToString();
                            string[] chkfraction = fraction_digit.Split('.', ',');
                            DigitsAfterComa = chkfraction[0] == fraction_digit ? 0 : chkfraction[1].Length;

                            // For example, a tick size of 0.00001 with a multiplier of 10 gives a
                            // ticksize of 0.0001, rounded to 5 digits.
                            ticksize = Math.Round(EvraLor_TickSize * Workspace.TickMultiplier, DigitsAfterComa);
                        }
                        catch { }
                    }
                    for (var i = 1; i < count; i++)
                    {
                        if (count <= 1)
                        {
                            continue;
                        }

                        // ProcessFootprintLine returns MinValue when a line changed nothing.
                        // Otherwise the earliest change time is kept.
                        DateTime packet_changetime = ProcessFootprintLine(lines[i]);
                        if (packet_changetime != DateTime.MinValue)
                        {
                            if ((packet_changetime < data_start_loading) || (data_start_loading == DateTime.MinValue))
                            {
                                data_start_loading = packet_changetime;
                            }
                        }
                    }
                }
                catch
                {
                }

                // This clears only the parameter's local copy.
                Received_Data = "";

                // A zero tick size means the header never supplied one. The method reports an
                // error and returns before price and profile updates and before the subscription.
                if (EvraLor_TickSize == 0)
                {
                    MessageBox.Show("Error during loading " + Instrument + " ticker !\nPlease contact support !", "Fatal Error");
                    return; // NO DATA RECEIVED FROM BROKER - NOT IN WEEK END
                }

                if (CANDLES.Count > 0)
                {
                    decimal close_price = CANDLES.Last().Value.close;
                    if (close_price != 0)
                    {
                        CURRENT_PRICE = close_price;
                    }
                    try
                    {
                        // Cumulative delta and market profile are rebuilt over all candles after
                        // the merge. A failure here does not undo the merged data.
                        RecalculateCumDelta();
                        RecalculateMarketProfile();
                    }
                    catch
                    {
                    }
                }
            }
            // Data whose last load is four or more days old counts as history, the same cutoff
            // GetUpdatesAsync uses. A never-set last_loaded also counts as history.
            TimeSpan getdata_timer_since_last_load = DateTime.Now - last_loaded;
            if (getdata_timer_since_last_load.Days < 4)
            {
                History_Date = false;
            }
            else
            {
                History_Date = true;
            }
            if ((!History_Date) && (!got_access_denied))
            {
                // Awaited only after the lock is released, since C# does not allow await inside a
                // lock.
                await Footprint_Subscribe(evralor_client, Instrument);
            }
        }

        /// <summary>
        /// Replaces r with the parts of s split on d and returns how many there are. A string
        /// without d, including an empty one, gives a single element.
        /// </summary>
        public int StringSplit(string s, char d, ref string[] r)
        {
            r = s.Split(d);
            return r.Length;
        }
    }
}
