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

        public static Vector2 operator +(Vector2 InA, Vector2 InB) { return new Vector2(InA.x + InB.x, InA.y + InB.y); }
        public static Vector2 operator -(Vector2 InA, Vector2 InB) { return new Vector2(InA.x - InB.x, InA.y - InB.y); }
        public static implicit operator Vector3(Vector2 InV) { return new Vector3(InV.x, InV.y, 0f); }
        public static implicit operator Vector2(Vector3 InV) { return new Vector2(InV.x, InV.y); }

        public override string ToString() { return "(" + Mathf.Format(x) + ", " + Mathf.Format(y) + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float InX, float InY, float InZ) { x = InX; y = InY; z = InZ; }
        public Vector3(float InX, float InY) { x = InX; y = InY; z = 0f; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

        public static Vector3 Scale(Vector3 InA, Vector3 InB) { return new Vector3(InA.x * InB.x, InA.y * InB.y, InA.z * InB.z); }

        public static Vector3 operator +(Vector3 InA, Vector3 InB) { return new Vector3(InA.x + InB.x, InA.y + InB.y, InA.z + InB.z); }
        public static Vector3 operator -(Vector3 InA, Vector3 InB) { return new Vector3(InA.x - InB.x, InA.y - InB.y, InA.z - InB.z); }
        public static Vector3 operator *(Vector3 InA, float InD) { return new Vector3(InA.x * InD, InA.y * InD, InA.z * InD); }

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
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float InR, float InG, float InB, float InA) { r = InR; g = InG; b = InB; a = InA; }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    }

    public static class ColorUtility
    {
        // "#RRGGBB" or "#RRGGBBAA".
        public static bool TryParseHtmlString(string InHtml, out Color OutColor)
        {
            OutColor = new Color(0f, 0f, 0f, 1f);
            uint value;
            // Only the "#RRGGBB" and "#RRGGBBAA" forms parse in this stub, unlike Unity, which
            // also accepts "#RGB", "#RGBA" and colour names such as "red".
            if (InHtml == null || InHtml.Length != 7 && InHtml.Length != 9 || InHtml[0] != '#'
                || !uint.TryParse(InHtml.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value)) return false;
            if (InHtml.Length == 7) value = (value << 8) | 0xFF;
            OutColor = new Color((value >> 24) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
            return true;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float InX, float InY, float InWidth, float InHeight) { x = InX; y = InY; width = InWidth; height = InHeight; }
    }

    public static class Mathf
    {
        public const float Deg2Rad = (float)Math.PI / 180f;
        public const float Rad2Deg = 180f / (float)Math.PI;

        public static float Clamp(float InValue, float InMin, float InMax) { return InValue < InMin ? InMin : InValue > InMax ? InMax : InValue; }
        public static int Clamp(int InValue, int InMin, int InMax) { return InValue < InMin ? InMin : InValue > InMax ? InMax : InValue; }
        public static float Clamp01(float InValue) { return Clamp(InValue, 0f, 1f); }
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
    }
}
