// Stand-in for the Unity engine's rendering, camera, 2D physics, GUI, camera-device and Android
// parts. Nothing is drawn: sizes, bounds, hits and images are computed as the engine would.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine {
	public class Material {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		Material ownMaterial;
		public Material material => ownMaterial ??= new Material();
		public string sortingLayerName = "Default";
		public int sortingLayerID, sortingOrder;
		/// <summary>
		/// A zero-size box at the object's position; in Unity a MeshRenderer's bounds enclose its
		/// mesh in world space.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;

		/// <summary>The sprite's rectangle in units, placed by its pivot, scaled by the object's lossy scale.</summary>
		public override Bounds bounds {
			get {
				if (sprite == null) return base.bounds;
				// Applies scale but not rotation, while Unity's renderer bounds are the
				// world-aligned box around the rotated sprite.
				Vector3 s = transform.lossyScale;
				float u = sprite.pixelsPerUnit, w = sprite.rect.width / u * s.x, h = sprite.rect.height / u * s.y;
				Vector3 center = transform.position + new Vector3((0.5f - sprite.pivot.x / sprite.rect.width) * w, (0.5f - sprite.pivot.y / sprite.rect.height) * h);
				return new Bounds(center, new Vector3(Math.Abs(w), Math.Abs(h)));
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component {
		public string text = "";
		public float characterSize = 1;
		public Color color = Color.white;
	}

	public class Mesh : Object {
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Sprite : Object {
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// <summary>In pixels from the rectangle's bottom left.</summary>
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
			new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture?.name };
	}

	public class Texture : Object {
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture2D : Texture {
		public TextureFormat format { get; private set; }
		byte[] pixels;

		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true) {
			this.width = width;
			this.height = height;
			this.format = format;
			pixels = new byte[width * height * 4];
		}

		/// <summary>
		/// Takes only width and height from the PNG header and leaves the pixels blank, where Unity
		/// decodes the picture.
		/// </summary>
		internal static Texture2D FromPng(byte[] png) =>
			new Texture2D(ReadInt(png, 16), ReadInt(png, 20));

		static int ReadInt(byte[] b, int at) => b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];

		/// <summary>Reads the stand-in screen, which is blank (black), into the texture at x, y; a rect past the screen or the texture reads nothing.</summary>
		public void ReadPixels(Rect source, int x, int y) {
			if (source.x < 0 || source.y < 0 || source.xMax > Screen.width || source.yMax > Screen.height || x + source.width > width || y + source.height > height) {
				Debug.LogError("Trying to read pixels out of bounds");
				return;
			}
			for (int row = y; row < y + (int)source.height; row++)
				for (int col = x; col < x + (int)source.width; col++) {
					int i = (row * width + col) * 4;
					pixels[i] = pixels[i + 1] = pixels[i + 2] = 0;
					pixels[i + 3] = 255;
				}
		}

		public void Apply() { }

		/// <summary>A real PNG: RGBA rows, top row first, deflated, with CRCs.</summary>
		public byte[] EncodeToPNG() {
			var raw = new MemoryStream();
			for (int row = height - 1; row >= 0; row--) {
				raw.WriteByte(0);
				raw.Write(pixels, row * width * 4, width * 4);
			}
			var z = new MemoryStream();
			using (var deflate = new ZLibStream(z, CompressionLevel.Optimal)) raw.WriteTo(deflate);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			WriteInt(header, 0, width);
			WriteInt(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data) {
			var b = new byte[data.Length + 12];
			WriteInt(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < b.Length - 4; i++) {
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			WriteInt(b, b.Length - 4, (int)~crc);
			s.Write(b);
		}
	}

	public struct WebCamDevice {
		public string name;
		public bool isFrontFacing;
	}

	/// <summary>A stand-in camera device: one front-facing camera that shows nothing.</summary>
	public class WebCamTexture : Texture {
		public static WebCamDevice[] devices => new[] { new WebCamDevice { name = "Stand-in Front Camera", isFrontFacing = true } };
		public bool isPlaying { get; private set; }
		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight) {
			// Takes the requested size at once; in Unity the texture reports a small placeholder
			// size until the device sends frames, and the device may choose another resolution.
			width = requestedWidth;
			height = requestedHeight;
		}
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	/// <summary>An orthographic camera looking along +z.</summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5, nearClipPlane = 0.3f, farClipPlane = 1000;
		public static Camera main => Engine.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

		float UnitsPerPixel => 2 * orthographicSize / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), Vector3.forward);
	}

	public static class GeometryUtility {
		/// <summary>Left, right, bottom, top, near and far planes; normals point inward.</summary>
		public static Plane[] CalculateFrustumPlanes(Camera camera) {
			Vector3 c = camera.transform.position;
			float h = camera.orthographicSize, w = h * Screen.width / Screen.height;
			return new[] {
				new Plane(new Vector3(1, 0, 0), -(c.x - w)), new Plane(new Vector3(-1, 0, 0), c.x + w),
				new Plane(new Vector3(0, 1, 0), -(c.y - h)), new Plane(new Vector3(0, -1, 0), c.y + h),
				new Plane(new Vector3(0, 0, 1), -(c.z + camera.nearClipPlane)), new Plane(new Vector3(0, 0, -1), c.z + camera.farClipPlane)
			};
		}

		/// <summary>False when the box lies wholly behind one of the planes.</summary>
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) => planes.All(p => {
			Vector3 n = p.normal, e = bounds.extents;
			float r = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
			return p.GetDistanceToPoint(bounds.center) + r >= 0;
		});
	}

	public class Collider2D : Behaviour {
		public Vector2 offset;
		internal virtual bool Holds(Vector2 p) => false;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
		internal override bool Holds(Vector2 p) {
			// Ignores rotation, unlike Unity's box, which turns with the transform.
			Vector3 c = transform.TransformPoint(offset), s = transform.lossyScale;
			return Math.Abs(p.x - c.x) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(size.y * s.y) / 2;
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
		internal override bool Holds(Vector2 p) {
			Vector3 c = transform.TransformPoint(offset), s = transform.lossyScale;
			Vector2 d = (Vector2)c - p;
			return d.x * d.x + d.y * d.y <= Math.Pow(radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)), 2);
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	/// <summary>
	/// Raycast ignores its direction and returns the first matching collider in object order, while
	/// Unity casts along the direction and returns the nearest hit.
	/// </summary>
	public static class Physics2D {
		/// <summary>The first enabled collider of an active object whose world shape holds the origin.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D {
			collider = Engine.Live().SelectMany(g => g.components).OfType<Collider2D>().FirstOrDefault(c => c.enabled && c.Holds(origin))
		};
	}

	/// <summary>Immediate-mode GUI; positions from the top left. Button is true after the host clicks inside it.</summary>
	public static class GUI {
		internal static readonly List<(Rect rect, string text, bool button)> drawn = new List<(Rect, string, bool)>();
		internal static Vector2? click;
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static Vector2 Offset => offsets.Count > 0 ? offsets.Peek() : Vector2.zero;

		static Rect Place(Rect r) => new Rect(r.x + Offset.x, r.y + Offset.y, r.width, r.height);

		public static void DrawTexture(Rect position, Texture image) { }
		public static void Label(Rect position, string text) => drawn.Add((Place(position), text, false));

		public static bool Button(Rect position, string text) {
			Rect r = Place(position);
			drawn.Add((r, text, true));
			return click.HasValue && r.Contains(click.Value);
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) {
			// Only shifts positions: unlike Unity, nothing outside the view's rectangle is
			// clipped, so a button scrolled out of sight still takes a click.
			offsets.Push(Offset + new Vector2(position.x, position.y) - scrollPosition);
			return scrollPosition;
		}

		public static void EndScrollView() => offsets.Pop();
	}

	/// <summary>Answers only the display-metrics calls, from the screen's size and dpi.</summary>
	public class AndroidJavaObject {
		readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		public AndroidJavaObject(string className, params object[] args) { }
		/// <summary>
		/// Returns a new object named after the method instead of calling Java, and any T other
		/// than AndroidJavaObject throws InvalidCastException.
		/// </summary>
		public T Call<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject(methodName);

		public void Call(string methodName, params object[] args) {
			if (methodName != "getMetrics") return;
			var m = ((AndroidJavaObject)args[0]).fields;
			m["widthPixels"] = Screen.width;
			m["heightPixels"] = Screen.height;
			m["densityDpi"] = (int)Screen.dpi;
			m["density"] = m["scaledDensity"] = Screen.dpi / 160;
			m["xdpi"] = m["ydpi"] = Screen.dpi;
		}

		public T Get<T>(string fieldName) => (T)fields[fieldName];
		public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) { }
	}
}
