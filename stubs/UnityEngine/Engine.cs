// Stand-in for the Unity engine: the application, input, camera, resources, log and 2D parts.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string version { get { return "0.1"; } }

        // Where the player file goes; a run may point it at another folder.
        public static string persistentDataPath = Directory.GetCurrentDirectory();

        public static bool quitRequested { get; private set; }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Input
    {
        // The player puts the pointer where a drag goes.
        public static Vector3 mousePosition;
        public static bool multiTouchEnabled = true;
    }

    public class Camera : Behaviour
    {
        public static Camera main = new Camera();

        // Screen and world share units.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        // Loads from the Resources folder beside the program; null when the file is missing.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            return File.Exists(file) ? new Sprite { name = Path.GetFileName(path) } as T : null;
        }
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size;

        public Bounds bounds { get { return new Bounds(transform.position, new Vector3(size.x, size.y, 0f)); } }
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }
    }

    public class Collision2D
    {
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines)
        {
        }
    }
}
