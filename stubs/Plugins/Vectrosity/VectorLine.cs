// Replaces Vectrosity's VectorLine and VectorManager as the game calls them: a line keeps its points,
// colours and settings and owns its GameObject; nothing is drawn.
using UnityEngine;

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete }
    public enum Visibility { None, Dynamic }
    public enum Brightness { None }

    public class VectorLine
    {
        public static bool useMeshLines;
        static Camera userCamera;

        public Vector2[] points2;
        public float lineWidth;
        public GameObject vectorObject;
        public Transform drawTransform;
        public int layer, depth, sortingOrder;
        public string sortingLayerName;
        Color[] colors;
        Material material;
        LineType lineType;

        public VectorLine(string name, Vector2[] points, Color[] colors, Material material, float width, LineType lineType)
        {
            points2 = points;
            this.colors = colors;
            this.material = material;
            lineWidth = width;
            this.lineType = lineType;
            vectorObject = new GameObject(name);
        }

        public VectorLine(string name, Vector2[] points, Material material, float width)
            : this(name, points, null, material, width, LineType.Continuous) { }

        public static void SetUserCamera(Camera camera) { userCamera = camera; }

        public void SetColors(Color[] lineColors) { colors = lineColors; }

        public void SetColor(Color color)
        {
            colors = new Color[lineType == LineType.Discrete ? points2.Length / 2 : points2.Length - 1];
            for (int i = 0; i < colors.Length; ++i)
                colors[i] = color;
        }

        // The mesh would be rebuilt from the points here; nothing is drawn.
        public void Draw()
        {
            vectorObject.layer = layer;
        }
    }
}

public static class VectorManager
{
    // Vectrosity draws the line only while the object is in view; nothing is drawn here.
    public static void ObjectSetup(GameObject go, Vectrosity.VectorLine line, Vectrosity.Visibility visibility, Vectrosity.Brightness brightness, bool makeBounds = true)
    {
    }
}
