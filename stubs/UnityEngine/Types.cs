// Stand-in for Unity's value types, Random, Debug and assets (UnityEngine). Assets are plain
// objects that carry what was downloaded.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color black => new Color(0f, 0f, 0f);
        public static Color white => new Color(1f, 1f, 1f);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>From min up to max, max left out.</summary>
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);

        /// <summary>From min to max, both included.</summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (maxInclusive - minInclusive) * (random.Next(0x1000001) / (float)0x1000000);
        }
    }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard error here, not to Unity's console.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    public class Sprite : Object
    {
    }

    public class Texture2D : Object
    {
        public byte[] data;
    }

    public class AssetBundle : Object
    {
        public byte[] data;
    }

    public class AudioClip : Object
    {
        public byte[] data;
    }

    /// <summary>
    /// Only four of Unity's audio types; their numeric values differ from Unity's.
    /// </summary>
    public enum AudioType
    {
        UNKNOWN,
        MPEG,
        OGGVORBIS,
        WAV,
    }
}
