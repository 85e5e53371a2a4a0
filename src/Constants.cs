/*
 * Holds the game's shared values and small lookups: integer and string codes for the sorting
 * areas, JSON keys, dialog and tutorial texts, action and actor codes for the action log, and
 * names of tags, triggers and resource paths. The helper methods convert between area names and
 * their integer codes, read numbers out of sprite names, and find an item's index in the global
 * specimen list. The drag handlers use them to log and update items by number.
 */
using System;

public static class Constants
{
    /// <summary>
    /// Integer area codes, written into each logged action as its area. The lookups below return -1
    /// for a name that matches none of them.
    /// </summary>
    public const int CATEGORY_1 = 1;
    public const int CATEGORY_2 = 2;
    public const int LABORATORY = 3;
    public const int UNSORTED = 0;

    /// <summary>
    /// Area names that the lookups compare against a parent object's name, and that drag.cs also
    /// passes to GameObject.Find.
    /// </summary>
    public const string CATEGORY_1s = "Category_1";
    public const string CATEGORY_2s = "Category_2";
    public const string LABORATORYs = "Laboratory";
    public const string UNSORTEDs = "Unsorted";

    public static String JSON_DIFFICULTY = "difficulty";
    public static String JSON_BLOCK_ID = "block_id";
    public static String JSON_LEVEL_ID = "level_id";
    public static String JSON_DATASET_ID = "dataset_id";
    public static String JSON_COINS_GAINED = "coins_gained";
    public static String JSON_GAME_ID = "game_id";
     public const String DIALOG_FINISH_TITLE = "Please finish sorting!"; 
    public const String DIALOG_FINISH_MESSAGE = "Please sort all the items in to categories before finishing the game...";
     public const String DIALOG_FINISH_BTNTXT = "OK";
        public const String DIALOG_RESULTS_TITLE = "Sorting Results";
        public const String DIALOG_RESULTS_NUM_ERRORS = "Number of Errors: ";
        public const String DIALOG_RESULTS_EARNED_COINS = "Earned Coins: ";
        public const String DIALOG_RESULTS_BTNTXT_OK = "OK";
        public const String DIALOG_RESULTS_BTNTXT_CANCEL = "Cancel";
     public static String DIALOG_CONNECTION_FAIL_TITLE = "Connection Error!";
        public static String DIALOG_CONNECTION_FAIL_TEXT = "Connection to server is lost. What would you like to do now?";
        public static String DIALOG_BUTTON_CONNECTION_FAIL_QUIT = "Quit";
        public static String DIALOG_BUTTON_CONNECTION_FAIL_RETRY = "Retry";

        public static String DIALOG_TERMS_UNCHECKED_TITLE = "Terms and Conditions.";
        public static String DIALOG_TERMS_UNCHECKED_MSG = "Please agree with terms and conditions before continuing.";
        public static String DIALOG_BUTTON_OK = "OK";

        public static String INSTRUCTION_0 = "Goal of the game is to sort items correctly with minimum number of queries.";
        public static String INSTRUCTION_1 = "Drag the big yellow square to lab to query it's class";
        public static String INSTRUCTION_2 = "Drag the small blue circle to lab to query it's class";
        public static String INSTRUCTION_3 = "Now you already know classes of 2 objects, put rest of the circles and squares in classes which they belong to according to your perception.";
        public static String INSTRUCTION_4 = "Click on Finish button to know the result";
        public static String FINISH_STATEMENT = "Big objects belong to Class 1 and Small Objects belong to Class 2";
   //action
    public const int ACTION_CLICK = 1;
    public const int ACTION_RELEASE = 2;

   //actor
    public const int ACTOR_USER = 0;
    public const int ACTOR_LAB = 1;

   //Marker path
    public const string MARKERS_PATH = "markers/";
    public const string TAG_LAB_SEARCHED = "labsearched";

    /// <summary>
    /// Animator trigger name; the coin-loss methods in the drag scripts set the same string written
    /// out literally.
    /// </summary>
    public const string TRIGGER_COINLOSS = "fadoutTrigger";

    public const string TEXT_FILES_PATH = "text/";
    public const string TEXT_FILE_FIRSTNAMES = "fnames_us";
    public const string TEXT_FILE_LASTNAMES = "lnames_us";
  
  public const string SERVER_NOT_CONNECTED = "Server not connected";
  public const string SERVER_CONNECTED = "Server connected";
  public const string DEMO_TAG_MOVE_ENABLE = "Move_Enable";
  public const string DEMO_TAG_MOVE_DISABLE = "Move_Disable";

    /// <summary>
    /// Maps an area name to its code with a switch. Any other name, such as "Canvas", gives -1.
    /// </summary>
    public static int getTagbyCat(string cat)
    {
        switch (cat)
        {
            case CATEGORY_1s:
                return CATEGORY_1;
            case CATEGORY_2s:
                return CATEGORY_2;
            case UNSORTEDs:
                return UNSORTED;
            case LABORATORYs:
                return LABORATORY;
        }
        return -1;
    }

    public static int getIntbyImageName(string imgname)
    {
        // Reads the two characters at index 4 and 5 as the number, so characters "07" there give
        // 7. A name shorter than six characters makes Substring throw, and non-digits make
        // int.Parse throw.
        string numberText = imgname.Substring(4, 2);
        return int.Parse(numberText);
    }

    public static int getIntbyImageNameLevels(string imgname)
    {
        // Parses everything after the first underscore. For "ab_12", pos is 2, len is 5-2-1=2 and
        // Substring(3,2) gives 12. With no underscore, pos is -1, len is the full length, and the
        // whole name is parsed.
        int pos = imgname.IndexOf('_');
        int len = imgname.Length-pos-1;
        string numberText = imgname.Substring(pos + 1, len);
        return int.Parse(numberText);
    }


    /// <summary>
    /// Reverse of the area codes; an unknown code returns string.Empty.
    /// </summary>
    public static string getCatStringbyInt(int catint)
    {
        if (catint == CATEGORY_1)
            return CATEGORY_1s;
        if (catint == CATEGORY_2)
            return CATEGORY_2s;
        if (catint == LABORATORY)
            return LABORATORYs;
        if (catint == UNSORTED)
            return UNSORTEDs;
        return string.Empty;

    }

    /// <summary>
    /// Same mapping as getTagbyCat, written as if tests; unknown names give -1.
    /// </summary>
    public static int getCatIntbyString(string catstr)
    {
        if (catstr == CATEGORY_1s)
            return CATEGORY_1;
        if (catstr == CATEGORY_2s)
            return CATEGORY_2;
        if (catstr == LABORATORYs)
            return LABORATORY;
        if (catstr == UNSORTEDs)
            return UNSORTED;
        return -1;
     }

    /// <summary>
    /// Linear search of GlobalVariablesManager.specimenObjects by exact imageName. When nothing
    /// matches, the loop runs out and returns i, which then equals the number of items searched.
    /// </summary>
    internal static int getobjectIdxbyImageNameLevels(string spriteName)
    {
        int i=0;
        foreach(SpecimenObject so in GlobalVariablesManager.specimenObjects)
        {
            if (so.imageName.Equals(spriteName))
                return i;
            i++;
        }
        return i;
    }
}
