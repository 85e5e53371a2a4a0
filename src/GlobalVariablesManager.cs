using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

/*
 * This class keeps track of all the relevant variables that we need to track for each game attempt 
 * as well as giving us some solid global variables to access independently of the scene 
* */
public static class GlobalVariablesManager
{

    /// <summary>
    /// Set from Application.version on every save; a version string that is not a plain number
    /// makes float.Parse throw.
    /// </summary>
    public static float CUR_VERSION = 0; //0.1 is first version
    //demo mode: 0=normal game 1=totaly demo mode 2= any other instructions

    // real game version
    public static int demo_instruction_mode = 0;

    private static int sortedNumCat1 = 0;
    private static int sortedNumCat2 = 0;

    /// <summary>
    /// This is joined directly to persistentDataPath, so it has to start with a slash.
    /// </summary>
    private static string dataFile = "/playerInfo.dat";

    /*
     * player game score is coin based 
     */
    public static int coinsTotal = 18;
    /// <summary>
    /// These start values are used only until initializeGame sets them from the level's score.
    /// </summary>
    public static int coins = 18;

    public static int coinsGained = 0;
    public static int coinsSpent = 0;

    // start tutorial version
    public static int demo_coinsTotal = 6;
    public static int demo_coins = 6;
    public static int demo_coinsGained = 0;
    public static int demo_coinsSpent = 0;

    //store bool when game is already recorded on server

    public static bool alreadyFinished = false;

    public static int numErrors = 0;
    public static string startTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff",
                                    CultureInfo.InvariantCulture);
    public static string endTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff",
                                    CultureInfo.InvariantCulture);

    /*
     * we want to keep track of the username and hence the userid between scenes
     * */
    public static string username = string.Empty;
    public static int userid = -1;
    public static int gameid = 0;

    public static List<SpecimenObject> specimenObjects = new List<SpecimenObject>();

    public static int selected_dataset_id = 1; //0 not selected yet
    public static int selected_difficulty = 1;
    public static int selected_block = 1;
    public static int selected_level = -1;

    public static int RETRIES_BEFORE_CONNECTION_ERROR_DIALOG = 3;


    /* Save to scene_levels page button
     * */
    public static GameObject button_finish;

    /// <summary>
    /// Static constructor; it repeats the field defaults, so the counters start at zero before
    /// first use.
    /// </summary>
    static GlobalVariablesManager()
    {
        sortedNumCat1 = 0;
        sortedNumCat2 = 0;
        coins = 18;
    }



    /*setters and getters*/

    /*
     * Initialise certain player and game variables 
     * */
    public static void initializeGame(int initialScore)
    {
        coinsTotal = initialScore;
        coins = initialScore;
        coinsGained = 0;
        coinsSpent = 0;

        //initially, the game is not finished
        alreadyFinished = false;

        numErrors = 0;
        startTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff",
                                    CultureInfo.InvariantCulture);
        endTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff",
                                    CultureInfo.InvariantCulture);
        specimenObjects = new List<SpecimenObject>();
    }


    public static void initializeDemo(int initialScore)
    {
        demo_coinsTotal = initialScore;
        demo_coins = initialScore;
        demo_coinsGained = 0;
        demo_coinsSpent = 0;

        numErrors = 0;
        startTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff",
                                    CultureInfo.InvariantCulture);
        endTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff",
                                    CultureInfo.InvariantCulture);
        specimenObjects = new List<SpecimenObject>();
    }



    //decrease number of coins by x, typically will be used for the pass coin system
    public static void decreaseCoins(int decAmount)
    {
        // There is no lower bound, so coins can go negative, and FinishGame then clamps the gained
        // amount to zero.
        coins = coins - decAmount;
    }

    //get number of coins, can be used to count coins in game 
    public static int getCoins()
    {
        return coins;
    }

    //increment number of particular objLabels sorted
    public static void incrementNumCat1()
    {
        sortedNumCat1 += 1;
    }
    public static void incrementNumCat2()
    {
        sortedNumCat2 += 1;
    }

    public static int getSortedNumCat1()
    {
        return sortedNumCat1;
    }
    public static int getSortedNumCat2()
    {
        return sortedNumCat2;
    }

    public static float getSortedNumCat1F()
    {
        return sortedNumCat1;
    }
    public static float getSortedNumCat2F()
    {
        return sortedNumCat2;
    }

    public static int Save()
    {
        CUR_VERSION = float.Parse(Application.version, CultureInfo.InvariantCulture);

        FileStream file;

        // An existing file is truncated rather than appended to, so it only ever holds one JSON
        // record.
        if (!File.Exists(Application.persistentDataPath + dataFile))
        {
            file = File.Create(Application.persistentDataPath + dataFile);
        }
        else
        {
            file = File.Open(Application.persistentDataPath + dataFile,
                FileMode.Truncate);
        }

        var data = new PersistantVariables();
        data.gameId = gameid;
        data.userId = userid;
        data.username = username;
        data.curVer = CUR_VERSION;   

        // Disposing the writer also closes the FileStream, and that is what releases the file
        // handle.
        using (StreamWriter writer = new StreamWriter(file))
        {
            writer.Write(JsonConvert.SerializeObject(data));
        }
        Debug.Log("Data file Saved");
        return 0;
    }

    /// <summary>
    /// Returns -1 when the file is missing or its JSON cannot be read, and in that case the static
    /// ids keep their current values.
    /// </summary>
    public static int Load()
    {
        if (File.Exists(Application.persistentDataPath + dataFile))
        {
            Debug.Log("Loading data file from: " + Application.persistentDataPath);
            FileStream file = File.Open(Application.persistentDataPath + dataFile,
                FileMode.Open);
            PersistantVariables data;
            using (StreamReader reader = new StreamReader(file))
            {
                try
                {
                    data = JsonConvert.DeserializeObject<PersistantVariables>(reader.ReadToEnd());
                }
                catch (JsonException)
                {
                    data = null;
                }
            }

            // A file holding the literal null deserialises to null without an exception, so this
            // check catches that case as well.
            if (data == null)
            {
                return -1;
            }

            gameid = data.gameId;
            userid = data.userId;
            username = data.username;
            CUR_VERSION = data.curVer;

            Debug.Log("Loaded:: userid: " + userid + " assigned gameid: " + gameid);

            return 0;
        }
        else
        {
            return -1;
        }
    }

    /*
     * Sets a start time for the game
     */
    public static void setStartTime()
    {
        startTime = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff",
                    CultureInfo.InvariantCulture);
        Debug.Log("start time: " + startTime);
    }

}

[Serializable]
class PersistantVariables
{
    public int gameId;
    public int userId;
    public string username;
    public float curVer;
}
