/*
 * Drives StatHttp.SendHttpStat against TcpListener servers on loopback to check the raw GET it
 * writes, the byte count it returns, that it ends on a kept-alive or reset connection, and that it
 * returns -1 when the connection is refused. Other tests check the stat query strings built from
 * saved level data and the system name. The ad tests parse small XML configs built by Config,
 * compare an old config with a new one to find the files to fetch, and load a saved ad with the
 * network unreachable, counting shows and clicks in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>Statistics over loopback only, and the ad config and files.</summary>
public class StatsAndAdsTests
{
    [Fact]
    public async Task StatRequestArrivesWholeAndItsSizeIsReturned()
    {
        TestWorld.Fresh();
        // Port 0 lets the OS pick a free port; the real port is read back from LocalEndpoint.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Task<string> server = Task.Run(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                StringBuilder request = new StringBuilder();
                byte[] buffer = new byte[256];
                // Reads until the blank line that ends the headers; the n <= 0 break stops the
                // loop if the client closes first.
                while (!request.ToString().Contains("\r\n\r\n"))
                {
                    int n = stream.Read(buffer, 0, buffer.Length);
                    if (n <= 0) break;
                    request.Append(Encoding.UTF8.GetString(buffer, 0, n));
                }
                return request.ToString();
            }
        });

        Task<int> send = Task.Run(() => StatHttp.SendHttpStat("127.0.0.1", port, "/x?a=1"));
        // The 10 s delay bounds the wait: if the send hangs, the delay task wins and Assert.Same
        // fails instead of the test blocking.
        Assert.Same(send, await Task.WhenAny(send, Task.Delay(10000)));
        string got = await server;
        listener.Stop();

        Assert.StartsWith("GET /x?a=1 HTTP/1.1\r\n", got);
        Assert.Contains("\r\nHost: stats.example\r\n", got);
        // The return value must equal the UTF-8 byte count of everything the server got, which is
        // the whole request.
        Assert.Equal(Encoding.UTF8.GetByteCount(got), await send);
    }

    [Fact]
    public async Task CountRequestLineHoldsItsSpacedValuesEncoded()
    {
        TestWorld.Fresh();
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Task<string> server = Task.Run(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
                return new System.IO.StreamReader(client.GetStream()).ReadLine();
        });

        StatHttp.SendHttpStat("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, StatHttp.GetStatCountStr());
        // Splitting on spaces gives exactly three parts only if no raw space is left in the path,
        // so any spaces in the values must be percent-encoded.
        string[] line = (await server).Split(' ');
        listener.Stop();

        Assert.Equal(3, line.Length);
        // The & on both sides makes sys a middle parameter whose whole value matches the
        // Uri.EscapeDataString form.
        Assert.Contains("&sys=" + System.Uri.EscapeDataString(SystemInfo.operatingSystem) + "&", line[1]);
    }

    /// <summary>A server that answers and keeps the connection unless asked to close it, then one that resets it.</summary>
    [Fact]
    public async Task StatSendEndsOnAKeptAliveOrAResetConnection()
    {
        TestWorld.Fresh();
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Task server = Task.Run(() =>
        {
            // Pass 0 answers 200 with an empty body and, unless the request asked for Connection:
            // close, keeps the socket open 8 s; pass 1 closes with a zero linger, which resets the
            // connection.
            for (int reset = 0; reset < 2; reset++)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    string request = string.Empty;
                    byte[] buffer = new byte[256];
                    while (!request.Contains("\r\n\r\n"))
                        request += Encoding.UTF8.GetString(buffer, 0, client.GetStream().Read(buffer, 0, buffer.Length));
                    if (reset == 1)
                    {
                        client.Client.Close(0);
                        continue;
                    }
                    client.GetStream().Write(Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\n\r\n"));
                    // The 8 s hold is longer than the 4 s limit below, so the send must end on the
                    // complete Content-Length 0 response rather than wait for the server to close.
                    if (!request.Contains("\r\nConnection: close\r\n")) System.Threading.Thread.Sleep(8000);
                }
            }
        });

        for (int i = 0; i < 2; i++)
        {
            Task<int> send = Task.Run(() => StatHttp.SendHttpStat("127.0.0.1", port, "/x?a=1"));
            Assert.Same(send, await Task.WhenAny(send, Task.Delay(4000)));
            // A reset after the request was sent must still report a positive byte count, not -1.
            Assert.True(await send > 0);
        }
        // Waiting here also lets the first pass's 8 s hold finish before the listener stops.
        await server;
        listener.Stop();
    }

    [Fact]
    public void StatToAClosedPortGivesMinusOne()
    {
        TestWorld.Fresh();
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        // Stopping the listener right after reading its port leaves a port that nothing listens
        // on, so the connect is refused.
        listener.Stop();

        Assert.Equal(-1, StatHttp.SendHttpStat("127.0.0.1", port, "/x?a=1"));
    }

    static string Levels(params bool[] passed)
    {
        // Each level's GetStrValue joined by $, the form the stat code reads from PrefData.
        return string.Join("$", passed.Select(p => new LevelDataExt { Passed = p }.GetStrValue()));
    }

    [Fact]
    public void StatPropertiesCarryThePassedLevels()
    {
        TestWorld.Fresh();
        PrefData.SetString("NewbieLevels", Levels(true, false, true));
        PrefData.SetString("ZhanguoLevels", Levels(false, true, false));

        string url = StatHttp.GetStatPropertyStr();

        // Passed flags true,false,true give "0:2:", the indexes of the passed levels, each
        // followed by a colon; zhanguo's false,true,false gives "1:" and is expected as the last
        // parameter.
        Assert.Contains("&newbie=0:2:&", url);
        Assert.EndsWith("&zhanguo=1:", url);
    }

    static string Config(params string[] ads)
    {
        // Each spec is "name tag url" split on spaces, so the URLs must hold no spaces;
        // Internal="5" is expected to come back as Interval 5.
        return "<FanShuDaZhan Internal=\"5\">" + string.Concat(ads.Select(a =>
        {
            string[] f = a.Split(' ');
            return "<Ad Name=\"" + f[0] + "\" Tag=\"" + f[1] + "\" Url=\"" + f[2] + "\"/>";
        })) + "</FanShuDaZhan>";
    }

    [Fact]
    public void NewConfigPicksMissingNewAndRaisedTagFiles()
    {
        string dir = TestWorld.Fresh();
        Directory.CreateDirectory(AdHelper.AdFolder);
        // Every ad file except gone.png is on disk.
        foreach (string f in new[] { "same.png", "kept.png", "raised.png", "fresh.png" })
            File.WriteAllText(Path.Combine(AdHelper.AdFolder, f), "png");
        string oldPath = Path.Combine(dir, "old.xml"), newPath = Path.Combine(dir, "new.xml");
        // kept.png twice: the higher Tag (3) is the one kept, so the same Tag in the new config changes nothing.
        File.WriteAllText(oldPath, Config("same.png 2 u", "kept.png 3 u", "kept.png 1 u", "raised.png 1 u", "gone.png 1 u"));
        // Against the old config: same.png and kept.png are unchanged, raised.png goes from Tag 1
        // to 2, fresh.png is new, and gone.png is listed but has no file.
        File.WriteAllText(newPath, Config("same.png 2 http://a/same", "kept.png 3 http://a/kept", "raised.png 2 http://a/raised",
            "fresh.png 1 http://a/fresh", "gone.png 1 http://a/gone"));
        AdManager oldAds = new AdManager(), newAds = new AdManager();
        oldAds.LoadData(oldPath);
        newAds.LoadData(newPath);
        List<string> gets = new List<string>();
        newAds.CompareTo(oldAds, ref gets);

        // fresh.png is fetched even though its file exists, because the old config lacks it;
        // gone.png is fetched because its file is missing; the order is not fixed, hence the sort.
        Assert.Equal(new[] { "fresh.png", "gone.png", "raised.png" }, gets.OrderBy(s => s).ToArray());
        Assert.Equal(5, newAds.Interval);
        ArrayList files = new ArrayList(), urls = new ArrayList();
        newAds.GetAllFiles(ref files, ref urls);
        // files and urls are parallel lists joined by index, and hold all five entries of the new
        // config.
        Assert.Equal(new[] { "fresh.png http://a/fresh", "gone.png http://a/gone", "kept.png http://a/kept", "raised.png http://a/raised", "same.png http://a/same" },
            Enumerable.Range(0, files.Count).Select(i => files[i] + " " + urls[i]).OrderBy(s => s).ToArray());
    }

    [Fact]
    public void SavedAdIsShownWithItsUrlAndCounted()
    {
        TestWorld.Fresh();
        // With no network, InitAd can only use the config and image already saved in AdFolder.
        Host.SetReachability(NetworkReachability.NotReachable);
        Directory.CreateDirectory(AdHelper.AdFolder);
        File.WriteAllText(Path.Combine(AdHelper.AdFolder, "config.xml"), Config("ad1.png 1 http://ad.example/1"));
        File.WriteAllText(Path.Combine(AdHelper.AdFolder, "ad1.png"), "png");

        AdHelper.InitAd();
        string file = null, url = null;
        Texture texture = AdHelper.GetRandomAdTexture(ref file, ref url);

        Assert.True(AdHelper.IsReady());
        // The texture is named after its file, and the ref arguments get the same file and its
        // URL.
        Assert.Equal(new[] { "ad1.png", "ad1.png", "http://ad.example/1" }, new[] { texture.name, file, url });

        AdHelper.IncShowNumber(file);
        AdHelper.IncShowNumber(file);
        AdHelper.IncClickNumber(file);
        Assert.Equal(new[] { 2, 1 }, new[] { PlayerPrefs.GetInt("ad1.png:show"), PlayerPrefs.GetInt("ad1.png:click") });
    }
}
