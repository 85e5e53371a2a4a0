// Stand-in for the game's server: keeps the players' game rows on this machine, answers the level
// picker with a player's games and stores the game of each uploaded session.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;

public class GameServer
{
    public readonly JArray games;
    public readonly List<JObject> uploads = new List<JObject>();
    readonly HttpListener listener = new HttpListener();
    readonly string dataFile;

    public GameServer(int port, string dataFile)
    {
        this.dataFile = dataFile;
        games = dataFile != null && File.Exists(dataFile) ? JArray.Parse(File.ReadAllText(dataFile)) : new JArray();
        listener.Prefixes.Add("http://localhost:" + port + "/");
    }

    public static void Main(string[] args)
    {
        int port = 8080;
        string dataFile = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port")
            {
                port = int.Parse(args[i + 1]);
            }
            else if (args[i] == "--data")
            {
                dataFile = args[i + 1];
            }
        }
        new GameServer(port, dataFile).Start();
        Console.WriteLine("Game server listening on http://localhost:" + port + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    void Serve()
    {
        while (true)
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
            try
            {
                Answer(context);
            }
            catch (Exception e)
            {
                Console.WriteLine("Request failed: " + e.Message);
            }
        }
    }

    void Answer(HttpListenerContext context)
    {
        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
        int status = 200;
        string reply;
        lock (games)
        {
            string path = context.Request.HttpMethod == "POST" ? context.Request.Url.AbsolutePath : null;
            if (path == "/levels_played")
            {
                string user = HttpUtility.ParseQueryString(body)["user_id"];
                reply = new JArray(games.Where(row => (string)row["user_id"] == user)).ToString();
            }
            else if (path == "/all_json_tables")
            {
                reply = Store(body, ref status);
            }
            else
            {
                status = 404;
                reply = "Not found";
            }
        }
        byte[] answer = Encoding.UTF8.GetBytes(reply);
        context.Response.StatusCode = status;
        context.Response.OutputStream.Write(answer, 0, answer.Length);
        context.Response.Close();
    }

    // Adds the session's game as a row; its levelID 1-9 is the block's place in the level picker.
    string Store(string body, ref int status)
    {
        Console.WriteLine("Received: " + body);
        JObject session;
        JObject row;
        try
        {
            session = JObject.Parse(body);
            JObject game = (JObject)session["games"];
            int level = (int)game["levelID"];
            if (level < 1 || level > 9)
            {
                throw new FormatException("levelID " + level);
            }
            row = new JObject { ["game_id"] = (int)game["gameID"], ["user_id"] = (int)game["userID"], ["difficulty"] = (level - 1) / 3 + 1,
                                ["block_id"] = (level - 1) % 3 + 1, ["coins_gained"] = (int)game["coinsGained"] };
        }
        catch (Exception e)
        {
            status = 400;
            return "Not a session: " + e.Message;
        }
        games.Add(row);
        uploads.Add(session);
        if (dataFile != null)
        {
            File.WriteAllText(dataFile, games.ToString());
        }
        return "Stored game " + row["game_id"] + " of user " + row["user_id"] + " with " + ((JObject)session["actions"])?.Count
            + " actions and " + ((JObject)session["predictions"])?.Count + " predictions";
    }
}
