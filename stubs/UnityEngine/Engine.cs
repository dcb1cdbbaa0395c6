/*
 * Stand-in for Unity: the player loop that Unity keeps inside the engine. It runs frames on game
 * time, a fixed frame time and never the wall clock, and hands the player's presses and taps to
 * the objects, as Unity's input does.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static double now;
        internal static int frames;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(GameObject target, double at)> doomed = new List<(GameObject, double)>();

        public static IEnumerable<GameObject> roots => objects.Where(o => o.transform.parent == null);

        // One frame: Awake and then Start for new scripts, Update, coroutines, delayed Destroy.
        public static void Frame()
        {
            now += Time.deltaTime;
            frames++;
            foreach (MonoBehaviour b in Active().Where(b => !b.awoken)) { b.awoken = true; Send(b, "Awake"); }
            foreach (MonoBehaviour b in Active().Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in Active().Where(b => b.started)) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToArray()) if (c.frame < frames && now >= c.wakeAt && coroutines.Contains(c)) Step(c);
            foreach (var d in doomed.ToArray().Where(d => now >= d.at))
            {
                doomed.Remove(d);
                d.target.destroyed = true;
                d.target.transform.parent?.children.Remove(d.target.transform);
                objects.Remove(d.target);
                behaviours.RemoveAll(b => b.gameObject == d.target);
            }
        }

        public static void Run(float seconds)
        {
            for (double end = now + seconds; now + Time.deltaTime / 2 < end;) Frame();
        }

        // The n-th (from 1) active object of that name that a player can tap: it holds a Button.
        public static GameObject Find(string name, int n = 1) =>
            objects.Where(o => o.name == name && o.activeInHierarchy && o.GetComponent<Button>() != null).ElementAtOrDefault(n - 1);

        public static void Press(GameObject target)
        {
            target.SendMessage("OnPointerDown", new PointerEventData());
            target.SendMessage("OnMouseDown");
        }

        public static void Release(GameObject target)
        {
            target.SendMessage("OnPointerUp", new PointerEventData());
            target.SendMessage("OnMouseUp");
        }

        public static void Tap(GameObject target)
        {
            Press(target);
            Release(target);
            Button button = target.GetComponent<Button>();
            if (button.interactable) button.onClick.Invoke();
        }

        internal static void Destroy(Object target, float t) => doomed.Add(((GameObject)target, now + t));

        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(System.Collections.IEnumerator routine) => coroutines.RemoveAll(c => c.routine == routine);

        // Runs a coroutine to its next yield; it waits at least a frame, WaitForSeconds its game time.
        static void Step(Coroutine c)
        {
            c.frame = frames;
            if (!c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext()) coroutines.Remove(c);
            else c.wakeAt = now + (c.routine.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        static MonoBehaviour[] Active() => behaviours.Where(b => b.gameObject.activeInHierarchy).ToArray();

        // Calls the script's method of that name, if it has one, with the value if it takes one.
        internal static void Send(MonoBehaviour b, string message, object value = null)
        {
            MethodInfo method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }
}
