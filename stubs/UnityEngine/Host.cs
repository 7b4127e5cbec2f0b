// Stand-in for the engine's player loop and for the device's touch screen and renderer: runs frames
// (Start, Update, coroutines, Invoke, tickers such as tweens, end of frame, deferred destroys) and
// reads console commands (screen, click, drag, wait, pause, resume, quit), each followed by 1 s of
// frames. Tests call the same methods in-process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        internal class PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float due, repeat;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        private static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        private static readonly List<KeyValuePair<int, Action>> nextFrame = new List<KeyValuePair<int, Action>>();
        internal static readonly List<WWW> requests = new List<WWW>();

        /// <summary>Exceptions thrown by game code during messages, logged as the engine logs them.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static int frameCount { get; private set; }
        /// <summary>Stand-ins with static state clear it here.</summary>
        public static event Action OnReset;

        public static void AddTicker(Func<bool> tick) { tickers.Add(tick); }
        public static void NextFrame(Action action) { nextFrame.Add(new KeyValuePair<int, Action>(frameCount, action)); }

        internal static void LogException(Exception e)
        {
            exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        /// <summary>Destroys every object and clears all engine state (tests start from here).</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) Lifecycle.DestroyNow(root);
            roots.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear(); tickers.Clear(); nextFrame.Clear(); requests.Clear();
            exceptions.Clear();
            Resources.ClearCache();
            SceneManagement.SceneManager.pending = null;
            Time.time = 0; Time.timeScale = 1; frameCount = 0;
            Application.targetFrameRate = -1;
            PlayerPrefs.Reload();
            if (OnReset != null) OnReset();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            c.waitingFor = null;
            while (!c.done && c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator) { c.stack.Push((IEnumerator)current); continue; }
                WaitForSeconds wait = current as WaitForSeconds;
                if (wait != null) c.resumeAt = Time.time + wait.seconds;
                bool special = current is YieldInstruction || current is WWW;
                c.waitingFor = special ? current : frameCount;
                return;
            }
            c.done = true;
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.waitingFor;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is int) return (int)w < frameCount;
            if (w is WaitForSeconds) return Time.time >= c.resumeAt - 1e-4f;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is WWW) return ((WWW)w).isDone;
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy) c.done = true;
                if (!c.done && Ready(c, endOfFrame)) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
        {
            invokes.Add(new PendingInvoke { target = target, method = method, due = Time.time + time, repeat = repeat });
        }

        private static IEnumerable<Behaviour> LiveBehaviours()
        {
            foreach (GameObject root in roots.ToArray())
                foreach (Transform t in root.transform.SelfAndDescendants())
                {
                    if (!t.gameObject.activeInHierarchy) continue;
                    foreach (Component c in t.gameObject.components.ToArray())
                    {
                        Behaviour b = c as Behaviour;
                        if (b != null && !b.destroyed && b.awakened && b.enabled) yield return b;
                    }
                }
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            // This loop stalls the frame for up to 10 s of wall-clock time until every pending WWW
            // is done. Unity never stalls a frame on a download and keeps running frames while the
            // request is pending.
            DateTime limit = DateTime.Now.AddSeconds(10);
            while (requests.Any(r => !r.isDone) && DateTime.Now < limit) System.Threading.Thread.Sleep(5);
            requests.RemoveAll(r => r.isDone);

            frameCount++;
            Time.time += Time.deltaTime;
            foreach (Behaviour b in LiveBehaviours().ToList())
            {
                if (!b.started && b is MonoBehaviour && !b.destroyed) { b.started = true; Lifecycle.Call(b, "Start"); }
            }
            foreach (Behaviour b in LiveBehaviours().ToList())
            {
                if (b.started && !b.destroyed && b.isActiveAndEnabled) Lifecycle.Call(b, "Update");
            }
            RunCoroutines(false);
            foreach (PendingInvoke i in invokes.ToArray())
            {
                if (Time.time < i.due - 1e-4f || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.due += i.repeat; else invokes.Remove(i);
                if (i.target == null) { invokes.Remove(i); continue; }
                Lifecycle.Call(i.target, i.method);
            }
            foreach (KeyValuePair<int, Action> a in nextFrame.ToArray())
            {
                if (a.Key >= frameCount) continue;
                nextFrame.Remove(a);
                try { a.Value(); } catch (Exception e) { LogException(e); }
            }
            foreach (Func<bool> tick in tickers.ToArray())
            {
                bool keep;
                try { keep = tick(); } catch (Exception e) { LogException(e); keep = false; }
                if (!keep) tickers.Remove(tick);
            }
            RunCoroutines(true);
            while (destroyQueue.Count > 0)
            {
                Object[] queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queue) Lifecycle.DestroyNow(o);
            }
            SceneManagement.SceneManager.LoadPending();
        }

        public static void Wait(float seconds)
        {
            float end = Time.time + seconds - 1e-4f;
            do Frame(); while (Time.time < end);
        }

        /// <summary>The scene object at a path such as "Canvas/Login/ButtonPlay", or null.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split(new[] { '/' }, 2);
            foreach (GameObject root in roots.ToArray())
            {
                if (root.destroyed || root.name != parts[0]) continue;
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        public static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        /// <summary>A tap: pointer down, up and click, each sent to the first handler from the target upward.</summary>
        public static void Click(string path)
        {
            // Unity picks the pointer target by raycasting a screen position against whatever is
            // drawn on top. Here the caller names the object, and Visible only checks that it is
            // active in the hierarchy, so an object hidden behind another can still be clicked.
            GameObject go = Visible(path);
            EventSystems.PointerEventData data = new EventSystems.PointerEventData(go);
            GameObject down = EventSystems.ExecuteEvents.Send<EventSystems.IPointerDownHandler>(go, h => h.OnPointerDown(data));
            EventSystems.ExecuteEvents.Send<EventSystems.IPointerUpHandler>(down ?? go, h => h.OnPointerUp(data));
            EventSystems.ExecuteEvents.Send<EventSystems.IPointerClickHandler>(go, h => h.OnPointerClick(data));
        }

        /// <summary>A swipe: down on the first object, enter on each next, up on the last.</summary>
        public static void Drag(params string[] paths)
        {
            GameObject first = Visible(paths[0]);
            EventSystems.PointerEventData data = new EventSystems.PointerEventData(first);
            // Only pointer down, exit/enter and up are sent here. Unlike Unity's EventSystem, no
            // IBeginDragHandler, IDragHandler, IEndDragHandler or IDropHandler call happens during
            // the swipe.
            GameObject down = EventSystems.ExecuteEvents.Send<EventSystems.IPointerDownHandler>(first, h => h.OnPointerDown(data));
            GameObject last = first;
            foreach (string path in paths.Skip(1))
            {
                GameObject next = Visible(path);
                EventSystems.ExecuteEvents.Send<EventSystems.IPointerExitHandler>(last, h => h.OnPointerExit(data));
                data.pointerEnter = next;
                EventSystems.ExecuteEvents.Send<EventSystems.IPointerEnterHandler>(next, h => h.OnPointerEnter(data));
                last = next;
            }
            EventSystems.ExecuteEvents.Send<EventSystems.IPointerUpHandler>(down ?? last, h => h.OnPointerUp(data));
        }

        private static GameObject Visible(string path)
        {
            GameObject go = Find(path);
            if (go == null || !go.activeInHierarchy) throw new ArgumentException("nothing visible at " + path);
            return go;
        }

        public static void Pause(bool paused)
        {
            foreach (Behaviour b in LiveBehaviours().ToList()) Lifecycle.Call(b, "OnApplicationPause", paused);
        }

        /// <summary>Every visible object that shows something, one line each.</summary>
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in roots.ToArray())
                foreach (Transform t in root.transform.SelfAndDescendants())
                {
                    GameObject go = t.gameObject;
                    if (!go.activeInHierarchy) continue;
                    List<string> shown = new List<string>();
                    foreach (Component c in go.components)
                    {
                        Behaviour b = c as Behaviour;
                        if (b == null || !b.enabled) continue;
                        string s = UI.Graphic.Describe(b);
                        if (!string.IsNullOrEmpty(s)) shown.Add(s);
                    }
                    if (shown.Count > 0) sb.Append(PathOf(go)).Append("  ").Append(string.Join("  ", shown)).Append('\n');
                }
            return sb.ToString();
        }

        /// <summary>Runs one console command, then 1 s of frames. Returns false on quit.</summary>
        public static bool Command(string line, TextWriter output)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            try
            {
                switch (words[0])
                {
                    case "quit": return false;
                    case "screen": output.Write(Screen()); break;
                    case "click": Click(string.Join(" ", words.Skip(1))); break;
                    case "drag": Drag(words.Skip(1).ToArray()); break;
                    case "wait": Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                    case "pause": Pause(true); break;
                    case "resume": Pause(false); break;
                    default: output.WriteLine("unknown command: " + words[0]); return true;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
            {
                output.WriteLine(e.Message);
            }
            Wait(1);
            return true;
        }

        /// <summary>The console: one command a line until quit or the end of input.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            Wait(1);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (!Command(line, output)) break;
                output.Flush();
            }
        }
    }
}
