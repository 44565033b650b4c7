/*
 * Serves a fixed set of in-memory files over HTTP on a loopback port and records each request. The
 * constructor picks a free port, starts the listener and hands Serve to a background task, which
 * answers one request at a time until Dispose closes the listener. MoreAppsImages builds the file
 * map, and each image in it comes from Png, which frames its chunks through Chunk, BigEndian and
 * Crc. Requests is shared between that task and the test's thread, so Serve adds to it under its
 * lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

/// <summary>
/// A web server on loopback for the program's --server: it answers GET and HEAD of its files (with their
/// Last-Modified date) and 404 for any other path, and keeps the requests it was asked ("GET /path").
/// </summary>
sealed class LoopbackServer : IDisposable
{
    /// <summary>
    /// Sent as Last-Modified on every served file, formatted with "R" (RFC 1123), so each response
    /// carries the same value.
    /// </summary>
    static readonly DateTime MODIFIED = new DateTime(2026, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    readonly HttpListener m_Listener = new HttpListener();
    /// <summary>
    /// Keys are absolute URL paths with their leading slash, matched exactly against
    /// Request.Url.AbsolutePath; the caller's dictionary is kept by reference.
    /// </summary>
    readonly Dictionary<string, byte[]> m_Files;

    public List<string> Requests { get; } = new List<string>();
    public string Url { get; }

    public LoopbackServer(Dictionary<string, byte[]> files)
    {
        m_Files = files;
        // Port 0 makes the OS choose a free port; the listener is stopped at once so HttpListener
        // can bind that port through its prefix, which must end in a slash.
        TcpListener free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        m_Listener.Prefixes.Add(Url);
        m_Listener.Start();
        // Serve runs on the thread pool, so the constructor returns as soon as the listener has
        // started.
        Task.Run(Serve);
    }

    /// <summary>
    /// The More Apps images of the map's location (MoreApps.json): two apps' buttons, the mask and the outline.
    /// </summary>
    public static Dictionary<string, byte[]> MoreAppsImages()
    {
        var files = new Dictionary<string, byte[]>();
        foreach (string key in new[] { "app1/button", "app2/button", "mask/mask", "outline/outline" })
        {
            // For example "/CachedMoreApps/MainMenu/app1/button.png"; each key gets its own new
            // array.
            files["/CachedMoreApps/MainMenu/" + key + ".png"] = Png();
        }
        return files;
    }

    // A 2x2 PNG.
    static byte[] Png()
    {
        var png = new MemoryStream();
        // The PNG signature comes first, then the chunks in the order a decoder expects: IHDR,
        // IDAT, IEND.
        png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
        Chunk(png, "IHDR", new byte[] { 0, 0, 0, 2, 0, 0, 0, 2, 8, 6, 0, 0, 0 });
        var pixels = new MemoryStream();
        // leaveOpen keeps pixels usable, and disposing the ZLibStream flushes the end of the
        // compressed data, so pixels is read only after the using block.
        using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
        {
            z.Write(new byte[18]);
        }
        Chunk(png, "IDAT", pixels.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    /// <summary>
    /// Each chunk is the data's length, then the type and data, then a CRC taken over the type and
    /// data only, never the length.
    /// </summary>
    static void Chunk(Stream png, string type, byte[] data)
    {
        byte[] body = new byte[4 + data.Length];
        System.Text.Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
        data.CopyTo(body, 4);
        png.Write(BigEndian((uint)data.Length));
        png.Write(body);
        png.Write(BigEndian(Crc(body)));
    }

    static byte[] BigEndian(uint value)
    {
        // Most significant byte first, so 13 becomes 0, 0, 0, 13.
        return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
    }

    static uint Crc(byte[] data)
    {
        // The CRC-32 that PNG uses: start at all ones, shift out each bit with the reflected
        // polynomial, and invert the result.
        uint crc = 0xFFFFFFFF;
        foreach (byte b in data)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++)
            {
                crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
        }
        return ~crc;
    }

    void Serve()
    {
        while (m_Listener.IsListening)
        {
            HttpListenerContext context;
            // Blocks until a request comes; Close in Dispose makes it throw, and that ends the
            // task.
            try { context = m_Listener.GetContext(); }
            catch (HttpListenerException) { return; }
            catch (ObjectDisposedException) { return; }
            string path = context.Request.Url.AbsolutePath;
            // Locked because the test's thread can read Requests while this task adds to it.
            lock (Requests) { Requests.Add(context.Request.HttpMethod + " " + path); }
            byte[] body;
            if (m_Files.TryGetValue(path, out body))
            {
                context.Response.Headers["Last-Modified"] = MODIFIED.ToString("R");
                context.Response.ContentLength64 = body.Length;
                // HEAD gets the same headers and length but no body.
                if (context.Request.HttpMethod != "HEAD")
                {
                    context.Response.OutputStream.Write(body);
                }
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            // Sends the response, a 404 included, with an empty body where nothing was written.
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        m_Listener.Close();
    }
}
