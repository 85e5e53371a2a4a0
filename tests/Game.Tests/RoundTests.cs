using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests : PlayerTest
{
    void StartRound()
    {
        Player.Start();
        // Play opens the picker and E_1 starts the first block's round.
        Run("click Button_Play", "click Button_E_1");
    }

    [Fact]
    public void RoundWithLabQuerySortsFinishesAndUploads()
    {
        // de-DE writes decimals with a comma, so the checks near the end catch uploaded numbers
        // that depend on the current culture.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        StartServer();
        StartRound();
        Assert.Equal((18, " x18"), (GameObject.Find("Unsorted").transform.childCount, Text("Coins")));
        Assert.Equal(0, (int)JSONHandler.gameStartJO["coinsSpent"]);
        // Ending before sorting only shows the finish dialog, and OK returns to the round.
        Run("click BtnEndGame");
        Assert.Equal(Constants.DIALOG_FINISH_TITLE, MNPopup.shown.title);
        Run("popup OK");

        // A lab query costs one coin (18 to 17), places the specimen in its true category, enables
        // its marker and sets labSorted to 1.
        Run("drag img_03_1 Laboratory");
        GameObject queried = Specimen("img_03_1");
        Assert.Equal(("BUDGET LEFT: 17 cOINS", "Category_1"), (Text("Info_budget_left"), queried.transform.parent.name));
        Assert.True(queried.transform.GetChild(0).GetComponent<Image>().enabled);
        Assert.Equal(1, GlobalVariablesManager.specimenObjects.Single(s => s.imageName == "img_03_1").labSorted);
        // A specimen placed by the lab cannot be moved again, and a drop on Coins leaves img_10_2
        // unsorted.
        Run("drag img_03_1 Category_2", "drag img_10_2 Coins");
        Assert.Equal(("Category_1", "Unsorted"), (queried.transform.parent.name, Specimen("img_10_2").transform.parent.name));

        // SortAll skips img_03_1 and sends img_01_1 to the wrong category, which gives exactly one
        // error; with 17 coins left the game reports 15 earned.
        SortAll("img_01_1");
        Assert.Equal("BUGS SORTED: 18/18", Text("Info_bugs_sorted"));
        Run("click BtnEndGame");
        Assert.Equal("Number of Errors: 1\nEarned Coins: 15", Text("Info_finished_game"));
        Assert.Equal("game_shine_wrong", Specimen("img_01_1").transform.GetChild(1).GetComponent<Image>().sprite.name);
        Assert.True(File.Exists(Path.Combine(folder, "playerInfo.dat")));
        JObject session = server.uploads.Single();
        Assert.Equal(18, ((JObject)session["predictions"]).Count);
        Assert.Equal(2, (int)session["predictions"].Values().Single(p => (string)p["image"] == "img_01_1")["predictedClass"]);
        // The drag of img_10_2 that did not move it still logged a click and a release for object
        // 10.
        Assert.Contains(session["actions"].Values(), a => (int)a["action"] == Constants.ACTION_CLICK && (int)a["objectID"] == 10);
        Assert.Contains(session["actions"].Values(), a => (int)a["action"] == Constants.ACTION_RELEASE && (int)a["objectID"] == 10);
        // Positions are uploaded with nine decimals and a dot even under de-DE.
        Assert.Contains(session["actions"].Values(), a => (string)a["globalPosition_y"] == "-5.000000000");
        Assert.DoesNotContain(session["predictions"].Values(), p => ((string)p["startPosition_x"]).Contains(','));
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        Assert.Equal("Quit", Text("FinishButtonText"));
        // After the results the button reads Quit and returns to the picker.
        Run("click BtnEndGame");
        Assert.Equal("scene_levels", Scene);
    }

    [Fact]
    public void FinishNeverGivesLessThanNoCoinsNorSpendsMoreThanTheTotal()
    {
        StartServer();
        StartRound();
        // Every specimen goes to the wrong category: 18 errors.
        SortAll(Enumerable.Range(1, 18).Select(i => "img_" + i.ToString("00") + (i < 10 ? "_1" : "_2")).ToArray());
        Run("click BtnEndGame");
        Assert.Equal("Number of Errors: 18\nEarned Coins: 0", Text("Info_finished_game"));
        // Earned coins stop at 0 instead of going negative, and spent coins equal the 18
        // available, also in the row stored on the server.
        Assert.Equal((0, 18), (GlobalVariablesManager.coinsGained, GlobalVariablesManager.coinsSpent));
        Assert.Equal(0, (int)server.games.Single()["coins_gained"]);
    }

    [Fact]
    public void UploadFailureRetriesTheSameSessionAndCancelLeaves()
    {
        StartServer();
        StartRound();
        // With the server down, finishing fails to upload and shows the connection-fail popup.
        server.Stop();
        SortAll();
        Run("click BtnEndGame");
        Assert.Equal(Constants.DIALOG_CONNECTION_FAIL_TITLE, MNPopup.shown.title);

        StartServer();
        Run("popup Retry");
        // The retried upload equals sessionFullJO, so the session is sent again as it was built.
        Assert.Equal(JSONHandler.sessionFullJO.ToString(), server.uploads.Single().ToString());

        // Cancel asks for confirmation before leaving for the picker.
        Run("click Button_Cancel");
        Assert.Equal("Are you sure?", MNPopup.shown.title);
        Run("popup OK");
        Assert.Equal("scene_levels", Scene);
    }

    [Fact]
    public void EachRoundStartsAfreshAndUploadsItsOwnLevel()
    {
        StartServer();
        StartRound();
        Run("drag img_05_1 Laboratory");
        SortAll();
        // Finish, Quit, then E_1 again: the new round shows a full 18 coins even though the first
        // round spent one on a query.
        Run("click BtnEndGame", "click BtnEndGame", "click Button_E_1");
        Assert.Equal((" x18", "BUDGET LEFT: 18 cOINS"), (Text("Coins"), Text("Info_budget_left")));
        SortAll();
        Run("click BtnEndGame", "click BtnEndGame");

        Assert.Equal(2, server.uploads.Count);
        Assert.All(server.uploads, session => Assert.Equal((18, 1), (((JObject)session["predictions"]).Count, (int)session["games"]["levelID"])));
        // The two sessions share no action id.
        Assert.Empty(server.uploads[0]["actions"].Values().Select(a => (int)a["actionID"]).Intersect(server.uploads[1]["actions"].Values().Select(a => (int)a["actionID"])));
        Assert.Equal("Games: 2 of 5", Text("Game_Count"));

        foreach (int block in new[] { 2, 3, 4 })
        {
            for (int game = 0; game < 5; game++)
            {
                // Five games each for blocks 2, 3 and 4, with user id -1, the value the
                // constructor sets. The block maps to difficulty (b-1)/3+1 and block (b-1)%3+1, so
                // block 4 becomes difficulty 2, block 1, the button M_1.
                server.games.Add(new JObject { ["user_id"] = -1, ["difficulty"] = (block - 1) / 3 + 1, ["block_id"] = (block - 1) % 3 + 1, ["coins_gained"] = 0 });
            }
        }
        // Three more block-1 rows plus the two uploaded rounds make five for block 1.
        for (int game = 0; game < 3; game++)
        {
            server.games.Add(new JObject { ["user_id"] = -1, ["difficulty"] = 1, ["block_id"] = 1, ["coins_gained"] = 0 });
        }
        // Going back through Button_Play makes the picker load the server's rows again, now
        // including the added ones.
        Run("click Button_Cancel", "click Button_Play", "click Button_M_2");
        SortAll();
        Run("click BtnEndGame");
        // M_2 is difficulty 2, block 2, which gives level (2-1)*3+2 = 5.
        Assert.Equal(5, (int)server.uploads[2]["games"]["levelID"]);
    }
}
