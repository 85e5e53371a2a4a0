/*
 * Builds the JSON that describes one game session for the server. AddGameStart clears the action
 * log at the start of a round, and AddAction appends one entry per recorded move. At the end of
 * the round, AddGame and AddPrediction take a snapshot of the game summary and one row per
 * specimen from GlobalVariablesManager. CombineTablesJO then nests the game, action and prediction
 * objects under the table keys in sessionFullJO, which FinishGame serialises and posts. Every key
 * comes from JSONlabels, so the field names sent to the server are set in one place.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;


using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;






/// <summary>
/// The session tables are static JObjects, so they survive scene loads and are shared by every
/// caller until replaced.
/// </summary>
public static class JSONHandler
{
    //Combine all tables of game into one JSON
    public static JObject allActionsJO = new JObject();
    public static JObject gameJO = new JObject();
    public static JObject PredictionJO = new JObject();
    public static JObject sessionFullJO = new JObject();
    public static JObject gameStartJO = new JObject();
    /// <summary>
    /// Next action number and the action's key in allActionsJO; this class only ever increments it,
    /// so numbering continues across rounds.
    /// </summary>
    public static int actionID = 1;

    /// <summary>
    /// Records one action with the current UTC time to the millisecond, the current game and user
    /// ids, and the given codes and positions. The entry is stored in allActionsJO under the
    /// counter's text, for example "7", before the counter moves on. JObject.Add throws on a key
    /// already present, which the ever-increasing counter avoids.
    /// </summary>
    public static void AddAction(int action, int actor, int objectId, int area, float localPosX, float localPosY, float globalPosX, float globalPosY)
    {
        string timestamp = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff",
                                   CultureInfo.InvariantCulture);

        JObject action_JO = new JObject();
        action_JO.Add(JSONlabels.GAME_ID, GlobalVariablesManager.gameid);
        action_JO.Add(JSONlabels.USER_ID, GlobalVariablesManager.userid);
        action_JO.Add(JSONlabels.ACTION_ID, actionID);
        action_JO.Add(JSONlabels.TIMESTAMP, timestamp);
        action_JO.Add(JSONlabels.ACTION, action);
        action_JO.Add(JSONlabels.ACTOR, actor);
        action_JO.Add(JSONlabels.OBJECT_ID, objectId);
        action_JO.Add(JSONlabels.AREA, area);
        // Nine decimals in the invariant culture with no group separators, as text and not JSON
        // numbers.
        action_JO.Add(JSONlabels.LOCAL_POSITION_X, localPosX.ToString("F9", CultureInfo.InvariantCulture));
        action_JO.Add(JSONlabels.LOCAL_POSITION_Y, localPosY.ToString("F9", CultureInfo.InvariantCulture));
        action_JO.Add(JSONlabels.GLOBAL_POSITION_X, globalPosX.ToString("F9", CultureInfo.InvariantCulture));
        action_JO.Add(JSONlabels.GLOBAL_POSITION_Y, globalPosY.ToString("F9", CultureInfo.InvariantCulture));

        //update the global actions container
        allActionsJO.Add(new JProperty(actionID.ToString(), action_JO));

        actionID++;
    }

    /// <summary>
    /// Starts a round's logs: it replaces the action log with an empty object and writes a start
    /// record with coins gained fixed at 0. gameStartJO is not part of CombineTablesJO's output.
    /// </summary>
    public static void AddGameStart()
    {
        gameStartJO = new JObject();
        allActionsJO = new JObject();

        gameStartJO.Add(JSONlabels.GAME_ID, GlobalVariablesManager.gameid);
        gameStartJO.Add(JSONlabels.USER_ID, GlobalVariablesManager.userid);
        gameStartJO.Add(JSONlabels.LEVEL_ID, GlobalVariablesManager.selected_level); //block (queries) is level in server db
        gameStartJO.Add(JSONlabels.COINS_TOTAL, GlobalVariablesManager.coinsTotal);
        gameStartJO.Add(JSONlabels.COINS_SPENT, GlobalVariablesManager.coinsSpent);
        gameStartJO.Add(JSONlabels.COINS_GAINED, 0);
        gameStartJO.Add(JSONlabels.START_TIME, GlobalVariablesManager.startTime);
    }


    /// <summary>
    /// A snapshot taken when called, so the coin totals and end time in GlobalVariablesManager must
    /// already be final, as FinishGame ensures before calling it.
    /// </summary>
    public static void AddGame()
    {

        gameJO = new JObject();
        Debug.Log("AddGame func: gameid: " + GlobalVariablesManager.gameid);

        gameJO.Add(JSONlabels.GAME_ID, GlobalVariablesManager.gameid);
        gameJO.Add(JSONlabels.USER_ID, GlobalVariablesManager.userid);
        gameJO.Add(JSONlabels.LEVEL_ID, GlobalVariablesManager.selected_level); //block (queries) is level in server db
        gameJO.Add(JSONlabels.COINS_TOTAL, GlobalVariablesManager.coinsTotal);
        gameJO.Add(JSONlabels.COINS_SPENT, GlobalVariablesManager.coinsSpent);
        gameJO.Add(JSONlabels.COINS_GAINED, GlobalVariablesManager.coinsGained);
        gameJO.Add(JSONlabels.START_TIME, GlobalVariablesManager.startTime);
        gameJO.Add(JSONlabels.END_TIME, GlobalVariablesManager.endTime); //updated at end of game 
    }


    /// <summary>
    /// One entry per specimen, keyed by its list index as text ("0", "1", ...); an empty list gives
    /// an empty object. The ACTOR key here carries the specimen's labSorted value, and the start
    /// positions are nine-decimal invariant strings, like the action positions.
    /// </summary>
    public static void AddPrediction()
    {
        PredictionJO = new JObject();

        for (int i = 0; i < GlobalVariablesManager.specimenObjects.Count; i++)
        {
            JObject each_prediction = new JObject();

            each_prediction.Add(JSONlabels.GAME_ID, GlobalVariablesManager.gameid);
            each_prediction.Add(JSONlabels.USER_ID, GlobalVariablesManager.userid);
            each_prediction.Add(JSONlabels.OBJECT_ID, GlobalVariablesManager.specimenObjects[i].objectID);
            each_prediction.Add(JSONlabels.REAL_CLASS, GlobalVariablesManager.specimenObjects[i].realClass);
            each_prediction.Add(JSONlabels.PREDICTED_CLASS, GlobalVariablesManager.specimenObjects[i].predictedClass);
            each_prediction.Add(JSONlabels.IMAGE, GlobalVariablesManager.specimenObjects[i].imageName);
            each_prediction.Add(JSONlabels.ACTOR, GlobalVariablesManager.specimenObjects[i].labSorted);
            each_prediction.Add(JSONlabels.START_POSITION_X, GlobalVariablesManager.specimenObjects[i].startPosition_x.ToString("F9", CultureInfo.InvariantCulture));
            each_prediction.Add(JSONlabels.START_POSITION_Y, GlobalVariablesManager.specimenObjects[i].startPosition_y.ToString("F9", CultureInfo.InvariantCulture));

            PredictionJO.Add(new JProperty(i.ToString(), each_prediction));
        }
    }

    /// <summary>
    /// Replaces sessionFullJO with a new object that holds the three tables under the "games",
    /// "actions" and "predictions" keys, and returns its indented JSON text. FinishGame ignores the
    /// return value and serialises sessionFullJO itself.
    /// </summary>
    public static string CombineTablesJO()
    {

        //make one json object from all
        sessionFullJO = new JObject();

        //games
        sessionFullJO.Add(new JProperty(JSONlabels.TABLE_GAMES, gameJO));


        //actions
        sessionFullJO.Add(new JProperty(JSONlabels.TABLE_ACTIONS, allActionsJO));

        //predictions
        sessionFullJO.Add(new JProperty(JSONlabels.TABLE_PREDICTIONS, PredictionJO));

        Debug.Log("Combined JSON");
        Debug.Log(sessionFullJO.ToString());

        return sessionFullJO.ToString();
    }
}

/// <summary>
/// Field and table names shared by every JSONHandler payload; changing one renames that field in
/// everything the server receives.
/// </summary>
public static class JSONlabels
{

    //an consistint key string labels for all the information we will serialise and send to the server 
        public static string GAME_ID = "gameID";
    public static string USER_ID = "userID";
    public static string LEVEL_ID = "levelID";
    public static string ACTION_ID = "actionID";
    public static string TIMESTAMP = "timestamp";
    public static string ACTION = "action";
    public static string ACTOR = "actor";
    public static string OBJECT_ID = "objectID";
    public static string AREA = "area";
    public static string LOCAL_POSITION_X = "localPosition_x";
    public static string LOCAL_POSITION_Y = "localPosition_y";
    public static string GLOBAL_POSITION_X = "globalPosition_x";
    public static string GLOBAL_POSITION_Y = "globalPosition_y";
    public static string COINS_TOTAL = "coinsTotal";
    public static string COINS_SPENT = "coinsSpent";
    public static string COINS_GAINED = "coinsGained";
    public static string START_TIME = "startTime";
    public static string END_TIME = "endTime";
    public static string REAL_CLASS = "realClass";
    public static string PREDICTED_CLASS = "predictedClass";
    public static string IMAGE = "image";
    public static string START_POSITION_X = "startPosition_x";
    public static string START_POSITION_Y = "startPosition_y";


    /// <summary>
    /// Top-level keys that CombineTablesJO uses for the three tables.
    /// </summary>
    public static string TABLE_ACTIONS = "actions";
    public static string TABLE_GAMES = "games";
    public static string TABLE_PREDICTIONS = "predictions";
}
