// Stand-in for the Vectrosity line-drawing plug-in: a line keeps its points, colour, end cap and
// draw indices; nothing is rendered.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType
    {
        Continuous
    }

    public enum Joins
    {
        Weld
    }

    public enum EndCap
    {
        Both
    }

    public class VectorLine
    {
        private static HashSet<string> endCaps = new HashSet<string>();

        public string name;
        public Vector2[] points2;
        public Color color;
        public string endCap;
        public int minDrawIndex;
        public int maxDrawIndex;
        public int drawEnd;

        public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType, Joins joins)
        {
            this.name = name;
            points2 = points;
        }

        public static void SetEndCap(string name, EndCap capType, Material material, Texture2D texture)
        {
            endCaps.Add(name);
        }

        public static void RemoveEndCap(string name)
        {
            endCaps.Remove(name);
        }

        public void SetColor(Color color)
        {
            this.color = color;
        }

        public void ZeroPoints()
        {
            Array.Clear(points2, 0, points2.Length);
        }

        /// <summary>
        /// Draw does nothing in this stub, while Vectrosity's Draw renders the line.
        /// </summary>
        public void Draw()
        {
        }
    }
}
