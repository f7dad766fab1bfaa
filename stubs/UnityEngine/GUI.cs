// Stand-in for Unity's immediate-mode GUI: what a frame draws is recorded, and a click goes to one button.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>One thing a frame drew: its kind, texture name and screen rect (top-left origin).</summary>
    public sealed class GuiItem
    {
        public string Kind;
        public string Texture;
        public Rect Rect;
        public bool InWindow;
        public float Alpha;
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public static class GUI
    {
        public delegate void WindowFunction(int id);
        public static GUISkin skin;
        public static Color color = Color.white;

        struct Frame { public Vector2 offset; public Rect clip; }
        static readonly Stack<Frame> frames_ = new Stack<Frame>();
        static int inWindow_, nextButton_, target_ = -1;
        static bool layout_;
        internal static List<GuiItem> items_ = new List<GuiItem>();
        static readonly List<KeyValuePair<int, GuiItem>> buttons_ = new List<KeyValuePair<int, GuiItem>>();

        /// <summary>Starts a pass over every OnGUI: a layout pass finds the buttons, the next pass lets the target one return true.</summary>
        internal static void BeginPass(bool layout, int target)
        {
            layout_ = layout; target_ = target; nextButton_ = 0; inWindow_ = 0;
            frames_.Clear();
            frames_.Push(new Frame { clip = new Rect(-1e6f, -1e6f, 2e6f, 2e6f) });
            items_ = new List<GuiItem>();
            buttons_.Clear();
        }

        /// <summary>The button a click at p goes to: windows first, then the rest, the first drawn under the point.</summary>
        internal static int ButtonAt(Vector2 p)
        {
            foreach (bool window in new[] { true, false })
            {
                foreach (KeyValuePair<int, GuiItem> b in buttons_)
                {
                    if (b.Value.InWindow == window && b.Value.Rect.Contains(p)) return b.Key;
                }
            }
            return -1;
        }

        /// <summary>The part of a that lies inside b; empty (zero size) when they do not meet.</summary>
        static Rect Intersect(Rect a, Rect b)
        {
            float x0 = System.Math.Max(a.x, b.x), y0 = System.Math.Max(a.y, b.y);
            float x1 = System.Math.Min(a.x + a.width, b.x + b.width), y1 = System.Math.Min(a.y + a.height, b.y + b.height);
            return new Rect(x0, y0, System.Math.Max(0, x1 - x0), System.Math.Max(0, y1 - y0));
        }

        static GuiItem Place(string kind, Rect r, Texture image)
        {
            Frame f = frames_.Peek();
            Rect shown = Intersect(new Rect(r.x + f.offset.x, r.y + f.offset.y, r.width, r.height), f.clip);
            if (shown.width <= 0 || shown.height <= 0) return null;
            GuiItem item = new GuiItem { Kind = kind, Texture = image == null ? string.Empty : image.name, Rect = shown, InWindow = inWindow_ > 0, Alpha = color.a };
            items_.Add(item);
            return item;
        }

        public static void Label(Rect position, Texture image) { Place("Label", position, image); }
        public static void DrawTexture(Rect position, Texture image) { Place("Texture", position, image); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Place("Texture", position, image); }

        public static bool Button(Rect position, Texture image)
        {
            int index = nextButton_++;
            GuiItem item = Place("Button", position, image);
            if (item == null) return false;
            if (layout_) buttons_.Add(new KeyValuePair<int, GuiItem>(index, item));
            return !layout_ && index == target_;
        }

        /// <summary>Draws the window's controls relative to its rect, above the rest.</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Frame f = frames_.Peek();
            Rect screen = new Rect(clientRect.x + f.offset.x, clientRect.y + f.offset.y, clientRect.width, clientRect.height);
            frames_.Push(new Frame { offset = new Vector2(screen.x, screen.y), clip = screen });
            inWindow_++;
            func(id);
            inWindow_--;
            frames_.Pop();
            return clientRect;
        }

        public static void BringWindowToFront(int windowID) { }

        /// <summary>Controls until EndScrollView are offset by the position minus the scroll and clipped to the position.</summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
        {
            scrollPosition.x = System.Math.Max(0, System.Math.Min(scrollPosition.x, viewRect.width - position.width));
            scrollPosition.y = System.Math.Max(0, System.Math.Min(scrollPosition.y, viewRect.height - position.height));
            Frame f = frames_.Peek();
            Rect clip = new Rect(position.x + f.offset.x, position.y + f.offset.y, position.width, position.height);
            frames_.Push(new Frame { offset = new Vector2(clip.x - scrollPosition.x + viewRect.x, clip.y - scrollPosition.y + viewRect.y), clip = Intersect(clip, f.clip) });
            return scrollPosition;
        }

        public static void EndScrollView() { if (frames_.Count > 1) frames_.Pop(); }
    }
}
