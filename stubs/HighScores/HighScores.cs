// Stand-in for the easyhighscores.com service: adds a score and answers with all of its API key's scores.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.Json;
using System.Threading;

public static class HighScores
{
    public static void Main(string[] args)
    {
        string address = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
        Start(address);
        Console.WriteLine("Listening on " + address);
        Thread.Sleep(Timeout.Infinite);
    }

    public static void Start(string address)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(address);
        listener.Start();
        Dictionary<string, List<object>> boards = new();
        new Thread(() =>
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                // "", "api", "addreturn", KEY, SCORE-NAME
                string[] path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).Split('/');
                int dash = path[^1].LastIndexOf('-');
                if (path.Length != 5 || path[1] != "api" || path[2] != "addreturn" || dash < 0)
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    if (!boards.TryGetValue(path[3], out List<object> board)) { boards[path[3]] = board = new(); }
                    board.Add(new { id = $"{board.Count + 1}", name = path[4][(dash + 1)..], score = path[4][..dash] });
                    context.Response.OutputStream.Write(JsonSerializer.SerializeToUtf8Bytes(board));
                }
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
    }
}
