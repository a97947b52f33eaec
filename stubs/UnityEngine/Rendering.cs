// A stand-in for the Unity engine, not Unity's code: what the scripts hand to the renderer, kept as data.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Colours and texture offsets by property name; nothing draws, so a texture scale is not kept.
    /// </summary>
    public class Material : Object
    {
        Dictionary<string, Color> colours = new Dictionary<string, Color>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        public Color GetColor(string name) { Color c; return colours.TryGetValue(name, out c) ? c : Color.white; }
        public void SetColor(string name, Color color) { colours[name] = color; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : new Vector2(0, 0); }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
        public void SetTextureScale(string name, Vector2 value) { }

        internal Material Copy()
        {
            Material copy = new Material();
            copy.name = name;
            copy.colours = new Dictionary<string, Color>(colours);
            copy.offsets = new Dictionary<string, Vector2>(offsets);
            return copy;
        }
    }

    /// <summary>
    /// material gives this renderer its own copy of the shared material the first time it is read.
    /// </summary>
    public class Renderer : Component
    {
        Material own;

        public Material sharedMaterial { get; set; }

        public Material material
        {
            get
            {
                if (own == null || own != sharedMaterial)
                {
                    own = sharedMaterial == null ? new Material() : sharedMaterial.Copy();
                    sharedMaterial = own;
                }
                return own;
            }
            set
            {
                sharedMaterial = value;
                own = null;
            }
        }

        internal override Component CloneComponent()
        {
            Renderer copy = (Renderer)base.CloneComponent();
            copy.own = null;
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public float startWidth { get; set; }
        public float endWidth { get; set; }

        public int numPositions
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];

        /// <summary>
        /// Reads and writes copies, as the scripts expect.
        /// </summary>
        public Vector3[] vertices
        {
            get { return (Vector3[])points.Clone(); }
            set { points = (Vector3[])value.Clone(); }
        }

        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    public class Canvas : Behaviour { }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    /// <summary>
    /// Draws nothing; keeps the last label for the player to print.
    /// </summary>
    public static class GUI
    {
        public static string LastLabel { get; internal set; }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            LastLabel = text;
        }
    }
}
