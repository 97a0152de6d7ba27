// Stand-in for the game's server: serves the files of its www folder over HTTP on this machine, at the
// address that the shipped xmlUrl names. Not the game's server; only what the plug-in downloads.
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

public static class StubServer
{
    public const string Prefix = "http://127.0.0.1:8765/";

    /// <summary>Starts serving root; stop it with Stop() on the listener it gives.</summary>
    public static HttpListener Start(string root)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(Prefix);
        listener.Start();
        Task.Run(() => Serve(listener, root));
        return listener;
    }

    private static void Serve(HttpListener listener, string root)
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
                return;
            }
            string file = Path.Combine(root, Path.GetFileName(context.Request.Url.LocalPath));
            if (File.Exists(file))
            {
                byte[] body = File.ReadAllBytes(file);
                context.Response.OutputStream.Write(body, 0, body.Length);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }
    }
}
