// Stand-in for the vendor's footprint data server (history over HTTP, the stream-server lookup and the
// live stream over TCP), which cannot be had. It listens on this machine only and answers the three
// requests of TorraVia in the formats that SetData/GetUpdatesAsync/GetData/ProcessFootprintLine,
// Find_Footprint_Online_Server and Footprint_Subscribe/GetFootprintOnlineStream read.
// Its data are computed, not canned: each instrument's price is a seeded random walk, minute by minute
// (a bridge between seeded daily anchors), and each minute's trades come from a generator seeded by
// instrument and minute, so the same minute always gives the same trades. Bars are aggregated from
// those trades for the asked time frame and period.
//
// Usage: FootprintServer [httpPort=8080] [lookupPort=25550] [streamPort=25951]
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

static class FootprintServer
{
    record Market(decimal Tick, double Base);
    record Trade(int Second, decimal Price, bool Ask, int Size);

    // The instruments of the program's instrument and crypto lists, with their tick size and a base price
    static readonly Dictionary<string, Market> Markets = new()
    {
        ["6A"] = new(0.00005m, 0.66), ["6B"] = new(0.0001m, 1.27), ["6C"] = new(0.00005m, 0.73), ["6E"] = new(0.00005m, 1.08),
        ["6J"] = new(0.0000005m, 0.0067), ["6M"] = new(0.00001m, 0.058), ["6N"] = new(0.00005m, 0.60), ["6S"] = new(0.00005m, 1.12),
        ["ES"] = new(0.25m, 5000), ["MES"] = new(0.25m, 5000), ["NQ"] = new(0.25m, 18000), ["MNQ"] = new(0.25m, 18000),
        ["YM"] = new(1m, 39000), ["FDAX"] = new(1m, 18000), ["FESX"] = new(1m, 4900), ["DXY"] = new(0.005m, 104),
        ["RTY"] = new(0.1m, 2000), ["ZB"] = new(0.03125m, 118), ["GC"] = new(0.1m, 2300), ["MGC"] = new(0.1m, 2300),
        ["SI"] = new(0.005m, 28), ["CL"] = new(0.01m, 78), ["BRN"] = new(0.01m, 82), ["NG"] = new(0.001m, 2.5),
        ["HG"] = new(0.0005m, 4.3), ["ZW"] = new(0.25m, 600), ["WIN"] = new(5m, 128000), ["WDO"] = new(0.5m, 5000),
        ["BTCUSDT"] = new(0.1m, 60000), ["ETHUSDT"] = new(0.01m, 3000), ["ADAUSDT"] = new(0.0001m, 0.45), ["APEUSDT"] = new(0.001m, 1.2),
        ["AVAXUSDT"] = new(0.01m, 35), ["BNBUSDT"] = new(0.01m, 580), ["DOTUSDT"] = new(0.001m, 7), ["FTMUSDT"] = new(0.0001m, 0.7),
        ["GMTUSDT"] = new(0.0001m, 0.2), ["LINKUSDT"] = new(0.001m, 15), ["LITUSDT"] = new(0.001m, 0.9), ["LTCUSDT"] = new(0.01m, 80),
        ["NEARUSDT"] = new(0.001m, 6), ["PEOPLEUSDT"] = new(0.00001m, 0.03), ["SOLUSDT"] = new(0.01m, 150), ["TONUSDT"] = new(0.001m, 6),
        ["TRXUSDT"] = new(0.00001m, 0.12), ["WAVESUSDT"] = new(0.001m, 2), ["XRPUSDT"] = new(0.0001m, 0.5),
    };

    const string TimeFormat = "yyyy.MM.dd HH:mm";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly ConcurrentDictionary<(string, long), double[]> DayPaths = new();

    static void Main(string[] args)
    {
        int httpPort = args.Length > 0 ? int.Parse(args[0]) : 8080;
        int lookupPort = args.Length > 1 ? int.Parse(args[1]) : 25550;
        int streamPort = args.Length > 2 ? int.Parse(args[2]) : 25951;

        var http = new HttpListener();
        http.Prefixes.Add($"http://localhost:{httpPort}/");
        http.Start();
        try { http.Prefixes.Add($"http://127.0.0.1:{httpPort}/"); }
        catch (HttpListenerException) { } // Windows lets a user without rights listen on localhost only
        Task.Run(() => ServeHttp(http));
        foreach (var address in new[] { IPAddress.Loopback, IPAddress.IPv6Loopback })
        {
            var lookup = new TcpListener(address, lookupPort);
            lookup.Start();
            Task.Run(() => Accept(lookup, client => Lookup(client, streamPort)));
            var stream = new TcpListener(address, streamPort);
            stream.Start();
            Task.Run(() => Accept(stream, Stream));
        }
        Console.WriteLine($"Footprint server: history http://localhost:{httpPort}/scripts/global_footprint.php, lookup 127.0.0.1:{lookupPort}, stream 127.0.0.1:{streamPort}");
        Thread.Sleep(Timeout.Infinite);
    }

    // ---- HTTP history: GET /scripts/global_footprint.php?symbol=&timeframe=&instrument=&usertime=&lastloaded=&mtgmt=&customstart=&customend=&company=
    static async Task ServeHttp(HttpListener http)
    {
        while (true)
        {
            var context = await http.GetContextAsync();
            _ = Task.Run(() =>
            {
                string body = null;
                try
                {
                    if (context.Request.Url.AbsolutePath == "/scripts/global_footprint.php")
                        body = History(context.Request.QueryString);
                }
                catch (Exception e) { Console.WriteLine("history: " + e.Message); }
                context.Response.StatusCode = body == null ? 404 : 200;
                byte[] bytes = Encoding.ASCII.GetBytes(body ?? "");
                context.Response.ContentType = "text/plain";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            });
        }
    }

    // Header "FOOTPRINT <instrument> <tick> TMS <hours> <bars>" (GetData reads tokens 1..4), one line a bar,
    // then "*#" with the current minute's cumulative ask/bid. Bar and request times are the user's times.
    static string History(System.Collections.Specialized.NameValueCollection query)
    {
        string instrument = query["instrument"] ?? "";
        if (!Markets.TryGetValue(instrument, out Market market)) return null;
        int timeframe = int.Parse(query["timeframe"], Inv);
        if (timeframe < 1) return null;
        DateTime now = DateTime.UtcNow;
        int offset = UserOffset(query["mtgmt"], query["usertime"], now);
        DateTime start = DateTime.ParseExact(query["customstart"], TimeFormat, Inv).AddHours(-offset);
        DateTime end = DateTime.ParseExact(query["customend"], TimeFormat, Inv).AddHours(-offset);
        if (end > now) end = now;

        var lines = new List<string>();
        DateTime bucket = BarStart(start.AddHours(offset), timeframe).AddHours(-offset);
        for (int index = 0; bucket < end; index++)
        {
            DateTime next = bucket.AddMinutes(BarLength(bucket.AddHours(offset), timeframe));
            var trades = new List<Trade>();
            for (DateTime minute = bucket < start ? Floor(start) : bucket; minute < next && minute <= now; minute = minute.AddMinutes(1))
                trades.AddRange(MinuteTrades(instrument, market, minute, now));
            if (trades.Count > 0)
            {
                int delta = 0, minDelta = 0, maxDelta = 0;
                foreach (Trade t in trades)
                {
                    delta += t.Ask ? t.Size : -t.Size;
                    minDelta = Math.Min(minDelta, delta);
                    maxDelta = Math.Max(maxDelta, delta);
                }
                lines.Add("B#" + bucket.AddHours(offset).ToString("yyyy.MM.dd HH:mm:ss", Inv) + ";" + P(trades[0].Price) + ";" + P(trades.Max(t => t.Price)) + ";" +
                    P(trades.Min(t => t.Price)) + ";" + P(trades[^1].Price) + ";" + index + ";" + minDelta + ";" + maxDelta + "#" + Cells(trades, ":") + ";");
            }
            bucket = next;
        }
        DateTime current = Floor(now);
        var last = MinuteTrades(instrument, market, current, now);
        if (last.Count > 0 && current >= start && current < end.AddMinutes(1))
            lines.Add("*#" + current.AddHours(offset).ToString("yyyy.MM.dd HH:mm:ss", Inv) + ";" + P(last[0].Price) + ";" + P(last.Max(t => t.Price)) + ";" +
                P(last.Min(t => t.Price)) + ";" + P(last[^1].Price) + "#" + Cells(last, ":") + ";");
        lines.Insert(0, $"FOOTPRINT {instrument} {P(market.Tick)} TMS {offset} {lines.Count(l => l.StartsWith("B#"))}");
        return string.Join("\n", lines);
    }

    // mtgmt: "AUTO" follows the user's clock (usertime against UTC), else the GMT offset in hours
    static int UserOffset(string mtgmt, string usertime, DateTime now)
    {
        if (int.TryParse(mtgmt, NumberStyles.Integer, Inv, out int gmt)) return gmt;
        if (DateTime.TryParseExact(usertime, TimeFormat, Inv, DateTimeStyles.None, out DateTime user))
            return (int)Math.Round((user - now).TotalHours);
        return 0;
    }

    static DateTime Floor(DateTime t) => new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, 0);

    // Bars start within the day for intraday frames, at midnight for D1, on Sunday for W1
    static DateTime BarStart(DateTime t, int timeframe)
    {
        if (timeframe >= 10080) return t.Date.AddDays(-(int)t.DayOfWeek);
        if (timeframe >= 1440) return t.Date;
        int minutes = (int)(t - t.Date).TotalMinutes;
        return t.Date.AddMinutes(minutes / timeframe * timeframe);
    }

    static int BarLength(DateTime t, int timeframe)
    {
        if (timeframe >= 10080) return 10080;
        if (timeframe >= 1440) return 1440;
        int minutes = (int)(t - t.Date).TotalMinutes;
        return Math.Min(timeframe, 1440 - minutes / timeframe * timeframe);
    }

    static string P(decimal price) => price.ToString(Inv);

    // Cumulative ask and bid per price, highest price first
    static string Cells(List<Trade> trades, string separator)
    {
        return string.Join(separator == ":" ? ";" : "|", trades.GroupBy(t => t.Price).OrderByDescending(g => g.Key)
            .Select(g => P(g.Key) + separator + g.Where(t => t.Ask).Sum(t => t.Size) + separator + g.Where(t => !t.Ask).Sum(t => t.Size)));
    }

    // ---- the walk: minute opens along a bridge between seeded daily anchors, trades seeded by instrument and minute
    static List<Trade> MinuteTrades(string instrument, Market market, DateTime minute, DateTime now)
    {
        long m = (long)(minute - DateTime.UnixEpoch).TotalMinutes;
        double[] path = DayPaths.GetOrAdd((instrument, m / 1440), key => DayPath(instrument, market, key.Item2));
        double open = path[m % 1440], close = path[m % 1440 + 1];
        var random = new Random(Seed(instrument, m, 3));
        int count = 5 + random.Next(36);
        int[] seconds = Enumerable.Range(0, count).Select(i => random.Next(60)).OrderBy(s => s).ToArray();
        var trades = new List<Trade>();
        double previous = open, sigma = market.Base * 0.0002;
        for (int i = 0; i < count; i++)
        {
            double price = open + (close - open) * (i + 1) / count + Gaussian(random) * sigma;
            bool ask = random.NextDouble() < (price >= previous ? 0.65 : 0.35);
            previous = price;
            if (minute == Floor(now) && seconds[i] > now.Second) break;
            trades.Add(new Trade(seconds[i], Round(price, market.Tick), ask, 1 + random.Next(10)));
        }
        return trades;
    }

    static double[] DayPath(string instrument, Market market, long day)
    {
        double anchor = Anchor(instrument, market, day), nextAnchor = Anchor(instrument, market, day + 1);
        double sigma = market.Base * 0.0004;
        var walk = new double[1441];
        for (int k = 0; k < 1440; k++)
            walk[k + 1] = walk[k] + Gaussian(new Random(Seed(instrument, day * 1440 + k, 2))) * sigma;
        var path = new double[1441];
        for (int k = 0; k <= 1440; k++)
            path[k] = anchor + walk[k] - walk[1440] * k / 1440 + (nextAnchor - anchor) * k / 1440;
        return path;
    }

    static double Anchor(string instrument, Market market, long day)
    {
        return market.Base * (1 + 0.03 * (new Random(Seed(instrument, day, 1)).NextDouble() * 2 - 1));
    }

    static decimal Round(double price, decimal tick)
    {
        decimal ticks = Math.Round((decimal)Math.Max(price, (double)tick) / tick);
        return ticks * tick;
    }

    static double Gaussian(Random random)
    {
        return Math.Sqrt(-2 * Math.Log(1 - random.NextDouble())) * Math.Cos(2 * Math.PI * random.NextDouble());
    }

    // A stable seed (string.GetHashCode differs between runs)
    static int Seed(string instrument, long key, int salt)
    {
        ulong h = 1469598103934665603UL;
        foreach (char c in instrument + "/" + key + "/" + salt) h = (h ^ c) * 1099511628211UL;
        return (int)(h ^ (h >> 32));
    }

    // ---- TCP: lookup ("ORDERFLOW_WIN##:##" -> "IPv4:port") and stream ("TICKER:<instrument>:1:<client>")
    static async Task Accept(TcpListener listener, Func<TcpClient, Task> serve)
    {
        while (true)
        {
            TcpClient client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(async () =>
            {
                try { await serve(client); }
                catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
                finally { client.Dispose(); }
            });
        }
    }

    static async Task Lookup(TcpClient client, int streamPort)
    {
        var reader = new StreamReader(client.GetStream(), Encoding.ASCII);
        string line = await reader.ReadLineAsync();
        if (line != null && line.StartsWith("ORDERFLOW_WIN"))
        {
            byte[] answer = Encoding.ASCII.GetBytes("127.0.0.1:" + streamPort);
            await client.GetStream().WriteAsync(answer);
        }
    }

    // Sends the current minute's cumulative ask/bid per price of the subscribed instrument each time trades come:
    // "<client>:<INSTR>:<yyyyMMddHHmmss>;<open>;<close>|<price>;<ask>;<bid>|..." (times in UTC: the client adds TMS)
    static async Task Stream(TcpClient client)
    {
        NetworkStream network = client.GetStream();
        var reader = new StreamReader(network, Encoding.ASCII);
        string instrument = null, user = null;
        Task<string> reading = reader.ReadLineAsync();
        DateTime sentMinute = DateTime.MinValue;
        int sentCount = 0;
        while (true)
        {
            if (await Task.WhenAny(reading, Task.Delay(250)) == reading)
            {
                string line = await reading;
                if (line == null) return;
                string[] parts = line.Trim().Split(':');
                if (parts.Length == 4 && parts[0] == "TICKER" && Markets.ContainsKey(parts[1]))
                {
                    instrument = parts[1];
                    user = parts[3];
                    sentCount = 0;
                }
                reading = reader.ReadLineAsync();
            }
            if (instrument == null) continue;
            DateTime now = DateTime.UtcNow, minute = Floor(now);
            var trades = MinuteTrades(instrument, Markets[instrument], minute, now);
            if (trades.Count == 0 || (minute == sentMinute && trades.Count == sentCount)) continue;
            sentMinute = minute;
            sentCount = trades.Count;
            string packet = user + ":" + instrument + ":" + minute.ToString("yyyyMMddHHmmss", Inv) + ";" + P(trades[0].Price) + ";" + P(trades[^1].Price) +
                "|" + Cells(trades, ";") + "\n";
            byte[] bytes = Encoding.ASCII.GetBytes(packet);
            await network.WriteAsync(bytes);
        }
    }
}
