/*
 * Tests for the start menu and tutorial scenes. They check that the player file saves and loads
 * ids and that a missing or bad file leaves them alone. They also check that the menu shows the
 * saved name and that each button leads to its scene, that the help dialog steps through and
 * closes, and that the tutorial charges coins, moves shapes and grades every drop.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : PlayerTest
{
    [Fact]
    public void PlayerFileSavesAndLoadsTheIds()
    {
        GlobalVariablesManager.userid = 7;
        GlobalVariablesManager.gameid = 3;
        GlobalVariablesManager.username = "alice";
        // Save writes into Application.persistentDataPath, which the base constructor sets to this
        // test's folder.
        GlobalVariablesManager.Save();
        Assert.True(File.Exists(Path.Combine(folder, "playerInfo.dat")));

        // The fields are cleared before Load, so the values checked afterwards can only come from
        // the file; Load returns 0 on success.
        GlobalVariablesManager.userid = -1;
        GlobalVariablesManager.gameid = 0;
        GlobalVariablesManager.username = string.Empty;
        Assert.Equal(0, GlobalVariablesManager.Load());
        Assert.Equal((7, 3, "alice"), (GlobalVariablesManager.userid, GlobalVariablesManager.gameid, GlobalVariablesManager.username));
    }

    [Fact]
    public void PlayerFileMissingOrUnreadableLeavesTheIds()
    {
        GlobalVariablesManager.userid = 7;
        // Load returns -1 both when there is no file and when the file is not JSON, and userid
        // keeps 7 in both cases.
        Assert.Equal(-1, GlobalVariablesManager.Load());
        File.WriteAllText(Path.Combine(folder, "playerInfo.dat"), "not json");
        Assert.Equal(-1, GlobalVariablesManager.Load());
        Assert.Equal(7, GlobalVariablesManager.userid);
    }

    [Fact]
    public void StartMenuShowsThePlayerAndLeadsToEachScene()
    {
        Player.Start();
        // With no player file the name stays the empty string set by the base constructor.
        Assert.Equal(string.Empty, Text("Text_Username"));

        SavePlayer(7, 3, "alice");
        Player.Start();
        Assert.Equal("alice", Text("Text_Username"));
        Run("click Button_Play");
        Assert.Equal("scene_levels", Scene);
        // No server is running, so the picker shows the connection-fail popup; Quit goes back to
        // the start menu, where the tutorial button can then be clicked.
        Run("popup Quit", "click Button_Tutorial");
        Assert.Equal("scene_intro", Scene);

        Player.Start();
        Run("click Button_Quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void HelpDialogShowsEachSentenceThenCloses()
    {
        Player.Start();
        Animator box = GameObject.Find("DialogBox").GetComponent<Animator>();

        Run("click Button_Help");
        // The first Next jumps from INSTRUCTION_0 to INSTRUCTION_4, and the second Next closes the
        // dialog by clearing the animator's IsOpen.
        Assert.Equal(("Help", Constants.INSTRUCTION_0), (Text("Text_DialogName"), Text("Text_Dialog")));
        Assert.True(box.parameters["IsOpen"]);
        Run("click Button_Next");
        Assert.Equal(Constants.INSTRUCTION_4, Text("Text_Dialog"));
        Run("click Button_Next");
        Assert.False(box.parameters["IsOpen"]);
    }

    [Fact]
    public void TutorialGuidesFourStepsAndGradesEachShape()
    {
        Player.Start();
        // A leftover specimen is added so the test can show that entering the tutorial empties the
        // list.
        GlobalVariablesManager.specimenObjects.Add(new SpecimenObject());
        Run("click Button_Tutorial", "drag Image_sq_1 Lab");
        Assert.Empty(GlobalVariablesManager.specimenObjects);
        // A lab query costs one coin (6 to 5), files the square under Cat1, moves it to local
        // 400,300 and advances the instruction mode to 2.
        Assert.Equal((" x5", "Cat1", 2), (Text("Coins_Demo"), GameObject.Find("Image_sq_1").transform.parent.name, GlobalVariablesManager.demo_instruction_mode));
        Assert.Equal((400f, 300f), (GameObject.Find("Image_sq_1").transform.localPosition.x, GameObject.Find("Image_sq_1").transform.localPosition.y));
        Run("drag Image_cir_2 Lab");
        Assert.Equal((" x4", "Cat2", 3), (Text("Coins_Demo"), GameObject.Find("Image_cir_2").transform.parent.name, GlobalVariablesManager.demo_instruction_mode));
        // The finish button only appears after every shape is sorted.
        Assert.Null(GameObject.Find("Button_intro_Finish"));

        Run("drag Image_cir_1 Cat2", "drag Image_sq_2 Cat2", "drag Image_sq_3 Cat1", "drag Image_cir_3 Cat2", "click Button_intro_Finish");
        // Pairs of a shape and the marker sprite expected on its first child after Finish is
        // clicked.
        string[] expected = { "Image_sq_1", "right_sign", "Image_cir_2", "right_sign", "Image_cir_1", "wrong_sign",
                              "Image_sq_2", "right_sign", "Image_sq_3", "wrong_sign", "Image_cir_3", "right_sign" };
        for (int i = 0; i < expected.Length; i += 2)
        {
            UnityEngine.UI.Image marker = GameObject.Find(expected[i]).transform.GetChild(0).GetComponent<UnityEngine.UI.Image>();
            Assert.True(marker.enabled);
            Assert.Equal(expected[i + 1], marker.sprite.name);
        }
        // Once grading is done the finish button reads Quit, and a second click returns to
        // scene_start_02.
        Assert.Equal("Quit", Text("FinishButtonText"));
        Run("click Button_intro_Finish");
        Assert.Equal("scene_start_02", Scene);
    }

    [Fact]
    public void TutorialShapeNotYetEnabledGoesBackFromTheLabForFree()
    {
        Player.Start();
        Run("click Button_Tutorial", "drag Image_cir_1 Lab");
        // In mode 1 circle 1 is not yet allowed in the lab, so the coins stay at 6, the shape goes
        // back to Uncat and the mode stays at 1.
        Assert.Equal((" x6", "Uncat", 1), (Text("Coins_Demo"), GameObject.Find("Image_cir_1").transform.parent.name, GlobalVariablesManager.demo_instruction_mode));
    }
}
