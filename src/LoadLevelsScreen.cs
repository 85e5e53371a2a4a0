/*
 * Drives the level-selection screen: nine buttons, three difficulties by three blocks, each
 * showing how many of its five games the user has played and the average coins earned. On start a
 * coroutine posts the user id to the server and parses the reply, a JSON array of played games,
 * into per-button counters and coin sums. It then fills the button labels and unlocks buttons in
 * order. On a network or HTTP failure the screen shows empty stats, dims every button and retries
 * silently a set number of times, then offers a quit-or-retry popup. A button click proceeds only
 * when that button's unlock flag is set; it stores the difficulty and block, then loads the game
 * scene.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Networking;
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class LoadLevelsScreen : MonoBehaviour
{
    private string games_played_JSON = string.Empty;
    Newtonsoft.Json.Linq.JArray games_played_JArray;
    private List<int> game_numbers;
    /// <summary>
    /// Index order matters: positions 0 to 8 are E1-E3, M1-M3, H1-H3, the same order used by
    /// is_active, game_numbers and the indices checked in the ButtonClick handlers.
    /// </summary>
    private string[] button_names = new string[] { "Button_E_1", "Button_E_2", "Button_E_3", 
                                                   "Button_M_1", "Button_M_2", "Button_M_3",
                                                   "Button_H_1", "Button_H_2", "Button_H_3" };

    /// <summary>
    /// Unlock flags, one per button in button_names order; only the first is set before the server
    /// replies, and the click handlers read these.
    /// </summary>
    private bool[] is_active = new bool[] { true, false, false, 
                                            false, false, false,
                                            false, false, false };
    /// <summary>
    /// Counts automatic resends after failed requests; it is compared with
    /// RETRIES_BEFORE_CONNECTION_ERROR_DIALOG to decide when the popup appears.
    /// </summary>
    private int tried_reconnect = 0;

    //these variables store information about the blocks played
    int games_e1, games_e2,games_e3,games_m1,games_m2,games_m3,games_h1,games_h2,games_h3;
    /// <summary>
    /// Coin sums per block, kept as float so the averages use floating-point division; each grows
    /// only together with its matching game count.
    /// </summary>
    float  coins_e1, coins_e2, coins_e3, coins_m1, coins_m2, coins_m3, coins_h1, coins_h2, coins_h3;
    /// <summary>
    /// Games a block needs before the next button unlocks; it also caps how many records count
    /// toward a block's totals.
    /// </summary>
    int TOTAL_GAMES_IN_EACH_BLOCK = 5;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(GetLevelsPlayed(WebSessionHandler.postAddressGetLevelsPlayed));
    }

    /// <summary>
    /// Sends the request and yields until the reply arrives. The code after the yield then runs on
    /// a later frame, taking either the failure path or parsing the stats and unlocking buttons.
    /// </summary>
    IEnumerator GetLevelsPlayed(string postAddress)
    {
        Debug.Log("GetLevelsPlayed function");
            
        WWWForm form = new WWWForm();
        form.AddField("user_id", GlobalVariablesManager.userid);

        UnityWebRequest www = UnityWebRequest.Post(postAddress, form);
        yield return www.SendWebRequest();

        // Both transport failures and HTTP error statuses take the failure path, which shows the
        // stats from the current counters and then retries or shows the dialog.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
            InitializeLevelsWith0();
        }
        else
        {
            Debug.Log("Response from levels selection query: ");
            Debug.Log(www.downloadHandler.text);
            Debug.Log("response size: " + www.downloadHandler.text.Length);
            games_played_JSON = www.downloadHandler.text;
            InitializeGameStats();
            // Set again because InitializeGameStats clears it when the reply holds no games, so
            // the first button stays available even for a user with no games.
            is_active[0] = true;
            int i = 0;
            // Unlocks buttons in order while each previous block is complete. Example: counts 5,
            // 5, 2, ... unlock indices 1 and 2 and stop at index 2, so E1 to E3 are open. The i <
            // 8 bound keeps is_active[i] within the nine entries after the increment.
            while (i < 8 && game_numbers[i] >= TOTAL_GAMES_IN_EACH_BLOCK )
            {
                    i++;
                    is_active[i] = true;
            }

            // Brightens or dims all nine buttons to match the flags; flags already true from
            // earlier stay true.
            for (int j = 0; j < 9; j++)
            {
                SetButtonActivity(button_names[j],is_active[j]);
            }

        }
        
        
    }


    /// <summary>
    /// Clears every unlock flag, so every click handler does nothing, and dims every button.
    /// </summary>
    private void deactivateAllButton()
    {
        for (int i = 0; i < 9; i++)
        {
            is_active[i] = false;
            SetButtonActivity(button_names[i], is_active[i]);
        }
    }
   
    /// <summary>
    /// Finds the button by name and sets white with reduced alpha on three children. The level
    /// image goes from 0.8 to 0.16 alpha, and the game and coin texts from 1 to 0.2. The children
    /// must be named Image_Levels, Game_Count and Coins_Count, or the lookups throw.
    /// </summary>
    private void SetButtonActivity(string button_name, bool activity)
    {
        GameObject buttonGO = GameObject.Find(button_name);
        float alpha_level_title = activity ? 0.8f: 0.16f;
        float alpha_level_button = activity ? 1f : 0.2f;

        GameObject buttonImage = buttonGO.transform.Find("Image_Levels").gameObject;
        GameObject buttonCount = buttonGO.transform.Find("Game_Count").gameObject;
        GameObject buttonCoins = buttonGO.transform.Find("Coins_Count").gameObject;

        buttonImage.GetComponent<Image>().color = new Color(1f, 1f, 1f, alpha_level_title);
        buttonCount.GetComponent<TMP_Text>().color = new Color(1f, 1f, 1f, alpha_level_button);
        buttonCoins.GetComponent<TMP_Text>().color = new Color(1f, 1f, 1f, alpha_level_button);
    }

    /// <summary>
    /// Parses an empty array so the labels are filled from the current counters, which start at
    /// zero, before the retry or dialog step dims the buttons.
    /// </summary>
    private void InitializeLevelsWith0()
    {
        games_played_JSON = "[]";
        InitializeGameStats();
        ShowConnectionFailDIalog();

    }

    void onCancel()
    {
        Debug.Log("onCancel funciton");
    }
    /// <summary>
    /// Returns to the start scene without changing any stored selection.
    /// </summary>
    public void ButtonClick_Cancel()
    {
        SceneManager.LoadScene("scene_start_02");
    }

    

    //Converts the JSON into an array of game counts
    private void InitializeGameStats()
    {
        
       
         // Throws on text that is not a JSON array, which stops the coroutine before any button is
         // updated.
         games_played_JArray = Newtonsoft.Json.Linq.JArray.Parse(games_played_JSON);
        Debug.Log("JArray games count: " + games_played_JArray.Count);

        // An empty array takes the else branch, which sets every count to zero and locks the first
        // button.
        if (games_played_JArray.Count > 0)
        {
            Debug.Log("old value: " + games_e1);

            

            // Each element must be an object whose difficulty, block and coins fields hold
            // integers; a missing field or a non-integer value throws. Difficulties and blocks
            // outside 1 to 3 are ignored.
            foreach (JObject single_game in games_played_JArray)
            {
                int difficulty = int.Parse(single_game.GetValue(Constants.JSON_DIFFICULTY).ToString());
                int block = int.Parse(single_game.GetValue(Constants.JSON_BLOCK_ID).ToString());
                int coins = int.Parse(single_game.GetValue(Constants.JSON_COINS_GAINED).ToString());

                Debug.Log("difficulty: " + difficulty + " block: " + block);

                // A record counts only while its block has fewer than five games, so coins from
                // records after the fifth are dropped. Example: six easy block 1 records with 2
                // coins each give games_e1 = 5 and coins_e1 = 10.
                if (difficulty == 1) {
                    if (block == 1)
                    {
                        if (games_e1 < TOTAL_GAMES_IN_EACH_BLOCK)
                        {
                            games_e1++;
                            coins_e1 += coins;
                        }
                    }
                    if (block == 2)
                    {
                        if (games_e2 < TOTAL_GAMES_IN_EACH_BLOCK)
                        {
                            games_e2++;
                            coins_e2 += coins;
                        }
                    }
                    if (block == 3)
                    {
                        if (games_e3 < TOTAL_GAMES_IN_EACH_BLOCK)
                        {
                            games_e3++;
                            coins_e3 += coins;
                        }
                    }
                }

                if (difficulty == 2)
                {
                    if (block == 1)
                    {
                        if (games_m1 < TOTAL_GAMES_IN_EACH_BLOCK)
                        {
                            games_m1++;
                            coins_m1 += coins;
                        }
                    }
                    if (block == 2)
                    {
                        if (games_m2 < TOTAL_GAMES_IN_EACH_BLOCK)
                        {
                            games_m2++;
                            coins_m2 += coins;
                        }
                    }
                    if (block == 3)
                    {
                        if (games_m3 < TOTAL_GAMES_IN_EACH_BLOCK)
                        {
                            games_m3++;
                            coins_m3 += coins;
                        }
                    }
                }
                if (difficulty == 3)
                {
                    if (block == 1)
                    {
                        if (games_h1 < TOTAL_GAMES_IN_EACH_BLOCK)
                        {
                            games_h1++;
                            coins_h1 += coins;
                        }
                    }
                    if (block == 2)
                    {
                        if (games_h2 < TOTAL_GAMES_IN_EACH_BLOCK)
                        {
                            games_h2++;
                            coins_h2 += coins;
                        }
                    }
                    if (block == 3)
                    {
                        if (games_h3 < TOTAL_GAMES_IN_EACH_BLOCK)
                        {
                            games_h3++;
                            coins_h3 += coins;
                        }
                    }
                }
                Debug.Log("Played Games: e1:" + games_e1 + " e2:" + games_e2 + " e3:" + games_e3);
                Debug.Log("Played Games: m1:" + games_m1 + " m2:" + games_m2 + " m3:" + games_m3);
                Debug.Log("Played Games: h1:" + games_h1 + " e2:" + games_h2 + " e3:" + games_h3);
                // Rebuilt after every record, so after the loop it holds the final counts in
                // button_names order.
                game_numbers = new List<int> { games_e1, games_e2, games_e3, games_m1, games_m2, games_m3, games_h1, games_h2, games_h3 };
            }
        }
       
        else
        {
            is_active[0] = false;
            game_numbers = new List<int> { 0, 0, 0, 0, 0, 0, 0, 0, 0 };
         }



        // Each button's Game_Count and Coins_Count texts are found by name under it; a missing
        // button or child throws here.
        GameObject easy_Button_1, easy_Button_2, easy_Button_3, medium_Button_1, medium_Button_2, medium_Button_3, hard_Button_1, hard_Button_2, hard_Button_3;
       

        easy_Button_1 = GameObject.Find("Button_E_1");
        TextMeshProUGUI Text_Game_e1 = easy_Button_1.transform.Find("Game_Count").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI Text_Ef_e1 = easy_Button_1.transform.Find("Coins_Count").GetComponent<TextMeshProUGUI>();

        easy_Button_2 = GameObject.Find("Button_E_2");
        TextMeshProUGUI Text_Game_e2 = easy_Button_2.transform.Find("Game_Count").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI Text_Ef_e2 = easy_Button_2.transform.Find("Coins_Count").GetComponent<TextMeshProUGUI>();

        easy_Button_3 = GameObject.Find("Button_E_3");
        TextMeshProUGUI Text_Game_e3 = easy_Button_3.transform.Find("Game_Count").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI Text_Ef_e3 = easy_Button_3.transform.Find("Coins_Count").GetComponent<TextMeshProUGUI>();

        medium_Button_1 = GameObject.Find("Button_M_1");
        TextMeshProUGUI Text_Game_m1 = medium_Button_1.transform.Find("Game_Count").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI Text_Ef_m1 = medium_Button_1.transform.Find("Coins_Count").GetComponent<TextMeshProUGUI>();

        medium_Button_2 = GameObject.Find("Button_M_2");
        TextMeshProUGUI Text_Game_m2 = medium_Button_2.transform.Find("Game_Count").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI Text_Ef_m2 = medium_Button_2.transform.Find("Coins_Count").GetComponent<TextMeshProUGUI>();

        medium_Button_3 = GameObject.Find("Button_M_3");
        TextMeshProUGUI Text_Game_m3 = medium_Button_3.transform.Find("Game_Count").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI Text_Ef_m3 = medium_Button_3.transform.Find("Coins_Count").GetComponent<TextMeshProUGUI>();

        hard_Button_1 = GameObject.Find("Button_H_1");
        TextMeshProUGUI Text_Game_h1 = hard_Button_1.transform.Find("Game_Count").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI Text_Ef_h1 = hard_Button_1.transform.Find("Coins_Count").GetComponent<TextMeshProUGUI>();

        hard_Button_2 = GameObject.Find("Button_H_2");
        TextMeshProUGUI Text_Game_h2 = hard_Button_2.transform.Find("Game_Count").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI Text_Ef_h2 = hard_Button_2.transform.Find("Coins_Count").GetComponent<TextMeshProUGUI>();

        hard_Button_3 = GameObject.Find("Button_H_3");
        TextMeshProUGUI Text_Game_h3 = hard_Button_3.transform.Find("Game_Count").GetComponent<TextMeshProUGUI>();
        TextMeshProUGUI Text_Ef_h3 = hard_Button_3.transform.Find("Coins_Count").GetComponent<TextMeshProUGUI>();



            // Each average divides the float coin sum by the int count. With zero games, 0 / 0
            // gives NaN, which ToCleanString shows as 0. For example, 12 coins over 5 games shows
            // "Coins: 2.4 avg."
            Text_Game_e1.text = "Games: " + System.Math.Min(TOTAL_GAMES_IN_EACH_BLOCK, games_e1) + " of " + TOTAL_GAMES_IN_EACH_BLOCK;
            Text_Ef_e1.text = "Coins: " + ToCleanString(coins_e1/games_e1) +" avg.";
            Text_Game_e2.text = "Games: " + System.Math.Min(TOTAL_GAMES_IN_EACH_BLOCK, games_e2) + " of " + TOTAL_GAMES_IN_EACH_BLOCK;
            Text_Ef_e2.text = "Coins: " + ToCleanString(coins_e2 / games_e2) + " avg.";
            Text_Game_e3.text = "Games: " + System.Math.Min(TOTAL_GAMES_IN_EACH_BLOCK, games_e3) + " of " + TOTAL_GAMES_IN_EACH_BLOCK;
            Text_Ef_e3.text = "Coins: " + ToCleanString(coins_e3 / games_e3) + " avg.";
            Text_Game_m1.text = "Games: " + System.Math.Min(TOTAL_GAMES_IN_EACH_BLOCK, games_m1) + " of " + TOTAL_GAMES_IN_EACH_BLOCK;
            Text_Ef_m1.text = "Coins: " + ToCleanString(coins_m1 / games_m1) + " avg.";
            Text_Game_m2.text = "Games: " + System.Math.Min(TOTAL_GAMES_IN_EACH_BLOCK, games_m2) + " of " + TOTAL_GAMES_IN_EACH_BLOCK;
            Text_Ef_m2.text = "Coins: " + ToCleanString(coins_m2 / games_m2) + " avg.";
            Text_Game_m3.text = "Games: " + System.Math.Min(TOTAL_GAMES_IN_EACH_BLOCK, games_m3) + " of " + TOTAL_GAMES_IN_EACH_BLOCK;
            Text_Ef_m3.text = "Coins: " + ToCleanString(coins_m3 / games_m3) + " avg.";
            Text_Game_h1.text = "Games: " + System.Math.Min(TOTAL_GAMES_IN_EACH_BLOCK, games_h1) + " of " + TOTAL_GAMES_IN_EACH_BLOCK;
            Text_Ef_h1.text = "Coins: " + ToCleanString(coins_h1 / games_h1) + " avg.";
            Text_Game_h2.text = "Games: " + System.Math.Min(TOTAL_GAMES_IN_EACH_BLOCK, games_h2) + " of " + TOTAL_GAMES_IN_EACH_BLOCK;
            Text_Ef_h2.text = "Coins: " + ToCleanString(coins_h2 / games_h2) + " avg.";
            Text_Game_h3.text = "Games: " + System.Math.Min(TOTAL_GAMES_IN_EACH_BLOCK, games_h3) + " of " + TOTAL_GAMES_IN_EACH_BLOCK;
            Text_Ef_h3.text = "Coins: " + ToCleanString(coins_h3 / games_h3) + " avg.";


    }

    /// <summary>
    /// Formats with one decimal place, using the current culture's decimal separator, and maps NaN
    /// to "0".
    /// </summary>
    private static string ToCleanString(double val)
    {
        if (double.IsNaN(val))
            return "0";
        return val.ToString("0.0");
    }


    /// <summary>
    /// Each click handler checks its own unlock flag. It then stores difficulty 1 to 3 and block 1
    /// to 3 in GlobalVariablesManager for the game scene before loading it.
    /// </summary>
    public void ButtonClick_E1()
    {
         if(is_active != null && is_active[0]) {
            Debug.Log("Selection Button Clicked: ");
                GlobalVariablesManager.selected_difficulty = 1;
                GlobalVariablesManager.selected_block = 1;
                SceneManager.LoadScene("scene_001");
        }
    }

    public void ButtonClick_E2()
    {
        if (is_active != null && is_active[1])
        {

            Debug.Log("Selection Button Clicked: ");
            GlobalVariablesManager.selected_difficulty = 1;
            GlobalVariablesManager.selected_block = 2;
            SceneManager.LoadScene("scene_001");

        }
    }

    public void ButtonClick_E3()
    {
        if (is_active != null && is_active[2])
        {
            Debug.Log("Selection Button Clicked: ");
            GlobalVariablesManager.selected_difficulty = 1;
            GlobalVariablesManager.selected_block = 3;
            SceneManager.LoadScene("scene_001");
        }
    }
    public void ButtonClick_M1()
    {
        if (is_active != null && is_active[3])
        {
            Debug.Log("Selection Button Clicked: ");
            GlobalVariablesManager.selected_difficulty = 2;
            GlobalVariablesManager.selected_block = 1;
            SceneManager.LoadScene("scene_001");
        }
    }

    public void ButtonClick_M2()
    {
        if (is_active != null && is_active[4])
        {
            Debug.Log("Selection Button Clicked: ");
            GlobalVariablesManager.selected_difficulty = 2;
            GlobalVariablesManager.selected_block = 2;
            SceneManager.LoadScene("scene_001");
        }
    }

    public void ButtonClick_M3()
    {
        if (is_active != null && is_active[5])
        {
            Debug.Log("Selection Button Clicked: ");
            GlobalVariablesManager.selected_difficulty = 2;
            GlobalVariablesManager.selected_block = 3;
            SceneManager.LoadScene("scene_001");
        }
    }
    public void ButtonClick_H1()
    {
        if (is_active != null && is_active[6])
        {
            Debug.Log("Selection Button Clicked: ");
            GlobalVariablesManager.selected_difficulty = 3;
            GlobalVariablesManager.selected_block = 1;
            SceneManager.LoadScene("scene_001");
        }
    }

    public void ButtonClick_H2()
    {
        if (is_active != null && is_active[7])
        {
            Debug.Log("Selection Button Clicked: ");
            GlobalVariablesManager.selected_difficulty = 3;
            GlobalVariablesManager.selected_block = 2;
            SceneManager.LoadScene("scene_001");
        }
    }

    public void ButtonClick_H3()
    {
        if (is_active != null && is_active[8])
        {
            Debug.Log("Selection Button Clicked: ");
            GlobalVariablesManager.selected_difficulty = 3;
            GlobalVariablesManager.selected_block = 3;
            SceneManager.LoadScene("scene_001");
        }
    }







    //Connection Failed
    private void ShowConnectionFailDIalog()
    {
        // All buttons are dimmed first. Until the retry limit is reached, the request is resent
        // without a dialog. The coroutine runs up to its first yield inside onRetry, so the
        // counter increments before the reply arrives. After the limit, each failure shows the
        // popup.
        deactivateAllButton();
        if (tried_reconnect < GlobalVariablesManager.RETRIES_BEFORE_CONNECTION_ERROR_DIALOG)
        {
            onRetry();
            tried_reconnect++;
        }
        else
        {
            MNPopup popup = new MNPopup(Constants.DIALOG_CONNECTION_FAIL_TITLE, Constants.DIALOG_CONNECTION_FAIL_TEXT);
            popup.AddAction(Constants.DIALOG_BUTTON_CONNECTION_FAIL_QUIT, onCloseGame);
            // Retrying from the popup does not change tried_reconnect, so every further failure
            // shows the popup again.
            popup.AddAction(Constants.DIALOG_BUTTON_CONNECTION_FAIL_RETRY, onRetry);
            popup.Show();
         }
    }

    private void onRetry()
    {
        StartCoroutine(GetLevelsPlayed(WebSessionHandler.postAddressGetLevelsPlayed));
    }

    /// <summary>
    /// Quitting from the dialog returns to the start scene rather than closing the application.
    /// </summary>
    private void onCloseGame()
    {
        Debug.Log("Close Game Pressed");
        SceneManager.LoadScene("scene_start_02");

    }

}
