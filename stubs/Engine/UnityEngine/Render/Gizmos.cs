// Stand-in for the Unity engine: UnityEngine.Gizmos, keeping the lines drawn so that they can be read.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Gizmos
    {
        public static List<(Vector3 from, Vector3 to, Color color)> Lines = new List<(Vector3 from, Vector3 to, Color color)>();

        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Lines.Add((from, to, color));
        }
    }
}
