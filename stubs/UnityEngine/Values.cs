// Stand-in for the game engine, not the engine: its value types, maths, time, input and
// application, with only the members that the scripts under src/ and the example call.
namespace UnityEngine
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// As a record struct, == compares the three floats exactly, whereas Unity's Vector3 == treats
    /// vectors within a tiny distance of each other as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero { get { return default; } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public record struct Vector2(float x, float y);

    public struct Quaternion
    {
        /// <summary>
        /// The default value here has all four parts 0, whereas Unity's identity is (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity { get { return default; } }
    }

    public record struct Color(float r, float g, float b, float a = 1.0f)
    {
        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color blue { get { return new Color(0, 0, 1); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color magenta { get { return new Color(1, 0, 1); } }

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }

        public static float Max(float a, float b) { return Math.Max(a, b); }

        public static float PingPong(float t, float length)
        {
            t %= 2 * length;
            return length - Math.Abs(t - length);
        }

        /// <summary>
        /// Moves current toward target as a critically damped spring, over Time.deltaTime.
        /// </summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float omega = 2.0f / Math.Max(0.0001f, smoothTime), change = current - target;
            float kick = (currentVelocity + omega * change) * Time.deltaTime;
            float decay = (float)Math.Exp(-omega * Time.deltaTime);
            currentVelocity = (currentVelocity - omega * kick) * decay;
            return target + (change + kick) * decay;
        }
    }

    public static class Random
    {
        private static readonly System.Random source = new System.Random();

        public static float Range(float min, float max) { return min + (float)source.NextDouble() * (max - min); }

        public static int Range(int min, int max) { return source.Next(min, max); }
    }

    public record struct Keyframe(float time, float value);

    public class AnimationCurve
    {
        private readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        /// <summary>
        /// Linear between keys, and the end key's value outside them.
        /// </summary>
        public float Evaluate(float time)
        {
            // Unity's curve interpolates between keys along their tangents, so its in-between
            // values differ from these straight lines; an empty curve throws here on keys[0],
            // whereas Unity returns 0.
            if (time <= keys[0].time) { return keys[0].value; }
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (time <= b.time) { return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time); }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum KeyCode { A, D, J, K, Space, Escape }

    public static class Input
    {
        /// <summary>
        /// The input settings: each axis by name, with its negative and positive key.
        /// </summary>
        public static readonly Dictionary<string, (KeyCode negative, KeyCode positive)> axes =
            new Dictionary<string, (KeyCode negative, KeyCode positive)> { ["Horizontal"] = (KeyCode.A, KeyCode.D) };

        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>
        /// Presses the key for the next frame: the player's keyboard.
        /// </summary>
        public static void Press(KeyCode key) { down.Add(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static float GetAxisRaw(string axisName)
        {
            var (negative, positive) = axes[axisName];
            return (down.Contains(positive) ? 1 : 0) - (down.Contains(negative) ? 1 : 0);
        }

        internal static void EndFrame() { down.Clear(); }
    }

    public static class Application
    {
        public static bool hasQuit { get; internal set; }

        public static void Quit() { hasQuit = true; }
    }
}
