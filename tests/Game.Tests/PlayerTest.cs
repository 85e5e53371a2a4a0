using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays through stubs/Player as a person would, with its own player-file folder and the
/// game pointed at a free port of this machine, where StartServer puts the server stand-in.
/// </summary>
public abstract class PlayerTest : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own temporary folder and
    /// port.
    /// </summary>
    protected readonly string folder = Directory.CreateTempSubdirectory().FullName;
    protected readonly int port = FreePort();
    protected GameServer server;

    /// <summary>
    /// Statics such as the user id, the shown popup and the data path would otherwise carry over
    /// from the previous test.
    /// </summary>
    protected PlayerTest()
    {
        Application.persistentDataPath = folder;
        GlobalVariablesManager.username = string.Empty;
        GlobalVariablesManager.userid = -1;
        MNPopup.shown = null;
        WebSessionHandler.postAddressGetLevelsPlayed = "http://localhost:" + port + "/levels_played";
        WebSessionHandler.postAddressAllJSONTables = "http://localhost:" + port + "/all_json_tables";
    }

    public void Dispose()
    {
        server?.Stop();
    }

    protected static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int free = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return free;
    }

    /// <summary>
    /// Null rows give an empty list "[]". Calling this a second time rewrites games.json and
    /// replaces the server field, which lets a test bring the server back on the same port.
    /// </summary>
    protected void StartServer(string rows = null)
    {
        string dataFile = Path.Combine(folder, "games.json");
        File.WriteAllText(dataFile, rows ?? "[]");
        server = new GameServer(port, dataFile);
        server.Start();
    }

    protected void SavePlayer(int userId, int gameId, string name)
    {
        // Writes the same keys that Load reads, so a following Player.Start behaves as if this
        // player had saved before.
        File.WriteAllText(Path.Combine(folder, "playerInfo.dat"), "{\"gameId\":" + gameId + ",\"userId\":" + userId + ",\"username\":\"" + name + "\",\"curVer\":0.1}");
    }

    protected static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Player.Execute(command);
        }
    }

    protected static string Text(string name)
    {
        GameObject go = GameObject.Find(name);
        // The legacy Text component is used when present; otherwise the name must carry a
        // TMP_Text.
        return go.GetComponent<Text>()?.text ?? go.GetComponent<TMP_Text>().text;
    }

    protected static string Scene
    {
        get { return SceneManager.loadedScene; }
    }

    protected static GameObject Specimen(string image)
    {
        // Takes the first active object whose Image shows the named sprite and returns its parent,
        // the specimen that gets dragged.
        return GameObject.sceneObjects.First(go => go.activeInHierarchy && go.GetComponent<Image>()?.sprite?.name == image).transform.parent.gameObject;
    }

    /// <summary>
    /// Drags every specimen still unsorted to its own category, or to the other one when named.
    /// </summary>
    protected static void SortAll(params string[] wrong)
    {
        // Yields img_01_1 to img_09_1 and img_10_2 to img_18_2; the suffix gives each image's own
        // category.
        foreach (string image in Enumerable.Range(1, 18).Select(i => "img_" + i.ToString("00") + (i < 10 ? "_1" : "_2")))
        {
            // Specimens already placed, for example by a lab query, are skipped.
            if (Specimen(image).transform.parent.name == "Unsorted")
            {
                // The XOR flips the category for the named images: img_01_1 named gives true !=
                // true = false, so it goes to Category_2.
                bool first = image.EndsWith("_1") != wrong.Contains(image);
                Run("drag " + image + (first ? " Category_1" : " Category_2"));
            }
        }
    }
}
