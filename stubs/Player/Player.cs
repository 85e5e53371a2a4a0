// Stand-in for the Unity player: loads the start scene, then turns typed commands into clicks,
// drags and popup presses, runs the frames they cause and prints the screen.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    const string Usage = "commands: click NAME | drag ITEM TARGET | popup LABEL | show [NAME] | quit";

    public static void Main()
    {
        Start();
        Console.WriteLine(Usage);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("scene_start_02");
        SceneManager.RunFrames();
    }

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : string.Empty;
        if (command == "click" && words.Length == 2)
        {
            Click(words[1]);
        }
        else if (command == "drag" && words.Length == 3)
        {
            Drag(words[1], words[2]);
        }
        else if (command == "popup" && words.Length >= 2)
        {
            string label = string.Join(" ", words.Skip(1));
            if (!MNPopup.Press(label))
            {
                Console.WriteLine("No popup button " + label);
            }
        }
        else if (command == "show")
        {
            Show(words.Length > 1 ? words[1] : null);
        }
        else
        {
            Console.WriteLine(Usage);
        }
        SceneManager.RunFrames();
    }

    static void Click(string name)
    {
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null)
        {
            Console.WriteLine("No active button " + name);
            return;
        }
        button.onClick.Invoke();
    }

    // ITEM is an object's name or the sprite it shows; the drag goes to the object that handles it.
    static void Drag(string itemName, string targetName)
    {
        GameObject item = GameObject.sceneObjects.FirstOrDefault(go => go.activeInHierarchy
            && (go.name == itemName || go.GetComponent<Image>()?.sprite?.name == itemName));
        while (item != null && item.GetComponent<IBeginDragHandler>() == null)
        {
            item = item.transform.parent?.gameObject;
        }
        GameObject target = GameObject.Find(targetName);
        if (item == null || target == null)
        {
            Console.WriteLine(item == null ? "Nothing to drag: " + itemName : "No target " + targetName);
            return;
        }
        PointerEventData eventData = new PointerEventData();
        Input.mousePosition = target.transform.position;
        item.GetComponent<IBeginDragHandler>().OnBeginDrag(eventData);
        item.GetComponent<IDragHandler>()?.OnDrag(eventData);
        // Only the target's own drop handler is called; Unity hands a drop to the nearest object
        // with a handler, going up from the one under the pointer, so here a target without one
        // ends the drop.
        target.GetComponent<IDropHandler>()?.OnDrop(eventData);
        item.GetComponent<IEndDragHandler>()?.OnEndDrag(eventData);
    }

    static void Show(string name)
    {
        Console.WriteLine("== " + SceneManager.loadedScene + (MNPopup.shown == null ? string.Empty : " | popup: " + MNPopup.shown.title + " | " + MNPopup.shown.message));
        foreach (GameObject go in name == null ? GameObject.sceneObjects.Where(go => go.transform.parent == null) : GameObject.sceneObjects.Where(go => go.name == name).Take(1))
        {
            Show(go, 0);
        }
    }

    static void Show(GameObject go, int depth)
    {
        if (!go.activeInHierarchy)
        {
            return;
        }
        string line = new string(' ', 2 * depth) + go.name;
        string text = go.GetComponent<Text>()?.text ?? go.GetComponent<TMP_Text>()?.text;
        if (text != null)
        {
            line += " \"" + text.Replace("\n", "\\n") + "\"";
        }
        Image image = go.GetComponent<Image>();
        if (image != null)
        {
            line += " [" + (image.sprite?.name ?? "no sprite") + (image.enabled ? "]" : ", disabled]");
        }
        Graphic graphic = go.GetComponent<Graphic>();
        if (graphic != null && graphic.color.a < 1f)
        {
            line += " alpha " + graphic.color.a;
        }
        if (go.tag != "Untagged")
        {
            line += " #" + go.tag;
        }
        Animator animator = go.GetComponent<Animator>();
        if (animator != null && animator.parameters.Count > 0)
        {
            line += " {" + string.Join(", ", animator.parameters.Select(p => p.Key + "=" + p.Value)) + "}";
        }
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Show(go.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}
