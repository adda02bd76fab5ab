// Stand-in of the host program (what Unity's player does): boots a scene, runs the frame loop, delivers the typed
// commands as input and prints a text "screen". The launcher and the tests drive the game through it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        static readonly CultureInfo inv = CultureInfo.InvariantCulture;
        static GameObject joystick;

        // Points the stand-in at the resources and the save folder and loads the first scene.
        public static void Boot(string resources, string saveFolder, string scene = "Start")
        {
            Runtime.Reset();
            SynchronizationContext.SetSynchronizationContext(Runtime.context);
            Resources.root = resources;
            Resources.Reset();
            Application.persistentDataPath = saveFolder;
            PlayerPrefs.Reset();
            SceneManager.Reset();
            ClearInput();
            joystick = null;
            SceneManager.LoadScene(scene);
            Frames(1);
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Runtime.Frame();
                Input.down = Input.up = false;
            }
        }

        public static void Wait(float seconds) => Frames(Mathf.CeilToInt(seconds / Runtime.FrameTime - 1e-3f));

        // What the game logged since the last call.
        public static List<string> DrainLog()
        {
            var list = new List<string>();
            while (Runtime.log.TryDequeue(out var s)) list.Add(s);
            return list;
        }

        // Runs one typed command and returns what it printed followed by what the game logged.
        public static string Run(string line)
        {
            SynchronizationContext.SetSynchronizationContext(Runtime.context);
            var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string output = "";
            if (a.Length == 0) return "";
            try
            {
                switch (a[0])
                {
                    case "click": output = Click(string.Join(" ", a.Skip(1))); break;
                    case "drag": output = Drag(a[1], a[2]); break;
                    case "slider": output = SetSlider(a[1], float.Parse(a[2], inv)); break;
                    case "page": output = Page(a[1], int.Parse(a[2])); break;
                    case "joystick": Joystick(float.Parse(a[1], inv), float.Parse(a[2], inv)); break;
                    case "tap": Tap(new Vector2(float.Parse(a[1], inv), float.Parse(a[2], inv))); break;
                    case "wait": Wait(float.Parse(a[1], inv)); break;
                    case "screen": output = Screen(); break;
                    case "objects": output = Objects(); break;
                    default: output = "unknown command: " + a[0]; break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                output = "bad command: " + line;
            }
            var log = DrainLog();
            if (output != "") log.Insert(0, output.TrimEnd('\n'));
            return string.Join("\n", log);
        }

        #region input
        static void ClearInput()
        {
            Input.down = Input.up = Input.held = false;
        }

        static Vector2 Center(GameObject go) => go.transform is RectTransform rt ? rt.WorldRect.center : (Vector2)go.transform.position;

        static PointerEventData Pointer(Vector2 pos, GameObject over) => new PointerEventData(EventSystem.current)
        {
            position = pos,
            pointerCurrentRaycast = new RaycastResult { gameObject = over, worldPosition = pos }
        };

        // Asks every raycast filter drawn above the target; one that finds the point valid blocks the tap.
        static GameObject Blocker(GameObject target, Vector2 pos)
        {
            var order = UIObjects().ToList();
            int at = order.IndexOf(target);
            GameObject blocker = null;
            foreach (var go in order)
                foreach (var f in go.GetComponents<ICanvasRaycastFilter>())
                    if (f.IsRaycastLocationValid(pos, null) && order.IndexOf(go) > at && !target.transform.IsChildOf(go.transform)) blocker = go;
            return blocker;
        }

        static string Click(string name)
        {
            var go = FindUI(name);
            if (go == null) return "no active UI object named " + name;
            var pos = Center(go);
            Input.mouse = pos;
            Input.down = Input.held = true;
            var blocker = Blocker(go, pos);
            if (blocker == null) ExecuteEvents.Execute<IPointerDownHandler>(go, Pointer(pos, go), (h, d) => h.OnPointerDown(d));
            Frames(1);
            Input.up = true;
            Input.held = false;
            if (Blocker(go, pos) == null && blocker == null)
            {
                ExecuteEvents.Execute<IPointerUpHandler>(go, Pointer(pos, go), (h, d) => h.OnPointerUp(d));
                ExecuteEvents.Execute<IPointerClickHandler>(go, Pointer(pos, go), (h, d) => h.OnPointerClick(d));
            }
            Frames(1);
            return blocker == null ? "" : $"the tap on {name} was blocked by {blocker.name}";
        }

        static string Drag(string from, string to)
        {
            var a = FindUI(from);
            var b = FindUI(to);
            if (a == null || b == null) return "no active UI object named " + (a == null ? from : to);
            Vector2 p0 = Center(a), p1 = Center(b);
            Input.mouse = p0;
            Input.down = Input.held = true;
            ExecuteEvents.Execute<IPointerDownHandler>(a, Pointer(p0, a), (h, d) => h.OnPointerDown(d));
            ExecuteEvents.Execute<IBeginDragHandler>(a, Pointer(p0, a), (h, d) => h.OnBeginDrag(d));
            Frames(1);
            const int steps = 10;
            for (int i = 1; i <= steps; i++)
            {
                var p = Vector2.Lerp(p0, p1, i / (float)steps);
                var e = Pointer(p, i == steps ? b : null);
                e.delta = p - (Vector2)Input.mouse;
                Input.mouse = p;
                ExecuteEvents.Execute<IDragHandler>(a, e, (h, d) => h.OnDrag(d));
                Frames(1);
            }
            Input.up = true;
            Input.held = false;
            ExecuteEvents.Execute<IEndDragHandler>(a, Pointer(p1, b), (h, d) => h.OnEndDrag(d));
            ExecuteEvents.Execute<IPointerUpHandler>(a, Pointer(p1, b), (h, d) => h.OnPointerUp(d));
            Frames(1);
            return "";
        }

        static string SetSlider(string name, float value)
        {
            var s = FindUI(name)?.GetComponent<Slider>();
            if (s == null) return "no active slider named " + name;
            s.value = value;
            Frames(1);
            return "";
        }

        // A scroll-snap page: the component's ChangePage(int), found by name as the plugin declares it.
        static string Page(string name, int page)
        {
            var go = FindUI(name);
            var c = go?.GetComponents<Component>().FirstOrDefault(x => x.GetType().GetMethod("ChangePage") != null);
            if (c == null) return "no active scroll snap named " + name;
            c.GetType().GetMethod("ChangePage").Invoke(c, new object[] { page });
            Frames(1);
            return "";
        }

        // The on-screen stick: a press at its centre dragged toward (x, y) of its radius; 0 0 lets go.
        static void Joystick(float x, float y)
        {
            var stick = joystick != null && joystick.activeInHierarchy ? joystick
                : UIObjects().FirstOrDefault(g => g.GetComponents<Component>().Any(c => c.GetType().Name == "VariableJoystick"));
            if (stick == null) { Debug.Log("no joystick on screen"); return; }
            var rt = (RectTransform)stick.transform;
            var c = Center(stick);
            if (x == 0 && y == 0)
            {
                if (joystick != null) ExecuteEvents.Execute<IPointerUpHandler>(stick, Pointer(c, stick), (h, d) => h.OnPointerUp(d));
                joystick = null;
            }
            else
            {
                if (joystick == null) ExecuteEvents.Execute<IPointerDownHandler>(stick, Pointer(c, stick), (h, d) => h.OnPointerDown(d));
                joystick = stick;
                var p = c + new Vector2(x, y) * (rt.WorldRect.width / 2);
                ExecuteEvents.Execute<IDragHandler>(stick, Pointer(p, stick), (h, d) => h.OnDrag(d));
            }
            Frames(1);
        }

        static void Tap(Vector2 pos)
        {
            foreach (var f in UIObjects().SelectMany(g => g.GetComponents<ICanvasRaycastFilter>()).ToList()) f.IsRaycastLocationValid(pos, null);
            Input.mouse = pos;
            Input.down = Input.held = true;
            Frames(1);
            Input.up = true;
            Input.held = false;
            Frames(1);
        }
        #endregion

        #region screen
        static bool IsRootCanvas(GameObject go)
        {
            var c = go.GetComponent<Canvas>();
            return c != null && (go.transform.parent == null || go.transform.parent.GetComponentInParent<Canvas>() == null);
        }

        // Active UI objects in drawing order.
        static IEnumerable<GameObject> UIObjects()
        {
            foreach (var root in Runtime.AllActive().Where(IsRootCanvas).ToList())
                foreach (var go in Tree(root)) yield return go;
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var c in go.transform.m_Children.ToArray())
                if (c.gameObject.activeSelf)
                    foreach (var x in Tree(c.gameObject)) yield return x;
        }

        static string Path(GameObject go) => go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;

        // The active UI object of a name or of a path ending ("GroupDay3/btnDay"); the topmost that handles input.
        public static GameObject FindUI(string name)
        {
            var all = UIObjects().Where(g => g.name == name || Path(g).EndsWith("/" + name)).ToList();
            return all.LastOrDefault(g => g.GetComponentInParent<IEventSystemHandler>() != null) ?? all.LastOrDefault();
        }

        public static string Screen()
        {
            var sb = new StringBuilder();
            foreach (var root in Runtime.AllActive().Where(IsRootCanvas).ToList())
                foreach (Transform view in root.transform)
                {
                    if (!view.gameObject.activeSelf) continue;
                    sb.Append("== ").Append(view.name).Append('\n');
                    foreach (var go in Tree(view.gameObject)) Describe(go, sb);
                }
            return sb.ToString();
        }

        static void Describe(GameObject go, StringBuilder sb)
        {
            var parts = new List<string>();
            foreach (var c in go.GetComponents<Behaviour>().Where(c => c.enabled))
                switch (c)
                {
                    case Text t: if (t.text != "") parts.Add("\"" + t.text.Replace("\n", " ") + "\""); break;
                    case Image i: parts.Add("[" + (i.sprite != null ? i.sprite.name : "-") + (i.type == Image.Type.Filled ? " " + i.fillAmount.ToString("0.00", inv) : "") + "]"); break;
                    case RawImage r: parts.Add("[" + (r.texture != null ? r.texture.name : "-") + "]"); break;
                    case Button b: parts.Add(b.interactable ? "(button)" : "(button, disabled)"); break;
                    case Toggle t: parts.Add(t.isOn ? "(toggle on)" : "(toggle off)"); break;
                    case Slider s: parts.Add("(slider " + s.value.ToString("0.00", inv) + ")"); break;
                }
            if (parts.Count > 0) sb.Append("  ").Append(go.name).Append(' ').Append(string.Join(" ", parts)).Append('\n');
        }

        public static string Objects()
        {
            var sb = new StringBuilder();
            foreach (var root in Runtime.roots.Where(r => r.activeInHierarchy && !IsRootCanvas(r)).ToList())
                Object3D(root.transform, 0, sb);
            return sb.ToString();
        }

        static void Object3D(Transform t, int depth, StringBuilder sb)
        {
            if (t is RectTransform || t.GetComponent<Canvas>() != null) return;
            sb.Append(new string(' ', depth * 2)).Append(t.name).Append(' ').Append(t.position.ToString());
            var mat = t.GetComponent<Renderer>()?.sharedMaterial;
            if (mat != null && mat.values.TryGetValue("_MainTex", out var tex) && tex is Texture tx) sb.Append(" [").Append(tx.name).Append(']');
            sb.Append('\n');
            foreach (var c in t.m_Children.ToArray())
                if (c.gameObject.activeSelf) Object3D(c, depth + 1, sb);
        }
        #endregion
    }
}
