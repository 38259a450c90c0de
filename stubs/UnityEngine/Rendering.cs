// Stand-in for Unity's engine (UnityEngine): Renderer, SpriteRenderer, Sprite, Camera, Screen. Not Unity's code; our own small stand-in written from the game's calls. Nothing is drawn on a screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        // The sprite's size times the world scale, centred by the sprite's pivot.
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Vector3 s = transform.lossyScale, size = new Vector3(sprite.size.x * s.x, sprite.size.y * s.y, 0);
                Vector3 offset = new Vector3((0.5f - sprite.pivot.x) * size.x, (0.5f - sprite.pivot.y) * size.y, 0);
                return new Bounds(transform.position + offset, new Vector3(Math.Abs(size.x), Math.Abs(size.y), 0));
            }
        }
    }

    // A blank placeholder made by the host: a name, a size in world units and a normalised pivot.
    public class Sprite : Object
    {
        internal readonly Vector2 size, pivot;

        public Sprite(string name, Vector2 size) : this(name, size, new Vector2(0.5f, 0.5f))
        {
        }

        public Sprite(string name, Vector2 size, Vector2 pivot)
        {
            this.name = name;
            this.size = size;
            this.pivot = pivot;
        }

        public Bounds bounds
        {
            get { return new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0), new Vector3(size.x, size.y, 0)); }
        }
    }

    // An orthographic camera centred on its transform; screen (0,0) is the bottom left corner.
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // The camera on the first active scene object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject g in EngineHost.objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy && g.GetComponent<Camera>() != null) return g.GetComponent<Camera>();
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = 2 * orthographicSize, w = h * aspect;
            return new Vector3(c.x + (p.x / Screen.width - 0.5f) * w, c.y + (p.y / Screen.height - 0.5f) * h, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = 2 * orthographicSize, w = h * aspect;
            return new Vector3(((p.x - c.x) / w + 0.5f) * Screen.width, ((p.y - c.y) / h + 0.5f) * Screen.height, p.z - c.z);
        }

        // The view as text: each active, enabled sprite named by one character prints it at the
        // centre of its bounds, one character per charWidth x charHeight cell, higher order on top.
        public string RenderText(float charWidth, float charHeight)
        {
            Vector3 c = transform.position;
            float h = 2 * orthographicSize, w = h * aspect;
            int cols = (int)Math.Round(w / charWidth), rows = (int)Math.Round(h / charHeight);
            char[][] lines = new char[rows][];
            for (int i = 0; i < rows; i++) lines[i] = new string(' ', cols).ToCharArray();
            List<SpriteRenderer> shown = new List<SpriteRenderer>();
            foreach (Component comp in EngineHost.components)
                if (comp is SpriteRenderer s && s.enabled && s.sprite != null && s.sprite.name.Length == 1 && s.color.a > 0 && s.gameObject.activeInHierarchy)
                    shown.Add(s);
            foreach (SpriteRenderer s in shown.OrderBy(s => s.sortingOrder))
            {
                Vector3 p = s.bounds.center;
                int col = (int)Math.Floor((p.x - c.x + w / 2) / charWidth), row = (int)Math.Floor((c.y + h / 2 - p.y) / charHeight);
                if (col >= 0 && col < cols && row >= 0 && row < rows) lines[row][col] = Glyph(s);
            }
            return string.Join("\n", lines.Select(l => new string(l).TrimEnd()));
        }

        static char Glyph(SpriteRenderer s)
        {
            char ch = s.sprite.name[0];
            if (ch != '>') return ch;
            switch ((int)Math.Round(s.transform.rotation.eulerAngles.z) % 360)
            {
                case 90: return '^';
                case 180: return '<';
                case 270: return 'v';
                default: return ch;
            }
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }
}
