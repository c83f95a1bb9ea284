// Stand-in for the Unity engine's immediate-mode GUI and its assets (textures, fonts, skins,
// GUIText). Nothing is drawn: every control of a frame is recorded (kind, rect on screen, text or
// texture name) for the host's `screen` listing, and a Button or Toolbar takes the tap of the frame
// the finger is lifted inside it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object { }

	public enum TextureFormat { ARGB32, RGB24 }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Texture2D : Texture
	{
		internal readonly int width, height;
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				System.Array.Copy(pixels, (y + j) * width + x, block, j * blockWidth, blockWidth);
			return block;
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				System.Array.Copy(colors, j * blockWidth, pixels, (y + j) * width + x, blockWidth);
		}

		/// <summary>
		/// Does nothing here. Unity uploads the pixels set so far to the GPU.
		/// </summary>
		public void Apply() { }
		/// <summary>
		/// Always returns false and leaves the pixels as they are. Unity decodes PNG or JPG data
		/// into the texture and resizes it.
		/// </summary>
		public bool LoadImage(byte[] data) { return false; }
	}

	public class Font : Object { }

	public class GUIStyleState { public Color textColor = Color.black; }
	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
	}
	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle(), button = new GUIStyle(), label = new GUIStyle();
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	/// <summary>Text shown on the screen; each change is printed as a `text:` line.</summary>
	public class GUIText : Behaviour
	{
		string shown = "";
		public string text
		{
			get { return shown; }
			set { if (value != shown) Engine.Print("text", value); shown = value ?? ""; }
		}
	}
	public class GUILayer : Behaviour { }

	/// <summary>One control drawn in a frame, as the host's `screen` command prints it.</summary>
	internal sealed class DrawnControl
	{
		internal string kind, text;
		internal Rect rect;
		public override string ToString()
		{
			return kind + " " + rect.x.ToString("0") + " " + rect.y.ToString("0") + " " + rect.width.ToString("0") + " " + rect.height.ToString("0") + " " + text;
		}
	}

	public static class GUI
	{
		public static bool enabled = true;
		public static Color color = Color.white;
		public static int depth;
		public static string tooltip = "";
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		static Vector2 offset;
		internal static List<DrawnControl> drawn = new List<DrawnControl>();
		static bool tapTaken;

		internal static void BeginFrame()
		{
			drawn = new List<DrawnControl>();
			tapTaken = false;
		}

		internal static void BeginCall()
		{
			enabled = true;
			color = Color.white;
			offsets.Clear();
			offset = Vector2.zero;
		}

		static Rect Place(Rect r) { return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height); }

		static Rect Record(string kind, Rect r, string text)
		{
			Rect onScreen = Place(r);
			drawn.Add(new DrawnControl { kind = kind, rect = onScreen, text = text ?? "" });
			return onScreen;
		}

		static string Name(Texture t) { return (object)t == null ? "(none)" : t.name; }

		/// <summary>True once a frame, for the first enabled control under a finger lifted this frame.</summary>
		static bool Tapped(Rect onScreen, out Vector2 at)
		{
			at = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			if (!Input.IsUp || !enabled || tapTaken || !onScreen.Contains(at)) return false;
			tapTaken = true;
			return true;
		}

		public static void BeginGroup(Rect position)
		{
			offsets.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}
		public static void EndGroup() { if (offsets.Count > 0) offset = offsets.Pop(); }

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
		{
			offsets.Push(offset);
			offset = new Vector2(offset.x + position.x - scrollPosition.x, offset.y + position.y - scrollPosition.y);
			// Returns the position unchanged and clips nothing. In Unity, a drag inside the view
			// scrolls it.
			return scrollPosition;
		}
		public static void EndScrollView() { EndGroup(); }

		public static void Box(Rect position, Texture image, GUIStyle style) { Record("Box", position, Name(image)); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text); }
		public static void Label(Rect position, string text) { Record("Label", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Record("Label", position, Name(image)); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, Name(image)); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { Record("Texture", position, Name(image)); }

		public static bool Button(Rect position, string text) { return Tapped(Record("Button", position, text), out _); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Tapped(Record("Button", position, Name(image)), out _); }

		static int Toolbar(Rect position, int selected, string[] cells)
		{
			Rect onScreen = Record("Toolbar", position, string.Join("|", cells) + " [" + selected + "]");
			if (!Tapped(onScreen, out Vector2 at) || cells.Length == 0) return selected;
			return Math.Min(cells.Length - 1, (int)((at.x - onScreen.x) / (onScreen.width / cells.Length)));
		}
		public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style) { return Toolbar(position, selected, texts); }
		public static int Toolbar(Rect position, int selected, Texture[] images, GUIStyle style) { return Toolbar(position, selected, images.Select(Name).ToArray()); }
	}
}
