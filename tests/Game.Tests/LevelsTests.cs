using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelsTests : PlayerTest
{
    [Fact]
    public void LevelPickerCountsThePlayersGamesAndUnlocksBlocksInOrder()
    {
        // User 7 has five block-1 rows with 3+4+2+5+3 = 17 coins, so 17/5 = 3.4 on average, and
        // two block-2 rows; the user-8 row is left out of the counts.
        StartServer("[" + string.Join(",", Row(7, 1, 3), Row(7, 1, 4), Row(7, 1, 2), Row(7, 1, 5), Row(7, 1, 3), Row(7, 2, 1), Row(7, 2, 6), Row(8, 1, 9)) + "]");
        SavePlayer(7, 3, "alice");
        Player.Start();
        Run("click Button_Play");

        Assert.Equal(("Games: 5 of 5", "Coins: 3.4 avg."), (Text("Game_Count"), Text("Coins_Count")));
        Assert.Equal("Games: 2 of 5", GameObject.Find("Button_E_2").transform.Find("Game_Count").GetComponent<TMPro.TMP_Text>().text);
        // Blocks 1 and 2 show alpha 0.8 and block 3 and the first medium block show 0.16; block 2
        // is open because block 1 has five games, and block 3 is closed because block 2 has only
        // two.
        float[] alpha = { 0.8f, 0.8f, 0.16f, 0.16f };
        for (int i = 0; i < alpha.Length; i++)
        {
            Assert.Equal(alpha[i], GameObject.Find(new[] { "Button_E_1", "Button_E_2", "Button_E_3", "Button_M_1" }[i]).transform.Find("Image_Levels").GetComponent<Image>().color.a);
        }

        // A closed block keeps the picker scene, while the open block 2 loads scene_001 and
        // records difficulty 1 and block 2.
        Run("click Button_E_3");
        Assert.Equal("scene_levels", Scene);
        Run("click Button_E_2");
        Assert.Equal(("scene_001", 1, 2), (Scene, GlobalVariablesManager.selected_difficulty, GlobalVariablesManager.selected_block));
    }

    [Fact]
    public void LevelPickerWithoutServerRetriesThreeTimesThenAsks()
    {
        // A listener that drops every connection, counting the requests.
        TcpListener dead = new TcpListener(IPAddress.Loopback, port);
        dead.Start();
        int requests = 0;
        // The thread is a background thread so it cannot keep the test process alive, and
        // SocketException ends it once Stop interrupts AcceptTcpClient. Interlocked is needed
        // because the test thread reads the count.
        new Thread(() => { try { while (true) { TcpClient client = dead.AcceptTcpClient(); Interlocked.Increment(ref requests); client.Close(); } } catch (SocketException) { } }) { IsBackground = true }.Start();
        try
        {
            Player.Start();
            Run("click Button_Play");
            // Four requests means the first attempt plus three retries; the popup's Retry makes
            // one more attempt.
            Assert.Equal((4, Constants.DIALOG_CONNECTION_FAIL_TITLE), (requests, MNPopup.shown?.title));
            Run("popup Retry");
            Assert.Equal((5, Constants.DIALOG_CONNECTION_FAIL_TITLE), (requests, MNPopup.shown?.title));
            Run("popup Quit");
            Assert.Equal("scene_start_02", Scene);
        }
        finally
        {
            // Stopping in finally frees the port even when an assertion fails.
            dead.Stop();
        }
    }

    /// <summary>
    /// Builds one JSON game row; game_id and difficulty are always 1.
    /// </summary>
    static string Row(int user, int block, int coins)
    {
        return "{\"game_id\":1,\"user_id\":" + user + ",\"difficulty\":1,\"block_id\":" + block + ",\"coins_gained\":" + coins + "}";
    }
}
