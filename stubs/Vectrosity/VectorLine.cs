// Stand-in for Vectrosity.VectorLine (the Vectrosity package is not on this machine): a line's
// points and style are kept; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public class VectorLine
    {
        public List<Vector3> points3;
        public List<Vector2> points2;
        public string name;
        public bool active = true;
        public Transform drawTransform;
        public LineType lineType;
        public Joins joins;
        public int layer;
        public Color color;
        public float width = 1f;

        public static VectorLine SetLine3D(Color color, params Vector3[] points)
        {
            return new VectorLine { points3 = new List<Vector3>(points), color = color };
        }

        public static VectorLine SetLine(Color color, params Vector2[] points)
        {
            return new VectorLine { points2 = new List<Vector2>(points), color = color };
        }

        /// <summary>Nothing is drawn, so the camera is not needed.</summary>
        public static void SetCamera3D(Camera camera)
        {
        }

        public void SetWidth(float newWidth)
        {
            width = newWidth;
        }

        public void SetColor(Color newColor)
        {
            color = newColor;
        }

        /// <summary>Colours one segment; segments are not kept apart here, so only the whole
        /// line's colour is stored.</summary>
        public void SetColor(Color newColor, int index)
        {
        }

        public void Draw()
        {
        }

        public void Draw3D()
        {
        }
    }
}
