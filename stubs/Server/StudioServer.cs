// Stand-in for the studio's web server (the hosts *.example the game calls), on loopback with
// System.Net.HttpListener at http://127.0.0.1:<port>/:
//   GET  /games/settings/<id>        -> settings.json from `folder` if it holds one, else the copy
//                                       kept beside this file (Server/settings.json in the output);
//   POST /api/feedback               -> appends the posted form, one line per post, to feedback.txt
//                                       in `folder`;
//   GET  /static/banners/<name>.png  -> a blank 1x1 PNG.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

public static class StudioServer
{
    private static readonly byte[] BlankPng = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGP4//8/AwAI/AL+p5qgoAAAAABJRU5ErkJggg==");

    private static readonly object _lock = new object();
    private static HttpListener _listener;
    private static Thread _thread;
    private static string _folder;

    public static void Start(int port, string folder)
    {
        lock (_lock)
        {
            if (_listener != null)
                Stop();
            _folder = string.IsNullOrEmpty(folder) ? Directory.GetCurrentDirectory() : Path.GetFullPath(folder);
            Directory.CreateDirectory(_folder);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            _listener = listener;
            _thread = new Thread(() => Serve(listener));
            _thread.IsBackground = true;
            _thread.Name = "StudioServer";
            _thread.Start();
        }
    }

    public static void Stop()
    {
        HttpListener listener;
        Thread thread;
        lock (_lock)
        {
            listener = _listener;
            thread = _thread;
            _listener = null;
            _thread = null;
        }
        if (listener == null)
            return;
        try
        {
            listener.Stop();
            listener.Close();
        }
        catch (Exception)
        {
        }
        if (thread != null && thread != Thread.CurrentThread)
            thread.Join(2000);
    }

    private static void Serve(HttpListener listener)
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return; // stopped
            }
            try
            {
                Handle(context);
            }
            catch (Exception ex)
            {
                try
                {
                    Send(context.Response, 500, "text/plain", Encoding.UTF8.GetBytes(ex.Message));
                }
                catch (Exception)
                {
                }
            }
        }
    }

    private static void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath;
        string method = request.HttpMethod.ToUpperInvariant();

        if (method == "GET" && path.StartsWith("/games/settings/", StringComparison.Ordinal))
        {
            string file = SettingsFile();
            if (file == null)
            {
                Send(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("no settings"));
                return;
            }
            Send(context.Response, 200, "application/json", File.ReadAllBytes(file));
            return;
        }

        if (method == "POST" && path == "/api/feedback")
        {
            string line = ReadForm(request);
            lock (_lock)
            {
                File.AppendAllText(Path.Combine(_folder, "feedback.txt"), line + "\n", new UTF8Encoding(false));
            }
            Send(context.Response, 200, "text/plain", Encoding.UTF8.GetBytes("OK"));
            return;
        }

        if (method == "GET" && path.StartsWith("/static/banners/", StringComparison.Ordinal)
            && path.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
        {
            Send(context.Response, 200, "image/png", BlankPng);
            return;
        }

        Send(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
    }

    private static string SettingsFile()
    {
        string inFolder = Path.Combine(_folder, "settings.json");
        if (File.Exists(inFolder))
            return inFolder;
        string beside = Path.Combine(AppContext.BaseDirectory, "Server", "settings.json");
        if (File.Exists(beside))
            return beside;
        // Running from the sources: stubs/Server/settings.json above the current folder.
        DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory());
        while (dir != null)
        {
            string candidate = Path.Combine(dir.FullName, "stubs", "Server", "settings.json");
            if (File.Exists(candidate))
                return candidate;
            dir = dir.Parent;
        }
        return null;
    }

    /// <summary>The posted form as one line: name=value pairs, URL-encoded and joined with '&amp;'.</summary>
    private static string ReadForm(HttpListenerRequest request)
    {
        byte[] body;
        using (MemoryStream ms = new MemoryStream())
        {
            request.InputStream.CopyTo(ms);
            body = ms.ToArray();
        }
        string contentType = request.ContentType ?? string.Empty;
        Encoding enc = request.ContentEncoding ?? Encoding.UTF8;
        if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
            return ReadMultipart(Encoding.UTF8.GetString(body), contentType);
        string text = enc.GetString(body);
        return text.Replace("\r", "%0D").Replace("\n", "%0A");
    }

    private static string ReadMultipart(string body, string contentType)
    {
        string boundary = null;
        foreach (string part in contentType.Split(';'))
        {
            string p = part.Trim();
            if (p.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase))
                boundary = p.Substring("boundary=".Length).Trim('"');
        }
        if (boundary == null)
            return body.Replace("\r", "%0D").Replace("\n", "%0A");
        List<string> pairs = new List<string>();
        foreach (string section in body.Split(new[] { "--" + boundary }, StringSplitOptions.None))
        {
            int headerEnd = section.IndexOf("\r\n\r\n", StringComparison.Ordinal);
            if (headerEnd < 0)
                continue;
            string headers = section.Substring(0, headerEnd);
            string value = section.Substring(headerEnd + 4);
            if (value.EndsWith("\r\n", StringComparison.Ordinal))
                value = value.Substring(0, value.Length - 2);
            Match m = Regex.Match(headers, "(?<![A-Za-z])name=(?:\"([^\"]*)\"|([^;\r\n]*))", RegexOptions.IgnoreCase);
            if (!m.Success)
                continue;
            string name = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value.Trim();
            pairs.Add(Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(value));
        }
        return string.Join("&", pairs);
    }

    private static void Send(HttpListenerResponse response, int status, string contentType, byte[] data)
    {
        response.StatusCode = status;
        response.ContentType = contentType;
        response.ContentLength64 = data.Length;
        response.OutputStream.Write(data, 0, data.Length);
        response.OutputStream.Close();
    }
}
