// Stand-in for the Unity player loop: the host's side of the engine. It registers and loads scenes,
// sends the script messages each frame, runs coroutines, and takes the input a player would give.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine {
	public static class Engine {
		/// <summary>Simulated seconds per frame.</summary>
		public const float Step = 1 / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static int activeScene = -1, pendingScene = -1, frameCount;
		static bool loading;
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static GameObject dragged;

		internal static IEnumerable<GameObject> Live() => objects.Where(g => g.live).ToList();

		/// <summary>Registers a scene; its build index is the order of registration.</summary>
		public static void AddScene(string name, Action build) => scenes.Add((name, build));

		/// <summary>Loads a scene now, as the player does with the first scene.</summary>
		public static void Load(string name) => LoadNow(scenes.FindIndex(s => s.name == name));

		/// <summary>Destroys every object, scene and coroutine, and starts time again.</summary>
		public static void Reset() {
			foreach (GameObject g in objects.ToList()) g.DestroyTree();
			objects.Clear();
			scenes.Clear();
			routines.Clear();
			activeScene = pendingScene = -1;
			frameCount = 0;
			Time.Reset();
			Input.held = false;
			Input.EndFrame();
			Application.quitRequested = false;
		}

		/// <summary>Makes an object tree a prefab: out of the scene, sent nothing, kept for Instantiate.</summary>
		public static GameObject Asset(GameObject root) {
			foreach (GameObject g in root.Tree()) g.asset = true;
			return root;
		}

		static void LoadNow(int index) {
			if (index < 0 || index >= scenes.Count) throw new ArgumentException("No scene " + index);
			foreach (GameObject g in objects.ToList())
				if (g.transform.parent == null && !g.keep && !g.asset) g.DestroyTree();
			activeScene = index;
			loading = true;
			try { scenes[index].build(); } finally { loading = false; }
			Activate(Live());
		}

		internal static void Created(GameObject root) {
			foreach (GameObject g in root.Tree()) if (!objects.Contains(g)) objects.Add(g);
			Activate(root.Tree().Where(g => g.live).ToList());
		}

		internal static void Activate(IEnumerable<GameObject> list) {
			foreach (GameObject g in list)
				foreach (Component c in g.components.ToList()) if (g.live) Activate(c);
		}

		/// <summary>Awake once, then OnEnable, as an object becomes active; deferred while a scene loads.</summary>
		internal static void Activate(Component c) {
			if (loading || !(c is Behaviour b)) return;
			if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
			if (b.enabled && !b.enabledSent && !b.destroyed && b.gameObject.live) { b.enabledSent = true; Send(b, "OnEnable"); }
		}

		internal static void Deactivate(GameObject g) {
			foreach (Behaviour b in g.components.OfType<Behaviour>()) Disable(b);
		}

		internal static void Disable(Behaviour b) {
			if (b.enabledSent) { b.enabledSent = false; Send(b, "OnDisable"); }
		}

		/// <summary>Calls the method of that name, private or inherited, if the script has one.</summary>
		internal static void Send(Component c, string message, params object[] args) {
			Type type = c.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo m)) {
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
				messages[(type, message)] = m;
			}
			try { m?.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		static List<Behaviour> Running(bool started) =>
			Live().SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.enabled && b.started == started).ToList();

		static void SendAll(string message, params object[] args) {
			foreach (Behaviour b in Running(true)) if (b.enabled && !b.destroyed && b.gameObject.live) Send(b, message, args);
		}

		/// <summary>One frame: Start, FixedUpdate, OnMouseDrag, Update, coroutines, audio, OnGUI, end of frame.</summary>
		public static void Frame() {
			frameCount++;
			Time.Advance(Step);
			Starts();
			SendAll("FixedUpdate");
			if (Input.down && Camera.main != null) dragged = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero).collider?.gameObject;
			if (Input.held && dragged != null && dragged.live)
				foreach (Behaviour b in dragged.components.OfType<Behaviour>().ToList()) Send(b, "OnMouseDrag");
			SendAll("Update");
			Resume(false);
			SendAll("OnAudioFilterRead", AudioSource.Mix(), 2);
			GUI.drawn.Clear();
			SendAll("OnGUI");
			Resume(true);
			if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; LoadNow(s); }
			Starts();
			Input.EndFrame();
			GUI.click = null;
		}

		/// <summary>Start for every script that became active and has not started; run at both ends of a frame.</summary>
		static void Starts() {
			for (List<Behaviour> fresh; (fresh = Running(false).Where(b => b.awoken).ToList()).Count > 0;)
				foreach (Behaviour b in fresh)
					if (!b.started && b.enabled && b.gameObject.live) { b.started = true; Send(b, "Start"); }
		}

		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

		public static void Wait(float seconds) => Frames((int)Math.Ceiling(seconds / Step - 1e-3));

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			var c = new Coroutine { owner = owner };
			c.stack.Push(routine);
			Run(c);
			if (!c.done) routines.Add(c);
			return c;
		}

		static void Run(Coroutine c) {
			while (c.stack.Count > 0) {
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { Debug.LogException(x); break; }
				if (!more) { c.stack.Pop(); continue; }
				if (e.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
				c.wait = e.Current;
				c.frame = frameCount;
				if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
				return;
			}
			c.done = true;
		}

		static void Resume(bool endOfFrame) {
			foreach (Coroutine c in routines.ToList()) {
				if (c.done || c.owner == null || !c.owner.gameObject.live) { routines.Remove(c); continue; }
				bool ready = c.wait is WaitForEndOfFrame ? endOfFrame : !endOfFrame && c.frame < frameCount && (
					c.wait is WaitForSeconds ? Time.time >= c.until :
					c.wait is WWW www ? www.isDone :
					c.wait is Coroutine other ? other.done : true);
				if (!ready) continue;
				Run(c);
				if (c.done) routines.Remove(c);
			}
		}

		/// <summary>Presses a key for one frame.</summary>
		public static void Key(KeyCode key) {
			Input.keys.Add(key);
			Frame();
		}

		/// <summary>Moves the mouse; held starts or ends a press of the left button.</summary>
		public static void Mouse(Vector3 position, bool held) {
			Input.mousePosition = position;
			Input.down |= held && !Input.held;
			Input.up |= !held && Input.held;
			Input.held = held;
		}

		/// <summary>Touches for the next frame.</summary>
		public static void Touch(params Touch[] touches) => Input.touches = touches;

		/// <summary>
		/// Clicks as the event system would: pointer handlers and Button.onClick on a UI object, a
		/// mouse press and release at the screen point of an object with a 2D collider, or the GUI
		/// button drawn in the last frame whose label starts with the name.
		/// </summary>
		public static bool Click(string name) {
			GameObject g = GameObject.Find(name);
			if (g == null) {
				var b = GUI.drawn.FirstOrDefault(d => d.button && d.text.StartsWith(name));
				if (b.text == null) { Debug.Log("Nothing to click: " + name); return false; }
				GUI.click = b.rect.center;
				Frame();
				return true;
			}
			if (g.GetComponent<Collider2D>() != null) {
				Vector3 p = Camera.main.WorldToScreenPoint(g.transform.position);
				Mouse(p, true);
				Frame();
				Mouse(p, false);
				Frame();
				return true;
			}
			var selectable = g.GetComponent<Selectable>();
			if (selectable != null && !selectable.interactable) return false;
			var data = new PointerEventData();
			foreach (var h in g.components.OfType<IPointerDownHandler>().ToList()) h.OnPointerDown(data);
			foreach (var h in g.components.OfType<IPointerUpHandler>().ToList()) h.OnPointerUp(data);
			(selectable as Button)?.onClick.Invoke();
			Frame();
			return true;
		}

		public static void Type(string name, string text) {
			GameObject.Find(name).GetComponent<InputField>().text = text;
			Frame();
		}

		public static void Slide(string name, float value) {
			GameObject.Find(name).GetComponent<Slider>().value = value;
			Frame();
		}

		public static void SetScreen(int width, int height) {
			Screen.width = width;
			Screen.height = height;
			Frame();
		}

		/// <summary>The active objects as a tree, with their texts and states, and the GUI drawn last.</summary>
		public static string Show() {
			var s = new StringBuilder("Scene " + SceneManagement.SceneManager.GetActiveScene().name + "\n");
			foreach (GameObject g in Live().Where(g => g.transform.parent == null)) Describe(g, 1, s);
			foreach (var d in GUI.drawn) s.Append($"  GUI {(d.button ? "button" : "label")} \"{d.text.Replace('\n', ' ')}\"\n");
			return s.ToString();
		}

		static void Describe(GameObject g, int depth, StringBuilder s) {
			s.Append(new string(' ', depth * 2)).Append(g.name);
			if (g.transform.localScale.x != 1) s.Append($" [scale {g.transform.localScale.x:0.##}]");
			foreach (Component c in g.components) {
				if (c is Behaviour b && !b.enabled) continue;
				string about = c switch {
					Text t => $"\"{t.text}\"",
					TextMesh t => $"\"{t.text}\"",
					InputField f => $"[input \"{f.text}\"]",
					Slider sl => $"[slider {sl.value:0.##}]",
					Image i when i.sprite != null => $"[{i.sprite.name}]",
					RawImage r when r.texture != null => $"[{r.texture.GetType().Name} {r.texture.width}x{r.texture.height}]",
					Button bt => bt.interactable ? "[button]" : "[button off]",
					Collider2D => "[button]",
					AudioSource a when a.isPlaying => "[playing]",
					_ => null
				};
				if (c is Graphic gr && gr.color != Color.white) about += $" [color {gr.color.r:0.##} {gr.color.g:0.##} {gr.color.b:0.##}]";
				if (about != null) s.Append(' ').Append(about.Trim());
			}
			s.Append('\n');
			foreach (Transform child in g.transform.children.ToList())
				if (child.gameObject.live) Describe(child.gameObject, depth + 1, s);
		}
	}
}
