// Stand-in for the stats and ad server stats.example that the game's StatHttp and AdHelper talk to; it logs each request line and serves files from a folder.
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 2 || !int.TryParse(args[0], out int port))
        {
            Console.Error.WriteLine("usage: StatServer PORT FOLDER");
            return 2;
        }
        string root = Path.GetFullPath(args[1]);
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.Error.WriteLine("StatServer on 127.0.0.1:" + port + ", serving " + root);
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            Task.Run(() => Handle(client, root));
        }
    }

    private static void Handle(TcpClient client, string root)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                string head = ReadHead(stream);
                string requestLine = head.Split('\n')[0].TrimEnd('\r');
                if (requestLine.Length == 0)
                    return;
                Console.WriteLine(requestLine);
                Console.Out.Flush();

                byte[] body = FindFile(root, GetTarget(requestLine)) is string file ? File.ReadAllBytes(file) : new byte[0];
                string header = "HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
                stream.Write(Encoding.ASCII.GetBytes(header));
                stream.Write(body);
                stream.Flush();
                client.Client.Shutdown(SocketShutdown.Send);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("error: " + ex.Message);
            }
        }
    }

    // Reads bytes up to and including the blank line that ends the request head.
    private static string ReadHead(NetworkStream stream)
    {
        List<byte> bytes = new List<byte>();
        int b;
        while (bytes.Count < 65536 && (b = stream.ReadByte()) >= 0)
        {
            bytes.Add((byte)b);
            int n = bytes.Count;
            if (n >= 2 && bytes[n - 1] == '\n' && (bytes[n - 2] == '\n' || (n >= 4 && bytes[n - 2] == '\r' && bytes[n - 3] == '\n')))
                break;
        }
        return Encoding.UTF8.GetString(bytes.ToArray());
    }

    // The target is everything between the first space and the last " HTTP/", since the
    // game's stat URLs may contain raw spaces (sys=Android OS, btime=... HH:mm:ss).
    private static string GetTarget(string requestLine)
    {
        int start = requestLine.IndexOf(' ');
        int end = requestLine.LastIndexOf(" HTTP/", StringComparison.Ordinal);
        if (start < 0)
            return "";
        if (end <= start)
            end = requestLine.Length;
        return requestLine.Substring(start + 1, end - start - 1);
    }

    // Returns the full path of the file the target's path names under root, or null.
    private static string FindFile(string root, string target)
    {
        string path = Uri.UnescapeDataString(target.Split('?')[0]).TrimStart('/');
        if (path.Length == 0)
            return null;
        string baseDir = root.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(Path.Combine(root, path));
        if (!full.StartsWith(baseDir, StringComparison.Ordinal) || !File.Exists(full))
            return null;
        return full;
    }
}
