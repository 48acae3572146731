// Stand-in for the Unity engine (not Unity): its value types and Mathf, with only the members that
// the game calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 min => new Vector3(center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2);
        public Vector3 max => new Vector3(center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2);
    }

    /// <summary>World to local: moves by -position, turns by -angle degrees about z, divides by scale.</summary>
    public struct Matrix4x4
    {
        readonly Vector3 position, scale;
        readonly double turn;

        /// <summary>
        /// Unity's Matrix4x4 has no constructor that takes a position, a float angle and a scale;
        /// this stub only turns about z and stores the inverse transform, while Unity builds
        /// matrices from four column vectors or with TRS.
        /// </summary>
        public Matrix4x4(Vector3 position, float angle, Vector3 scale)
        {
            this.position = position;
            this.scale = scale;
            turn = -angle * Math.PI / 180;
        }

        public Vector3 MultiplyPoint(Vector3 point)
        {
            Vector3 d = point - position;
            double cos = Math.Cos(turn), sin = Math.Sin(turn);
            return new Vector3((float)(d.x * cos - d.y * sin) / scale.x, (float)(d.x * sin + d.y * cos) / scale.y, d.z / scale.z);
        }
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int Max(int a, int b) => Math.Max(a, b);
    }
}
