// Stands in for the network time service that TimeServer GETs (TimeServer.configPath). A small HTTP
// server on 127.0.0.1 that answers any GET with this machine's current time as Unix milliseconds
// (UTC), in the form TimeServer parses: the number after the last colon, e.g. {"t":"1400000000000"}.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class TimeService
{
    static TcpListener s_listener;
    static string s_url;

    /// <summary>Starts the server on a free loopback port (once) and returns its URL.</summary>
    public static string Start()
    {
        if (s_listener != null)
            return s_url;
        s_listener = new TcpListener(IPAddress.Loopback, 0);
        s_listener.Start();
        s_url = "http://127.0.0.1:" + ((IPEndPoint)s_listener.LocalEndpoint).Port + "/";
        TcpListener listener = s_listener;
        Thread thread = new Thread(() => Serve(listener));
        thread.IsBackground = true;
        thread.Start();
        UnityEngine.Debug.Log("[TimeService] " + s_url);
        return s_url;
    }

    public static void Stop()
    {
        if (s_listener == null)
            return;
        s_listener.Stop();
        s_listener = null;
        s_url = null;
    }

    static void Serve(TcpListener listener)
    {
        while (true)
        {
            TcpClient client;
            try
            {
                client = listener.AcceptTcpClient();
            }
            catch (Exception)
            {
                return; // stopped
            }
            ThreadPool.QueueUserWorkItem(_ => Answer(client));
        }
    }

    static void Answer(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                // Read the request head up to its blank line; its content does not matter.
                byte[] buffer = new byte[4096];
                StringBuilder head = new StringBuilder();
                while (!head.ToString().Contains("\r\n\r\n"))
                {
                    int n = stream.Read(buffer, 0, buffer.Length);
                    if (n <= 0)
                        return;
                    head.Append(Encoding.ASCII.GetString(buffer, 0, n));
                }
                string body = "{\"t\":\"" + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "\"}";
                string response = "HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + Encoding.ASCII.GetByteCount(body)
                    + "\r\nConnection: close\r\n\r\n" + body;
                byte[] bytes = Encoding.ASCII.GetBytes(response);
                stream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                // the client went away
            }
        }
    }
}
