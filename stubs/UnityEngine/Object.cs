// Stand-in for the Unity engine's Object and asset classes (UnityEngine); plain, written from what src/ calls.
// A destroyed object compares equal to null, like Unity's.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;
        internal int m_InstanceID = ++nextInstanceId;
        internal bool m_Destroyed;
        private string m_Name = string.Empty;

        public string name
        {
            get { return GetNameInternal(); }
            set { SetNameInternal(value); }
        }

        internal virtual string GetNameInternal() { return m_Name; }
        internal virtual void SetNameInternal(string InName) { m_Name = InName ?? string.Empty; }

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

        // A field copy with a fresh id, used by Instantiate for plain assets.
        internal Object CloneAsset()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_InstanceID = ++nextInstanceId;
            copy.m_Destroyed = false;
            return copy;
        }

        #region Destroy

        public static void Destroy(Object InObj) { Destroy(InObj, 0f); }

        public static void Destroy(Object InObj, float InDelay)
        {
            if (!IsAlive(InObj)) return;
            Engine.QueueDestroy(InObj, Time.time + Math.Max(0f, InDelay));
        }

        public static void DestroyImmediate(Object InObj) { DestroyImmediate(InObj, false); }

        public static void DestroyImmediate(Object InObj, bool InAllowDestroyingAssets)
        {
            Engine.DestroyNow(InObj);
        }

        public static void DontDestroyOnLoad(Object InTarget)
        {
            GameObject go = InTarget as GameObject ?? (InTarget as Component)?.gameObject;
            if (!IsAlive(go)) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_KeepOnLoad = true;
        }

        #endregion

        #region Instantiate

        public static Object Instantiate(Object InOriginal)
        {
            return Cloner.Instantiate(InOriginal, null, false, null, null);
        }

        public static Object Instantiate(Object InOriginal, Transform InParent)
        {
            return Cloner.Instantiate(InOriginal, InParent, false, null, null);
        }

        public static Object Instantiate(Object InOriginal, Transform InParent, bool InInstantiateInWorldSpace)
        {
            return Cloner.Instantiate(InOriginal, InParent, InInstantiateInWorldSpace, null, null);
        }

        public static Object Instantiate(Object InOriginal, Vector3 InPosition, Quaternion InRotation)
        {
            return Cloner.Instantiate(InOriginal, null, false, InPosition, InRotation);
        }

        public static Object Instantiate(Object InOriginal, Vector3 InPosition, Quaternion InRotation, Transform InParent)
        {
            return Cloner.Instantiate(InOriginal, InParent, false, InPosition, InRotation);
        }

        public static T Instantiate<T>(T InOriginal) where T : Object
        {
            return (T)Instantiate((Object)InOriginal);
        }

        public static T Instantiate<T>(T InOriginal, Transform InParent) where T : Object
        {
            return (T)Instantiate((Object)InOriginal, InParent);
        }

        public static T Instantiate<T>(T InOriginal, Transform InParent, bool InWorldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)InOriginal, InParent, InWorldPositionStays);
        }

        public static T Instantiate<T>(T InOriginal, Vector3 InPosition, Quaternion InRotation) where T : Object
        {
            return (T)Instantiate((Object)InOriginal, InPosition, InRotation);
        }

        public static T Instantiate<T>(T InOriginal, Vector3 InPosition, Quaternion InRotation, Transform InParent) where T : Object
        {
            return (T)Instantiate((Object)InOriginal, InPosition, InRotation, InParent);
        }

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type InType)
        {
            foreach (Object found in Engine.FindSceneObjects(InType))
            {
                return found;
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> result = new List<T>();
            foreach (Object found in Engine.FindSceneObjects(typeof(T))) result.Add((T)found);
            return result.ToArray();
        }

        #endregion
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type InType)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(InType, true);
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
    }

    // Holds no pixels: it keeps its size and the image bytes it was given.
    public class Texture2D : Texture
    {
        private byte[] m_Data;

        public Texture2D(int InWidth, int InHeight)
        {
            m_Width = InWidth;
            m_Height = InHeight;
        }

        // Reads the size from a PNG or JPEG header, as Unity replaces the size on load.
        public bool LoadImage(byte[] InData)
        {
            if (InData == null || InData.Length < 24) return false;
            if (InData[0] == 0x89 && InData[1] == 'P' && InData[2] == 'N' && InData[3] == 'G')
            {
                m_Width = ReadBigEndian(InData, 16, 4);
                m_Height = ReadBigEndian(InData, 20, 4);
            }
            else if (InData[0] == 0xFF && InData[1] == 0xD8)
            {
                for (int i = 2; i + 9 < InData.Length;)
                {
                    if (InData[i] != 0xFF) return false;
                    int marker = InData[i + 1];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        m_Height = ReadBigEndian(InData, i + 5, 2);
                        m_Width = ReadBigEndian(InData, i + 7, 2);
                        break;
                    }
                    i += 2 + ReadBigEndian(InData, i + 2, 2);
                }
            }
            else
            {
                return false;
            }
            m_Data = (byte[])InData.Clone();
            return true;
        }

        private static int ReadBigEndian(byte[] InData, int InOffset, int InCount)
        {
            int value = 0;
            for (int i = 0; i < InCount; i++) value = (value << 8) | InData[InOffset + i];
            return value;
        }

        // The loaded PNG bytes, or a blank PNG of the texture's size.
        public byte[] EncodeToPNG()
        {
            if (m_Data != null && m_Data[0] == 0x89) return (byte[])m_Data.Clone();
            return PngWriter.Blank(Math.Max(1, m_Width), Math.Max(1, m_Height));
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        internal Sprite(string InName)
        {
            name = InName;
            pixelsPerUnit = 100f;
        }

        public static Sprite Create(Texture2D InTexture, Rect InRect, Vector2 InPivot)
        {
            return Create(InTexture, InRect, InPivot, 100f);
        }

        public static Sprite Create(Texture2D InTexture, Rect InRect, Vector2 InPivot, float InPixelsPerUnit)
        {
            return new Sprite(string.Empty) { texture = InTexture, rect = InRect, pivot = InPivot, pixelsPerUnit = InPixelsPerUnit };
        }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string InName) { name = InName; }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
        public bool legacy = true;
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    // Writes a blank (transparent) PNG with zlib and a CRC, enough for any PNG reader.
    internal static class PngWriter
    {
        private static uint[] crcTable;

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
            if (crcTable == null)
            {
                crcTable = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    crcTable[n] = c;
                }
            }
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in InData) crc = crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
