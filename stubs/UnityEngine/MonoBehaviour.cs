// Stand-in for the Unity engine: script behaviours, their Awake and Start, and coroutines.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        static List<IEnumerator> coroutines = new List<IEnumerator>();
        bool awoken;
        bool started;

        // Runs up to the first yield now; the rest goes on one step a frame.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                coroutines.Add(routine);
            }
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awoken = false;
            copy.started = false;
            return copy;
        }

        void Call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>
        /// One frame: Awake and Start for the behaviours that have become active, then one step of
        /// each coroutine. Says whether anything ran.
        /// </summary>
        internal static bool RunFrame()
        {
            bool ran = false;
            List<MonoBehaviour> fresh;
            while ((fresh = Active().Where(behaviour => !behaviour.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in fresh.Where(behaviour => !behaviour.awoken))
                {
                    behaviour.awoken = true;
                    behaviour.Call("Awake");
                }
                foreach (MonoBehaviour behaviour in fresh.Where(behaviour => behaviour.gameObject.activeInHierarchy))
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
                ran = true;
            }
            foreach (IEnumerator routine in coroutines.ToList())
            {
                if (!routine.MoveNext())
                {
                    coroutines.Remove(routine);
                }
                ran = true;
            }
            return ran;
        }

        internal static void StopAllCoroutinesOfScene()
        {
            coroutines.Clear();
        }

        static IEnumerable<MonoBehaviour> Active()
        {
            return GameObject.sceneObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<MonoBehaviour>();
        }
    }
}
