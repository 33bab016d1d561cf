// Stand-in for the Unity engine's math types (UnityEngine: Vector2/3, Quaternion, Color, Rect, Mathf, Random,
// ColorUtility); plain, written from what src/ calls.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float InX, float InY) { x = InX; y = InY; }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public static Vector2 one { get { return new Vector2(1f, 1f); } }
        public static Vector2 up { get { return new Vector2(0f, 1f); } }
        public static Vector2 down { get { return new Vector2(0f, -1f); } }
        public static Vector2 left { get { return new Vector2(-1f, 0f); } }
        public static Vector2 right { get { return new Vector2(1f, 0f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
        public float sqrMagnitude { get { return x * x + y * y; } }
        public Vector2 normalized { get { float m = magnitude; return m > 1E-05f ? this / m : zero; } }

        public static float Distance(Vector2 InA, Vector2 InB) { return (InA - InB).magnitude; }
        public static Vector2 Lerp(Vector2 InA, Vector2 InB, float InT) { return LerpUnclamped(InA, InB, Mathf.Clamp01(InT)); }
        public static Vector2 LerpUnclamped(Vector2 InA, Vector2 InB, float InT) { return InA + (InB - InA) * InT; }
        public static Vector2 Scale(Vector2 InA, Vector2 InB) { return new Vector2(InA.x * InB.x, InA.y * InB.y); }

        public static Vector2 operator +(Vector2 InA, Vector2 InB) { return new Vector2(InA.x + InB.x, InA.y + InB.y); }
        public static Vector2 operator -(Vector2 InA, Vector2 InB) { return new Vector2(InA.x - InB.x, InA.y - InB.y); }
        public static Vector2 operator -(Vector2 InA) { return new Vector2(-InA.x, -InA.y); }
        public static Vector2 operator *(Vector2 InA, float InD) { return new Vector2(InA.x * InD, InA.y * InD); }
        public static Vector2 operator *(float InD, Vector2 InA) { return InA * InD; }
        public static Vector2 operator /(Vector2 InA, float InD) { return new Vector2(InA.x / InD, InA.y / InD); }
        public static bool operator ==(Vector2 InA, Vector2 InB) { return (InA - InB).sqrMagnitude < 9.99999944E-11f; }
        public static bool operator !=(Vector2 InA, Vector2 InB) { return !(InA == InB); }
        public static implicit operator Vector3(Vector2 InV) { return new Vector3(InV.x, InV.y, 0f); }
        public static implicit operator Vector2(Vector3 InV) { return new Vector2(InV.x, InV.y); }

        public override bool Equals(object InOther) { return InOther is Vector2 v && x == v.x && y == v.y; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }
        public override string ToString() { return "(" + Mathf.Format(x) + ", " + Mathf.Format(y) + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float InX, float InY, float InZ) { x = InX; y = InY; z = InZ; }
        public Vector3(float InX, float InY) { x = InX; y = InY; z = 0f; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
        public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
        public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
        public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public Vector3 normalized { get { float m = magnitude; return m > 1E-05f ? this / m : zero; } }

        public static float Distance(Vector3 InA, Vector3 InB) { return (InA - InB).magnitude; }
        public static Vector3 Lerp(Vector3 InA, Vector3 InB, float InT) { return LerpUnclamped(InA, InB, Mathf.Clamp01(InT)); }
        public static Vector3 LerpUnclamped(Vector3 InA, Vector3 InB, float InT) { return InA + (InB - InA) * InT; }
        public static Vector3 Scale(Vector3 InA, Vector3 InB) { return new Vector3(InA.x * InB.x, InA.y * InB.y, InA.z * InB.z); }

        public static Vector3 operator +(Vector3 InA, Vector3 InB) { return new Vector3(InA.x + InB.x, InA.y + InB.y, InA.z + InB.z); }
        public static Vector3 operator -(Vector3 InA, Vector3 InB) { return new Vector3(InA.x - InB.x, InA.y - InB.y, InA.z - InB.z); }
        public static Vector3 operator -(Vector3 InA) { return new Vector3(-InA.x, -InA.y, -InA.z); }
        public static Vector3 operator *(Vector3 InA, float InD) { return new Vector3(InA.x * InD, InA.y * InD, InA.z * InD); }
        public static Vector3 operator *(float InD, Vector3 InA) { return InA * InD; }
        public static Vector3 operator /(Vector3 InA, float InD) { return new Vector3(InA.x / InD, InA.y / InD, InA.z / InD); }
        public static bool operator ==(Vector3 InA, Vector3 InB) { return (InA - InB).sqrMagnitude < 9.99999944E-11f; }
        public static bool operator !=(Vector3 InA, Vector3 InB) { return !(InA == InB); }

        public override bool Equals(object InOther) { return InOther is Vector3 v && x == v.x && y == v.y && z == v.z; }
        public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }
        public override string ToString() { return "(" + Mathf.Format(x) + ", " + Mathf.Format(y) + ", " + Mathf.Format(z) + ")"; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float InX, float InY, float InZ, float InW) { x = InX; y = InY; z = InZ; w = InW; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        // Unity's order: Z, then X, then Y (degrees).
        public static Quaternion Euler(float InX, float InY, float InZ)
        {
            float d = Mathf.Deg2Rad * 0.5f;
            float cx = (float)Math.Cos(InX * d), sx = (float)Math.Sin(InX * d);
            float cy = (float)Math.Cos(InY * d), sy = (float)Math.Sin(InY * d);
            float cz = (float)Math.Cos(InZ * d), sz = (float)Math.Sin(InZ * d);
            return new Quaternion(
                sx * cy * cz + cx * sy * sz,
                cx * sy * cz - sx * cy * sz,
                cx * cy * sz - sx * sy * cz,
                cx * cy * cz + sx * sy * sz);
        }

        public static Quaternion Euler(Vector3 InEuler) { return Euler(InEuler.x, InEuler.y, InEuler.z); }

        public Vector3 eulerAngles
        {
            get
            {
                float sinX = 2f * (w * x - y * z);
                float ex = Math.Abs(sinX) >= 1f ? Math.Sign(sinX) * 90f : (float)Math.Asin(sinX) * Mathf.Rad2Deg;
                float ey = (float)Math.Atan2(2f * (w * y + x * z), 1f - 2f * (x * x + y * y)) * Mathf.Rad2Deg;
                float ez = (float)Math.Atan2(2f * (w * z + x * y), 1f - 2f * (x * x + z * z)) * Mathf.Rad2Deg;
                return new Vector3(Mathf.Repeat(ex, 360f), Mathf.Repeat(ey, 360f), Mathf.Repeat(ez, 360f));
            }
            set { this = Euler(value); }
        }

        public static Quaternion Inverse(Quaternion InQ) { return new Quaternion(-InQ.x, -InQ.y, -InQ.z, InQ.w); }

        public static Quaternion operator *(Quaternion InA, Quaternion InB)
        {
            return new Quaternion(
                InA.w * InB.x + InA.x * InB.w + InA.y * InB.z - InA.z * InB.y,
                InA.w * InB.y + InA.y * InB.w + InA.z * InB.x - InA.x * InB.z,
                InA.w * InB.z + InA.z * InB.w + InA.x * InB.y - InA.y * InB.x,
                InA.w * InB.w - InA.x * InB.x - InA.y * InB.y - InA.z * InB.z);
        }

        public static Vector3 operator *(Quaternion InQ, Vector3 InV)
        {
            Quaternion r = InQ * new Quaternion(InV.x, InV.y, InV.z, 0f) * Inverse(InQ);
            return new Vector3(r.x, r.y, r.z);
        }

        public override string ToString()
        {
            return "(" + Mathf.Format(x) + ", " + Mathf.Format(y) + ", " + Mathf.Format(z) + ", " + Mathf.Format(w) + ")";
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float InR, float InG, float InB, float InA) { r = InR; g = InG; b = InB; a = InA; }
        public Color(float InR, float InG, float InB) : this(InR, InG, InB, 1f) { }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
        public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

        public static bool operator ==(Color InA, Color InB) { return InA.r == InB.r && InA.g == InB.g && InA.b == InB.b && InA.a == InB.a; }
        public static bool operator !=(Color InA, Color InB) { return !(InA == InB); }
        public override bool Equals(object InOther) { return InOther is Color c && this == c; }
        public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public static class ColorUtility
    {
        private static readonly string[] names = { "red", "cyan", "blue", "darkblue", "lightblue", "purple", "yellow", "lime", "fuchsia", "white", "silver", "grey", "black", "orange", "brown", "maroon", "green", "olive", "navy", "teal", "aqua", "magenta" };
        private static readonly string[] values = { "ff0000", "00ffff", "0000ff", "0000a0", "add8e6", "800080", "ffff00", "00ff00", "ff00ff", "ffffff", "c0c0c0", "808080", "000000", "ffa500", "a52a2a", "800000", "008000", "808000", "000080", "008080", "00ffff", "ff00ff" };

        // "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or a colour name.
        public static bool TryParseHtmlString(string InHtml, out Color OutColor)
        {
            OutColor = new Color(0f, 0f, 0f, 1f);
            if (string.IsNullOrEmpty(InHtml)) return false;
            string hex;
            if (InHtml[0] == '#')
            {
                hex = InHtml.Substring(1);
            }
            else
            {
                int index = Array.IndexOf(names, InHtml.ToLowerInvariant());
                if (index < 0) return false;
                hex = values[index];
            }
            if (hex.Length == 3 || hex.Length == 4)
            {
                string wide = string.Empty;
                foreach (char ch in hex) wide += new string(ch, 2);
                hex = wide;
            }
            if (hex.Length != 6 && hex.Length != 8) return false;
            uint value;
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value)) return false;
            if (hex.Length == 6) value = (value << 8) | 0xFF;
            OutColor = new Color((value >> 24) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
            return true;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float InX, float InY, float InWidth, float InHeight) { x = InX; y = InY; width = InWidth; height = InHeight; }

        public override string ToString()
        {
            return "(x:" + Mathf.Format(x) + ", y:" + Mathf.Format(y) + ", width:" + Mathf.Format(width) + ", height:" + Mathf.Format(height) + ")";
        }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Clamp(float InValue, float InMin, float InMax) { return InValue < InMin ? InMin : InValue > InMax ? InMax : InValue; }
        public static int Clamp(int InValue, int InMin, int InMax) { return InValue < InMin ? InMin : InValue > InMax ? InMax : InValue; }
        public static float Clamp01(float InValue) { return Clamp(InValue, 0f, 1f); }
        public static float Lerp(float InA, float InB, float InT) { return InA + (InB - InA) * Clamp01(InT); }
        public static float Max(float InA, float InB) { return InA > InB ? InA : InB; }
        public static float Repeat(float InT, float InLength) { return Clamp(InT - (float)Math.Floor(InT / InLength) * InLength, 0f, InLength); }
        public static int RoundToInt(float InValue) { return (int)Math.Round(InValue); }
        public static int CeilToInt(float InValue) { return (int)Math.Ceiling(InValue); }

        internal static string Format(float InValue) { return InValue.ToString("F1", CultureInfo.InvariantCulture); }
    }

    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        // Max exclusive for ints (unless min == max), inclusive for floats, like Unity.
        public static int Range(int InMin, int InMax)
        {
            if (InMin == InMax) return InMin;
            return InMin < InMax ? generator.Next(InMin, InMax) : InMax + 1 + generator.Next(0, InMin - InMax);
        }

        public static float Range(float InMin, float InMax)
        {
            return InMin + (float)generator.NextDouble() * (InMax - InMin);
        }

        public static float value { get { return (float)generator.NextDouble(); } }
    }
}
