// Stand-in for the game's highscore server. The server is not rebuilt: this is a plain HTTP listener
// that a test or the example starts on loopback, and that keeps the last total each player sent.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Web;

public sealed class HighscoreServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly ConcurrentDictionary<string, int> Scores = new ConcurrentDictionary<string, int>();

    /// <summary>Listens at the address (a loopback URL prefix ending in '/').</summary>
    public HighscoreServer(string address)
    {
        listener.Prefixes.Add(address);
        listener.Start();
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
            bool valid = int.TryParse(form["points"], out int points) && form["name"] != null;
            if (valid) Scores[form["name"]] = points;
            context.Response.StatusCode = valid ? 204 : 400;
            context.Response.Close();
        }
    }

    public void Dispose() => listener.Close();
}
