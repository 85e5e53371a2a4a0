/*
 * Ends a sorting round when the finish button is pressed. It checks that the unsorted area is
 * empty, then marks each item in the two category areas against its own tag. It scores the round,
 * shows the result, and records the player's choices into the shared specimen list. It then saves
 * local data, builds the session tables through JSONHandler and posts them to the server. The two
 * flags make the same button act in stages: the first click on a fully sorted board scores and
 * uploads, and a later click returns to the level scene. The cancel popup and the connection
 * failure dialog can both lead back to the level scene without this round being uploaded.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using TMPro; // new mesh pro text
using UnityEngine.SceneManagement; //require for moving between scenes
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class FinishGame : MonoBehaviour
{

    /// <summary>
    /// Set once a fully sorted board has been scored; together with finishedUpload it turns the
    /// finish button into a return-to-levels button.
    /// </summary>
    private bool finishedGame = false;
    /// <summary>
    /// Set straight after the upload coroutine is started, not when the request returns, so the
    /// next click leaves the scene whatever the request's outcome.
    /// </summary>
    private bool finishedUpload = false;

    /// <summary>
    /// The result panel is looked up by name in Start and stays hidden until Button_Click has
    /// scored a fully sorted board.
    /// </summary>
    private GameObject TMPAnalysisResultGO;
    private TextMeshProUGUI TMPAnalysisResultTxt;



    // Start is called before the first frame update
    void Start()
    {


        // GameObject.Find only returns active objects, so "Info_finished_game" must be active when
        // the scene loads; it is hidden only after its text component has been taken.
        TMPAnalysisResultGO = GameObject.Find("Info_finished_game");
        TMPAnalysisResultTxt = TMPAnalysisResultGO.GetComponent<TextMeshProUGUI>();
        TMPAnalysisResultGO.SetActive(false);



    }






    /// <summary>
    /// Asks for confirmation before leaving. OK goes to onCloseGame, which loads the level scene
    /// without scoring, saving or uploading, and Cancel only logs.
    /// </summary>
    public void ButtonClick_Cancel()
    {
        string mes = "If you close the current game it will be stored as 0 coins gained";


        string title = "Are you sure?";
        MNPopup pop = new MNPopup(title, mes);
        pop.AddAction("OK", onCloseGame);
        pop.AddAction("Cancel", onCancel);
        pop.Show();


    }


    /// <summary>
    /// Shared by the cancel popup and the connection failure dialog's quit button; it does not
    /// touch the game state or the upload.
    /// </summary>
    private void onCloseGame()
    {
        Debug.Log("Close Game Pressed");
        SceneManager.LoadScene("scene_levels");
    }


    // button on click function 
    public void Button_Click()
    {
        //go to a different scene
        if (finishedGame && finishedUpload)
        {
            // Reached only after a round has been scored, when the button text already reads Quit.
            SceneManager.LoadScene("scene_levels");
        }
        else if (!finishedGame)
        {
            Debug.Log("Finish button clicked");

            GameObject uns;
            GameObject cat1;
            GameObject cat2;
            int numUnsorted;
            int numSortedCat1;
            int numSortedCat2;


            int numErrors;

            // The three areas are found by name, and their direct children are the items; an item
            // counts as placed in whichever area it is parented under.
            uns = GameObject.Find("Unsorted");
            cat1 = GameObject.Find("Category_1");
            cat2 = GameObject.Find("Category_2");
            numErrors = 0;
            numUnsorted = uns.transform.childCount;
            numSortedCat1 = cat1.transform.childCount;
            numSortedCat2 = cat2.transform.childCount;

            // Resources.Load returns null for a missing path, in which case the markers show no
            // image.
            Sprite checkSymbol = Resources.Load<Sprite>("markers/game_shine_right");
            Sprite checkRed = Resources.Load<Sprite>("markers/game_shine_wrong");
            Debug.Log("Unsorted objects num: " + numUnsorted + " numsortedcat1: " + numSortedCat1 + " numsortedcat2: " + numSortedCat2);
            // Scoring runs only when the unsorted area is empty; otherwise a popup asks the player
            // to finish, and nothing is recorded.
            if (numUnsorted == 0)
            {
                Debug.Log("All objects sorted");
                for (int i = 0; i < numSortedCat1; i++)
                {

                    // Each item's children are read by index: child 0 carries the lab-search tag,
                    // child 1 is the marker image, and child 2 is the specimen image read by
                    // updateSpecimenInListbyDecision.
                    Transform subject_object = cat1.transform.GetChild(i);
                    Image pictureImage = subject_object.transform.GetChild(1).GetComponent<Image>();
                    //show the marker unless the object was searched in the lab
                    if (subject_object.transform.GetChild(0).tag != "labsearched")
                    {
                        // Turns the Image on by setting its enabled property through reflection;
                        // items searched in the lab keep whatever marker state they already had.
                        pictureImage.GetType().GetProperty("enabled").SetValue(pictureImage, true, null);
                    }


                    // An item's own tag names its true category, so any tag other than
                    // "Category_1" means the item was misplaced and counts as one error.
                    if (!subject_object.tag.Equals("Category_1"))
                    {
                        numErrors += 1;


                        pictureImage.sprite = checkRed;

                        // The decision is recorded as the area the item sits in, right or wrong,
                        // so AddPrediction later uploads the predicted class next to the real one.
                        updateSpecimenInListbyDecision(subject_object, Constants.CATEGORY_1);

                    }
                    else
                    {

                        pictureImage.sprite = checkSymbol;


                        updateSpecimenInListbyDecision(subject_object, Constants.CATEGORY_1);

                        // A correct item still gets the check sprite, but its colour is made fully
                        // transparent, so only the marks on misplaced items can be seen.
                        pictureImage.color = new Color(1f, 1f, 1f, 0f);
                    }

                }
                // Same checks for the second area, with "Category_2" as the expected tag.
                for (int i = 0; i < numSortedCat2; i++)
                {

                    Transform subject_object = cat2.transform.GetChild(i);
                    Image pictureImage = subject_object.transform.GetChild(1).GetComponent<Image>();
                    //show the marker unless the object was searched in the lab
                    if (subject_object.transform.GetChild(0).tag != "labsearched")
                    {
                        pictureImage.GetType().GetProperty("enabled").SetValue(pictureImage, true, null);
                    }

                    if (!subject_object.tag.Equals("Category_2"))
                    {
                        numErrors += 1;
                        pictureImage.sprite = checkRed;

                        updateSpecimenInListbyDecision(subject_object, Constants.CATEGORY_2);

                    }

                    else
                    {

                        pictureImage.sprite = checkSymbol;
                        updateSpecimenInListbyDecision(subject_object, Constants.CATEGORY_2);
                        pictureImage.color = new Color(1f, 1f, 1f, 0f);
                    }

                }

                Debug.Log("Total Errors: " + numErrors);

                // cur time
                GlobalVariablesManager.endTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff",
                                   CultureInfo.InvariantCulture);
                GlobalVariablesManager.numErrors = numErrors;
                // Each error costs two of the coins left. With 18 total, 12 left and 2 errors,
                // gained is 12 - 4 = 8 and spent is 18 - 8 = 10. Spent is worked out before gained
                // is clamped, so with 7 errors gained is -2 and spent is 20, which the two checks
                // below turn into 0 and 18.
                GlobalVariablesManager.coinsGained = GlobalVariablesManager.getCoins() - 2 * GlobalVariablesManager.numErrors;
                GlobalVariablesManager.coinsSpent = GlobalVariablesManager.coinsTotal - GlobalVariablesManager.coinsGained;
                if (GlobalVariablesManager.coinsGained < 0)
                {
                    GlobalVariablesManager.coinsGained = 0;
                }

                if (GlobalVariablesManager.coinsSpent > GlobalVariablesManager.coinsTotal)
                {
                    GlobalVariablesManager.coinsSpent = GlobalVariablesManager.coinsTotal;
                }

                string infotxt = "Number of Errors: " + numErrors + "\nEarned Coins: " + GlobalVariablesManager.coinsGained;

                TMPAnalysisResultGO.SetActive(true);
                TMPAnalysisResultTxt.text = infotxt;

            }
            else
            {
                Debug.Log("All objects must be sorted before finishing game");

                //show popup as well 

                string info_txt = "Please sort all the items in to categories before finishing the game...";

                // The reminder popup's only action is onCancel, so it just closes and the board
                // stays as it is.
                MNPopup pop = new MNPopup("Please finish sorting!", info_txt);

                pop.AddAction("OK", onCancel);


                pop.Show();

            }

            // Repeats the sorted check so that the recording and upload below run only for a board
            // that was just scored.
            if (numUnsorted == 0)
            {
                // in this scene we want to update our database with all the game parameters

                finishedGame = true;



                // Writes the game id, user id, user name and app version to the local data file
                // before the upload starts.
                GlobalVariablesManager.Save();

                // we dont want to call the AddGame and AddPrediction twice so we only run once after the first connection
                Debug.Log("alreadyFInished: " + GlobalVariablesManager.alreadyFinished);
                // The alreadyFinished flag is global and initializeGame clears it, so the game and
                // prediction tables are built only once per round.
                if (!GlobalVariablesManager.alreadyFinished)
                {
                    // Order matters: AddGame reads the coin and time values set above,
                    // AddPrediction reads the predicted classes just written, and CombineTablesJO
                    // joins them with the action log into sessionFullJO.
                    JSONHandler.AddGame();
                    JSONHandler.AddPrediction();

                    JSONHandler.CombineTablesJO();

                    GlobalVariablesManager.alreadyFinished = true;
                }



                // The coroutine runs over later frames, so the lines below execute before the
                // request finishes.
                Debug.Log("coroutine json all update");
                // upload all the server tables
                StartCoroutine(UpdateALLJSONTables(WebSessionHandler.postAddressAllJSONTables, JSONHandler.sessionFullJO.ToString()));


                //turn the finish button into a quit button
                GameObject finText = GameObject.Find("FinishButtonText");
                // Only the label changes; with both flags now set, the next Button_Click call
                // loads the level scene.
                finText.GetComponent<TextMeshProUGUI>().text = "Quit";

                finishedUpload = true;
            }




        }





    }


    /// <summary>
    /// Finds a placed item's entry in GlobalVariablesManager.specimenObjects from the name of its
    /// specimen sprite, via Constants.getobjectIdxbyImageNameLevels, and stores the chosen category
    /// there. The returned value is used directly as a list index, so it must fall within the list
    /// built for this round.
    /// </summary>
    private void updateSpecimenInListbyDecision(Transform subjectSpecimenGO, int predictedClass)
    {
        //get image name from image binded to subject object
        string imageSpec = subjectSpecimenGO.GetChild(2).GetComponent<Image>().sprite.name;

        int objID = Constants.getobjectIdxbyImageNameLevels(imageSpec);

        //pass predictedClass

        GlobalVariablesManager.specimenObjects[objID].predictedClass = predictedClass;

    }



    /// <summary>
    /// Action for popups that only need to close; it just logs.
    /// </summary>
    private void onCancel()
    {
        Debug.Log("Dialog cancelled!");
    }



    /// <summary>
    /// Posts a Unity form to the given address and only logs the outcome.
    /// </summary>
    IEnumerator UpdateGameFinal(WWWForm form, string postAddress)
    {
        Debug.Log("UpdateGame function");

        UnityWebRequest www = UnityWebRequest.Post(postAddress, form);

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("gamefinal upload complete!");
        }
    }

    /// <summary>
    /// Sends the JSON string as a raw UTF-8 body with an application/json content type, and only
    /// logs the outcome.
    /// </summary>
    IEnumerator UpdateGamePredictions(string postAddress, string jsonString)
    {
        Debug.Log("UpdateGamePredictions function");

        //set url and jsondata for the post request 

        UnityWebRequest www = new UnityWebRequest(postAddress, "POST");
        byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(jsonString);
        www.uploadHandler = new UploadHandlerRaw(bodyRaw);
        www.downloadHandler = new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
        }
        else
        {
            Debug.Log("gamePrediction upload complete!");
        }
    }

    /// <summary>
    /// Posts the whole session JSON as a raw UTF-8 body with an application/json content type. On a
    /// network or HTTP error it opens the connection failure dialog; on success it logs the
    /// server's reply from the download buffer.
    /// </summary>
    IEnumerator UpdateALLJSONTables(string postAddress, string jsonString)
    {
        Debug.Log("UpdateALLJSONTables function");

        //set url and jsondata for the post request 

        UnityWebRequest www = new UnityWebRequest(postAddress, "POST");



        byte[] bodyRaw = System.Text.Encoding.UTF8.GetBytes(jsonString);
        www.uploadHandler = new UploadHandlerRaw(bodyRaw);
        www.downloadHandler = new DownloadHandlerBuffer();
        www.SetRequestHeader("Content-Type", "application/json");
        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);

            Debug.Log("updating final game data to server failed!");

            // The dialog offers quit, which loads the level scene, or retry, which starts this
            // coroutine again.
            ShowConnectionFailDIalog();

        }
        else
        {
            Debug.Log("UpdateALLJSONTables upload complete!");
            Debug.Log(www.downloadHandler.text);

        }
    }

    //If the connection fails, this dialog will appear
    private void ShowConnectionFailDIalog()
    {
        string mes = Constants.DIALOG_CONNECTION_FAIL_TEXT;


        string title = Constants.DIALOG_CONNECTION_FAIL_TITLE;
        MNPopup pop = new MNPopup(title, mes);

        pop.AddAction(Constants.DIALOG_BUTTON_CONNECTION_FAIL_QUIT, onCloseGame);
        pop.AddAction(Constants.DIALOG_BUTTON_CONNECTION_FAIL_RETRY, onRetry);

        pop.Show();
    }

    /// <summary>
    /// Serialises sessionFullJO again and posts it to the same address. The tables are not rebuilt,
    /// so the retried body matches the first attempt unless something changed them in between.
    /// </summary>
    private void onRetry()
    {

        // retry uploading all the server tables
        StartCoroutine(UpdateALLJSONTables(WebSessionHandler.postAddressAllJSONTables, JSONHandler.sessionFullJO.ToString()));
    }
}
