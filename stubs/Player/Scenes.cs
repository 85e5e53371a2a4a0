// Stand-in for the Unity player: the four scenes, built as their scene files would set them.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    public static void Register()
    {
        SceneManager.scenes["scene_start_02"] = StartMenu;
        SceneManager.scenes["scene_levels"] = Levels;
        SceneManager.scenes["scene_001"] = Round;
        SceneManager.scenes["scene_intro"] = Intro;
    }

    static void StartMenu()
    {
        Transform canvas = Add<RectTransform>("Canvas", null);
        Add<TextMeshProUGUI>("Text_Username", canvas, 0, 4);
        StartMenuScreen menu = Add<StartMenuScreen>("StartMenu", null);
        AddButton("Button_Play", canvas, menu.PlayButtonClick, 0, 1);
        AddButton("Button_Tutorial", canvas, menu.TutorialButtonClick, 0, 0);
        AddButton("Button_Quit", canvas, menu.QuitButtonClick, 0, -1);

        DialogManager dialogManager = Add<DialogManager>("DialogManager", null);
        Transform dialogBox = Add<RectTransform>("DialogBox", canvas, 0, -4);
        dialogManager.animator = dialogBox.gameObject.AddComponent<Animator>();
        dialogManager.nameText = Add<TextMeshProUGUI>("Text_DialogName", dialogBox, 0, 1);
        dialogManager.dialogText = Add<TextMeshProUGUI>("Text_Dialog", dialogBox, 0, 0);
        AddButton("Button_Next", dialogBox, dialogManager.DisplayNextSentence, 0, -1);
        DialogTrigger trigger = Add<DialogTrigger>("DialogTrigger", null);
        trigger.dialog = new Dialog { name = "Help", sentences = new string[] { Constants.INSTRUCTION_0, Constants.INSTRUCTION_4 } };
        AddButton("Button_Help", canvas, trigger.TriggerDialog, 4, 4);
    }

    static void Levels()
    {
        Transform canvas = Add<RectTransform>("Canvas", null);
        LoadLevelsScreen levels = Add<LoadLevelsScreen>("LevelsScreen", null);
        UnityAction[] clicks = { levels.ButtonClick_E1, levels.ButtonClick_E2, levels.ButtonClick_E3,
                                 levels.ButtonClick_M1, levels.ButtonClick_M2, levels.ButtonClick_M3,
                                 levels.ButtonClick_H1, levels.ButtonClick_H2, levels.ButtonClick_H3 };
        for (int i = 0; i < 9; i++)
        {
            Transform button = AddButton("Button_" + "EMH"[i / 3] + "_" + (i % 3 + 1), canvas, clicks[i], i % 3 * 3, -(i / 3) * 3).transform;
            Add<Image>("Image_Levels", button);
            Add<TextMeshProUGUI>("Game_Count", button);
            Add<TextMeshProUGUI>("Coins_Count", button);
        }
        AddButton("Button_Cancel", canvas, levels.ButtonClick_Cancel, -4, -8);
    }

    static void Round()
    {
        Transform canvas = Add<RectTransform>("Canvas", null);
        Add<parentUpdate>("Screen_Panel", canvas);
        Add<Text>("Coins", canvas, -8, 7).gameObject.AddComponent<parentUpdate>();
        Add<Animator>("FadingCoin", canvas, -8, 7);
        Add<TextMeshProUGUI>("Info_budget_left", canvas, -4, 7);
        Add<TextMeshProUGUI>("Info_bugs_sorted", canvas, 0, 7);
        Add<TextMeshProUGUI>("Info_finished_game", canvas, 4, 7);
        GameObject unsorted = AddBox("Unsorted", canvas, 0, 2, 8, 6);
        AddBox("Category_1", canvas, -6, -5, 6, 4);
        AddBox("Category_2", canvas, 6, -5, 6, 4);
        Add<parentUpdate>("Laboratory", canvas, 0, -5);
        GameObject controller = new GameObject("GameController");
        FinishGame finishGame = controller.AddComponent<FinishGame>();
        Button finish = AddButton("BtnEndGame", canvas, finishGame.Button_Click, 8, 7);
        finish.gameObject.AddComponent<parentUpdate>();
        Add<TextMeshProUGUI>("FinishButtonText", finish.transform);
        AddButton("Button_Cancel", canvas, finishGame.ButtonClick_Cancel, -8, -8);

        // The specimen prefab: outside the Canvas and inactive.
        GameObject specimen = new GameObject("Specimen", typeof(RectTransform), typeof(CanvasGroup), typeof(drag));
        Add<Image>("Image_Category", specimen.transform).enabled = false;
        Add<Image>("Image_Result", specimen.transform).enabled = false;
        Add<Image>("Image_Specimen", specimen.transform);
        specimen.SetActive(false);

        LoadSpecimen loadSpecimen = controller.AddComponent<LoadSpecimen>();
        loadSpecimen.ParentPanel = unsorted;
        loadSpecimen.specimenGO = specimen;
        controller.AddComponent<StartGame>();
    }

    static void Intro()
    {
        Transform canvas = Add<RectTransform>("Canvas", null);
        Add<Text>("TextInstructions", canvas, 0, 7);
        Add<Text>("Coins_Demo", canvas, -8, 7);
        Add<Animator>("FadingCoin", canvas, -8, 7);
        Transform uncat = Add<parentUpdateDemo>("Uncat", canvas, 0, 2).transform;
        string[] shapes = { "Image_cir_1", "Image_cir_2", "Image_cir_3", "Image_sq_1", "Image_sq_2", "Image_sq_3" };
        for (int i = 0; i < shapes.Length; i++)
        {
            CanvasGroup shape = Add<CanvasGroup>(shapes[i], uncat, -5 + 2 * i, 0);
            shape.gameObject.AddComponent<DragDemo>();
            Add<Image>("Image_Marker", shape.transform).enabled = false;
        }
        Add<parentUpdateDemo>("Lab", canvas, 0, -5);
        Add<parentUpdateDemo>("Cat1", canvas, -6, -5);
        Add<parentUpdateDemo>("Cat2", canvas, 6, -5);
        LoadDemo loadDemo = Add<LoadDemo>("DemoController", null);
        Button finish = AddButton("Button_intro_Finish", canvas, loadDemo.Demo_Finish_Button_Click, 8, 7);
        Add<TextMeshProUGUI>("FinishButtonText", finish.transform);
    }

    // A UI object with a RectTransform and the component T, placed under parent.
    static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
    {
        GameObject go = new GameObject(name, typeof(RectTransform), typeof(T));
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go.GetComponent<T>();
    }

    static Button AddButton(string name, Transform parent, UnityAction onClick, float x, float y)
    {
        Button button = Add<Button>(name, parent, x, y);
        button.onClick.AddListener(onClick);
        return button;
    }

    // A sized panel with a collider that takes drops.
    static GameObject AddBox(string name, Transform parent, float x, float y, float width, float height)
    {
        RectTransform box = Add<RectTransform>(name, parent, x, y);
        box.sizeDelta = new Vector2(width, height);
        box.gameObject.AddComponent<BoxCollider2D>();
        box.gameObject.AddComponent<parentUpdate>();
        return box.gameObject;
    }
}
