// Stand-in for Unity's value types: Vector3, Quaternion, Color, Mathf and Random.
// Rotations in this game are all about z, so a Quaternion here keeps only its z angle in degrees.
namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);

        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        internal readonly float z;

        internal Quaternion(float z)
        {
            z %= 360;
            if (z < 0) z += 360;
            if (z >= 360) z -= 360;
            this.z = z;
        }

        public static Quaternion identity => new Quaternion(0);
        /// <summary>
        /// Euler drops x and y here, while Unity's Euler builds a rotation about all three axes.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(z);
        public static Quaternion Euler(Vector3 euler) => new Quaternion(euler.z);

        public Vector3 eulerAngles => new Vector3(0, 0, z);

        /// <summary>Turns v about z; quarter turns are exact.</summary>
        internal Vector3 Rotate(Vector3 v)
        {
            double r = z * System.Math.PI / 180;
            float c = (float)System.Math.Cos(r), s = (float)System.Math.Sin(r);
            // For multiples of 90 degrees the cosine and sine are rounded to -1, 0 or 1, so a
            // quarter turn maps (1, 0) to exactly (0, 1); Unity's Quaternion applies no such
            // rounding.
            if (z % 90 == 0)
            {
                c = System.MathF.Round(c);
                s = System.MathF.Round(s);
            }
            return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color(float r, float g, float b) : this(r, g, b, 1) { }

        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color green => new Color(0, 1, 0, 1);

        public static Color Lerp(Color a, Color b, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
    }

    public static class Mathf
    {
        public static float Abs(float f) => System.Math.Abs(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        internal static float Clamp01(float t) => t < 0 ? 0 : t > 1 ? 1 : t;
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();

        /// <summary>A float from min to max, both included.</summary>
        public static float Range(float min, float max) => min + (max - min) * (float)(source.Next(int.MaxValue) / (double)(int.MaxValue - 1));

        /// <summary>An int from min up to but not including max.</summary>
        public static int Range(int min, int max) => max <= min ? min : source.Next(min, max);
    }
}
