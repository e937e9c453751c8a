// Stand-in for the chat's file server, which can't be had here: a small HTTP file server on this
// machine. PUT (or POST) stores the request body under the request's path; GET serves it back
// with its length; anything else, or a missing file, gets 404.
using System;
using System.IO;
using System.Net;
using System.Threading;

public static class FileServer
{
    public static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8089/";
        string folder = args.Length > 1 ? args[1] : "files";
        Start(prefix, folder);
        Console.WriteLine("File server on " + prefix + ", storing in " + Path.GetFullPath(folder));
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Starts serving; stop it with the returned listener's Stop().</summary>
    public static HttpListener Start(string prefix, string folder)
    {
        Directory.CreateDirectory(folder);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        // A client that drops a download (cancelled) must not end the server.
        listener.IgnoreWriteExceptions = true;
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                try
                {
                    HttpListenerContext context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Handle(context, folder));
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    private static void Handle(HttpListenerContext context, string folder)
    {
        HttpListenerRequest request = context.Request;
        HttpListenerResponse response = context.Response;
        string relative = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/');
        string path = Path.GetFullPath(Path.Combine(folder, relative));
        try
        {
            if (relative.Length == 0 || !path.StartsWith(Path.GetFullPath(folder) + Path.DirectorySeparatorChar))
            {
                response.StatusCode = 400;
            }
            else if (request.HttpMethod == "PUT" || request.HttpMethod == "POST")
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream file = File.Create(path))
                {
                    request.InputStream.CopyTo(file);
                }
                response.StatusCode = 201;
            }
            else if (request.HttpMethod == "GET" && File.Exists(path))
            {
                using (FileStream file = File.OpenRead(path))
                {
                    response.ContentLength64 = file.Length;
                    file.CopyTo(response.OutputStream);
                }
            }
            else
            {
                response.StatusCode = 404;
            }
        }
        finally
        {
            response.Close();
        }
    }
}
