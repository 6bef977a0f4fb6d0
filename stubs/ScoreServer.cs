// Stand-in for the game's score server, the PHP scripts behind ServerWork's URL fields: an HTTP
// server on 127.0.0.1 that keeps the players in memory, by uid, and answers from what the game
// sent. Whoever starts it points ServerWork's URL fields at url. The hash isn't checked.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

public class ScoreServer : IDisposable
{
    class Player
    {
        public string name, country;
        public int balance;
    }

    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
    public readonly string url;

    // At that port, or at a free one when none is given.
    public ScoreServer(int port = 0)
    {
        if (port == 0)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(url);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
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
            string answer;
            lock (players) answer = Answer(context.Request.Url.AbsolutePath.TrimStart('/'), HttpUtility.ParseQueryString(context.Request.Url.Query));
            if (answer == null) context.Response.StatusCode = 404;
            byte[] body = Encoding.UTF8.GetBytes(answer ?? "");
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    string Answer(string script, NameValueCollection query)
    {
        switch (script)
        {
            case "CasinoAddScoreCountry.php":
                players[query["uid"]] = new Player { name = query["name"], balance = int.Parse(query["balance"]), country = query["country"] };
                return "";
            case "CasinoDeleteScore.php":
                players.Remove(query["uid"]);
                return "";
            case "CasinoMoreAddScore.php":
            case "CasinoAddDT.php":
                Console.Error.WriteLine("score server: " + script + " " + query);
                return "";
            case "CasinoPlace.php":
                int balance = int.Parse(query["balance"]);
                return (1 + players.Values.Count(p => p.balance > balance)).ToString();
            case "CasinoTop100name.php":
                return Top(p => p.name);
            case "CasinoTop100balance.php":
                return Top(p => p.balance.ToString());
            case "CasinoTop100country.php":
                return Top(p => p.country);
        }
        return null;
    }

    // The first 100 players by balance, highest first, one a line.
    string Top(Func<Player, string> column)
    {
        return string.Join("\n", players.Values.OrderByDescending(p => p.balance).Take(100).Select(column));
    }

    public void Dispose()
    {
        listener.Close();
    }
}
