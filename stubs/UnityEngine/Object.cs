// Stand-in for the Unity engine's Object and asset classes (UnityEngine); plain, written from what src/ calls.
// A destroyed object compares equal to null, like Unity's.
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;
        internal int m_InstanceID = ++nextInstanceId;
        internal bool m_Destroyed;
        private string m_Name = string.Empty;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value ?? string.Empty; }
        }

        public int GetInstanceID() { return m_InstanceID; }

        internal static bool IsAlive(Object InObj)
        {
            return !ReferenceEquals(InObj, null) && !InObj.m_Destroyed;
        }

        public static bool operator ==(Object InLeft, Object InRight)
        {
            bool leftNull = ReferenceEquals(InLeft, null), rightNull = ReferenceEquals(InRight, null);
            if (leftNull && rightNull) return true;
            if (rightNull) return InLeft.m_Destroyed;
            if (leftNull) return InRight.m_Destroyed;
            return ReferenceEquals(InLeft, InRight);
        }

        public static bool operator !=(Object InLeft, Object InRight) { return !(InLeft == InRight); }

        public static implicit operator bool(Object InObj) { return IsAlive(InObj); }

        public override bool Equals(object InOther)
        {
            if (InOther != null && !(InOther is Object)) return false;
            return this == (Object)InOther;
        }

        public override int GetHashCode() { return m_InstanceID; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        #region Destroy

        public static void Destroy(Object InObj, float InDelay = 0f)
        {
            if (!IsAlive(InObj)) return;
            Engine.QueueDestroy(InObj, Time.time + InDelay);
        }

        public static void DestroyImmediate(Object InObj, bool InAllowDestroyingAssets = false)
        {
            // InAllowDestroyingAssets is ignored and an asset is destroyed like any other object,
            // whereas Unity refuses to destroy an asset unless it is true.
            Engine.DestroyNow(InObj);
        }

        /// <summary>
        /// Unity also accepts a component and keeps its whole GameObject, but this stub casts
        /// straight to GameObject, so a component argument throws InvalidCastException.
        /// </summary>
        public static void DontDestroyOnLoad(Object InTarget)
        {
            ((GameObject)InTarget).m_KeepOnLoad = true;
        }

        #endregion

        #region Instantiate

        // Only GameObjects are instantiated here.
        public static T Instantiate<T>(T InOriginal, Transform InParent = null) where T : Object
        {
            return (T)(Object)Cloner.Instantiate((GameObject)(Object)InOriginal, InParent);
        }

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (Object found in Engine.FindSceneObjects(typeof(T))) return (T)found;
            return null;
        }

        #endregion
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Unity calls Awake and OnEnable on a new ScriptableObject; this stub only runs the
            // constructor.
            return (T)Activator.CreateInstance(typeof(T), true);
        }
    }

    // Holds no pixels: it keeps its size.
    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int InWidth, int InHeight)
        {
            width = InWidth;
            height = InHeight;
        }

        // Reads the size from a PNG header, as Unity replaces the size on load.
        public bool LoadImage(byte[] InData)
        {
            // Only a PNG signature is accepted, so JPG data returns false and keeps the old size,
            // whereas Unity's LoadImage also loads JPG.
            if (InData == null || InData.Length < 24 || InData[0] != 0x89 || InData[1] != 'P') return false;
            width = ReadBigEndian(InData, 16);
            height = ReadBigEndian(InData, 20);
            return true;
        }

        private static int ReadBigEndian(byte[] InData, int InOffset)
        {
            int value = 0;
            for (int i = 0; i < 4; i++) value = (value << 8) | InData[InOffset + i];
            return value;
        }

        // A blank PNG of the texture's size.
        public byte[] EncodeToPNG()
        {
            return PngWriter.Blank(Math.Max(1, width), Math.Max(1, height));
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        internal Sprite(string InName) { name = InName; }

        public static Sprite Create(Texture2D InTexture, Rect InRect, Vector2 InPivot)
        {
            // InRect and InPivot are ignored and the name is empty; Unity's sprite keeps them as
            // its rect and pivot.
            return new Sprite(string.Empty) { texture = InTexture };
        }
    }

    public class AnimationClip : Object
    {
        /// <summary>
        /// A plain settable field with a fixed default, whereas Unity's length is read-only and
        /// comes from the clip's curves.
        /// </summary>
        public float length = 1f;
    }

    // Writes a blank (transparent) PNG with zlib and a CRC, enough for any PNG reader.
    internal static class PngWriter
    {
        public static byte[] Blank(int InWidth, int InHeight)
        {
            var raw = new byte[(InWidth * 4 + 1) * InHeight];
            var packed = new System.IO.MemoryStream();
            using (var z = new System.IO.Compression.ZLibStream(packed, System.IO.Compression.CompressionLevel.Fastest, true))
            {
                z.Write(raw, 0, raw.Length);
            }
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteInt(header, 0, InWidth);
            WriteInt(header, 4, InHeight);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void WriteInt(byte[] InBuffer, int InOffset, int InValue)
        {
            for (int i = 0; i < 4; i++) InBuffer[InOffset + i] = (byte)(InValue >> (24 - 8 * i));
        }

        private static void Chunk(System.IO.Stream InStream, string InType, byte[] InData)
        {
            var body = new byte[4 + InData.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)InType[i];
            Array.Copy(InData, 0, body, 4, InData.Length);
            var buffer = new byte[4];
            WriteInt(buffer, 0, InData.Length);
            InStream.Write(buffer, 0, 4);
            InStream.Write(body, 0, body.Length);
            WriteInt(buffer, 0, (int)Crc(body));
            InStream.Write(buffer, 0, 4);
        }

        private static uint Crc(byte[] InData)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in InData)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }
}
