// Plain stand-in for the game's analytics server: answers the stat.logger POSTs on 127.0.0.1 (port from
// the command line, default 5055) and prints each request's "data" header, one line a request.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class Program
{
    public static void Main(string[] args)
    {
        var port = args.Length > 0 ? int.Parse(args[0]) : 5055;
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.Error.WriteLine("Backend listening on http://127.0.0.1:" + port + "/");
        while (true)
        {
            using (var client = listener.AcceptTcpClient())
            using (var stream = client.GetStream())
            {
                try
                {
                    Answer(stream);
                }
                catch (IOException e)
                {
                    Console.Error.WriteLine("Backend: " + e.Message);
                }
            }
        }
    }

    // One request a connection: the request line, the headers, then a body of Content-Length bytes.
    private static void Answer(Stream stream)
    {
        var requestLine = ReadLine(stream).Split(' ');
        string data = null;
        var length = 0;
        for (var line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
        {
            var colon = line.IndexOf(':');
            var name = line.Substring(0, colon).Trim();
            var value = line.Substring(colon + 1).Trim();
            if (name.Equals("data", StringComparison.OrdinalIgnoreCase)) data = value;
            if (name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) length = int.Parse(value);
        }
        for (var i = 0; i < length; i++) stream.ReadByte();

        var ok = requestLine[0] == "POST" && requestLine[1].Split('?')[0].EndsWith("stat.logger");
        if (ok)
        {
            Console.WriteLine(data);
            Console.Out.Flush();
        }
        var body = ok ? "{\"status\":\"ok\"}" : "{\"status\":\"not found\"}";
        var head = (ok ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") + "\r\nContent-Type: application/json\r\nContent-Length: "
            + Encoding.UTF8.GetByteCount(body) + "\r\nConnection: close\r\n\r\n";
        var bytes = Encoding.UTF8.GetBytes(head + body);
        stream.Write(bytes, 0, bytes.Length);
    }

    private static string ReadLine(Stream stream)
    {
        var sb = new StringBuilder();
        for (var b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
        {
            if (b < 0) throw new IOException("connection closed");
            if (b != '\r') sb.Append((char) b);
        }
        return sb.ToString();
    }
}
