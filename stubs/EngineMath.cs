// Stand-in for the game engine's value types and math helpers (UnityEngine): vectors,
// quaternions (Euler order Z, then X, then Y, the rotation math done by System.Numerics),
// Mathf, Random and Time.
using System;
using System.Globalization;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3 : IEquatable<Vector3>
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 Normalize(Vector3 value)
        {
            float length = Distance(value, zero);
            return length > 1E-05f ? value * (1 / length) : zero;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Mathf.Clamp(t, 0, 1);
        }

        internal Numerics.Vector3 ToNumerics() { return new Numerics.Vector3(x, y, z); }

        /// <summary>
        /// Exact, as in Unity; but no == operator is declared here, unlike Unity, whose == treats
        /// vectors closer than about 1E-05 as equal.
        /// </summary>
        public bool Equals(Vector3 other) { return x == other.x && y == other.y && z == other.z; }
        public override bool Equals(object other) { return other is Vector3 vector && Equals(vector); }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public struct Vector4
    {
        public float x, y, z, w;

        public static Vector4 zero { get { return new Vector4(); } }

        public static implicit operator Vector4(Vector3 v)
        {
            return new Vector4 { x = v.x, y = v.y, z = v.z };
        }
    }

    public struct Quaternion
    {
        private const float Deg2Rad = (float)(Math.PI / 180);

        public float x, y, z, w;

        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }

        private Numerics.Quaternion ToNumerics() { return new Numerics.Quaternion(x, y, z, w); }

        private static Quaternion From(Numerics.Quaternion q) { return new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W }; }

        /// <summary>
        /// Rotates around z, then x, then y.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            return From(Numerics.Quaternion.CreateFromYawPitchRoll(y * Deg2Rad, x * Deg2Rad, z * Deg2Rad));
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            return From(Numerics.Quaternion.CreateFromAxisAngle(Vector3.Normalize(axis).ToNumerics(), angle * Deg2Rad));
        }

        /// <summary>
        /// The rotation whose forward is the given direction, with the world up as up.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            double flat = Math.Sqrt(forward.x * forward.x + forward.z * forward.z);
            return Euler((float)(Math.Atan2(-forward.y, flat) / Deg2Rad), (float)(Math.Atan2(forward.x, forward.z) / Deg2Rad), 0);
        }

        public static Quaternion Inverse(Quaternion rotation) { return From(Numerics.Quaternion.Inverse(rotation.ToNumerics())); }

        /// <summary>
        /// The Euler angles, each in 0 to 360, that Euler turns back into this rotation.
        /// </summary>
        public Vector3 eulerAngles
        {
            get
            {
                float pitch = (float)Math.Asin(Math.Clamp(-2 * (y * z - x * w), -1, 1));
                float yaw = (float)Math.Atan2(2 * (x * z + y * w), 1 - 2 * (x * x + y * y));
                float roll = (float)Math.Atan2(2 * (x * y + z * w), 1 - 2 * (x * x + z * z));
                return new Vector3(Wrap(pitch / Deg2Rad), Wrap(yaw / Deg2Rad), Wrap(roll / Deg2Rad));
            }
        }

        private static float Wrap(float angle) { return (angle % 360 + 360) % 360; }

        public static Quaternion operator *(Quaternion a, Quaternion b) { return From(a.ToNumerics() * b.ToNumerics()); }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            Numerics.Vector3 turned = Numerics.Vector3.Transform(point.ToNumerics(), rotation.ToNumerics());
            return new Vector3(turned.X, turned.Y, turned.Z);
        }
    }

    public static class Mathf
    {
        /// <summary>
        /// Tests min before max, so a max below min gives min.
        /// </summary>
        public static float Clamp(float value, float min, float max)
        {
            if (value < min)
                value = min;
            else if (value > max)
                value = max;
            return value;
        }

        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }

        /// <summary>
        /// Lerps along the shorter way round the circle.
        /// </summary>
        public static float LerpAngle(float a, float b, float t)
        {
            float delta = ((b - a) % 360 + 360) % 360;
            if (delta > 180)
                delta -= 360;
            return a + delta * Clamp(t, 0, 1);
        }

        public static int Min(int a, int b) { return Math.Min(a, b); }

        public static float Max(float a, float b) { return Math.Max(a, b); }
    }

    public static class Random
    {
        /// <summary>
        /// System.Random replaces Unity's own generator, so a seed given to InitState yields other
        /// numbers than it would in Unity.
        /// </summary>
        private static System.Random generator = new System.Random();

        /// <summary>
        /// Seeds the generator, so that a run can be repeated.
        /// </summary>
        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>
        /// NextDouble stays below 1, so this never returns max, unlike Unity's float Range, which
        /// includes max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

        /// <summary>
        /// max is excluded.
        /// </summary>
        public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
    }

    /// <summary>
    /// Scaled time: timeScale scales both deltaTime and time. The player loop advances them.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }
}
