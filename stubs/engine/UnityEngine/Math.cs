// Stand-in for UnityEngine's math types (engine not available here): Vector2, Vector3, Quaternion, Color, Rect, Mathf, Random, AnimationCurve.
using System;
using System.Globalization;

namespace UnityEngine {

    /// <summary>2D vector.</summary>
    public struct Vector2 {
        public float x;
        public float y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero {
            get { return new Vector2(0f, 0f); }
        }

        public float magnitude {
            get { return (float)Math.Sqrt(x * x + y * y); }
        }

        public void Normalize() {
            float m = magnitude;
            if (m > 1e-5f) {
                x /= m;
                y /= m;
            } else {
                x = 0f;
                y = 0f;
            }
        }

        public static float Dot(Vector2 lhs, Vector2 rhs) {
            return lhs.x * rhs.x + lhs.y * rhs.y;
        }

        public static Vector2 operator +(Vector2 a, Vector2 b) {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        public static Vector2 operator -(Vector2 a, Vector2 b) {
            return new Vector2(a.x - b.x, a.y - b.y);
        }

        public static Vector2 operator *(Vector2 a, float d) {
            return new Vector2(a.x * d, a.y * d);
        }

        public static implicit operator Vector3(Vector2 v) {
            return new Vector3(v.x, v.y, 0f);
        }

        public static implicit operator Vector2(Vector3 v) {
            return new Vector2(v.x, v.y);
        }

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y);
        }
    }

    /// <summary>3D vector; == compares with a small tolerance.</summary>
    public struct Vector3 {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero {
            get { return new Vector3(0f, 0f, 0f); }
        }

        public static Vector3 one {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 forward {
            get { return new Vector3(0f, 0f, 1f); }
        }

        public void Set(float newX, float newY, float newZ) {
            x = newX;
            y = newY;
            z = newZ;
        }

        public static float Distance(Vector3 a, Vector3 b) {
            float dx = a.x - b.x, dy = a.y - b.y, dz = a.z - b.z;
            return (float)Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
            t = Mathf.Clamp01(t);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator *(Vector3 a, float d) {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static Vector3 operator /(Vector3 a, float d) {
            return new Vector3(a.x / d, a.y / d, a.z / d);
        }

        /// <summary>True when the vectors are closer than 1e-5.</summary>
        public static bool operator ==(Vector3 lhs, Vector3 rhs) {
            float dx = lhs.x - rhs.x, dy = lhs.y - rhs.y, dz = lhs.z - rhs.z;
            return dx * dx + dy * dy + dz * dz < 9.99999944E-11f;
        }

        public static bool operator !=(Vector3 lhs, Vector3 rhs) {
            return !(lhs == rhs);
        }

        /// <summary>Exact comparison, as opposed to ==.</summary>
        public override bool Equals(object other) {
            return other is Vector3 v && x == v.x && y == v.y && z == v.z;
        }

        public override int GetHashCode() {
            return HashCode.Combine(x, y, z);
        }

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    /// <summary>Rotation; only the identity is used (the stand-in models no rotation).</summary>
    public struct Quaternion {
        public float w;

        public static Quaternion identity {
            get { return new Quaternion { w = 1f }; }
        }
    }

    /// <summary>RGBA color, components 0..1.</summary>
    public struct Color {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white {
            get { return new Color(1f, 1f, 1f, 1f); }
        }

        public static Color red {
            get { return new Color(1f, 0f, 0f, 1f); }
        }

        public static Color blue {
            get { return new Color(0f, 0f, 1f, 1f); }
        }

        public static Color Lerp(Color a, Color b, float t) {
            t = Mathf.Clamp01(t);
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }

        public override string ToString() {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    /// <summary>Screen rectangle.</summary>
    public struct Rect {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>Float math helpers.</summary>
    public static class Mathf {
        public const float Rad2Deg = 57.29578f;

        public static float Abs(float f) {
            return Math.Abs(f);
        }

        public static float Acos(float f) {
            return (float)Math.Acos(f);
        }

        public static float Floor(float f) {
            return (float)Math.Floor(f);
        }

        public static int RoundToInt(float f) {
            return (int)Math.Round(f, MidpointRounding.ToEven);
        }

        public static float Min(float a, float b) {
            return a < b ? a : b;
        }

        public static float Clamp(float value, float min, float max) {
            return value < min ? min : value > max ? max : value;
        }

        public static float Clamp01(float value) {
            return Clamp(value, 0f, 1f);
        }

        public static float Lerp(float a, float b, float t) {
            return a + (b - a) * Clamp01(t);
        }

        public static float InverseLerp(float a, float b, float value) {
            return a != b ? Clamp01((value - a) / (b - a)) : 0f;
        }

        public static float MoveTowards(float current, float target, float maxDelta) {
            if (Math.Abs(target - current) <= maxDelta) {
                return target;
            }
            return current + Math.Sign(target - current) * maxDelta;
        }

        public static bool Approximately(float a, float b) {
            return Math.Abs(b - a) < Math.Max(1E-06f * Math.Max(Math.Abs(a), Math.Abs(b)), float.Epsilon * 8f);
        }
    }

    /// <summary>Engine random numbers: int Range excludes max, float Range includes it.</summary>
    public static class Random {
        private static System.Random s_random = new System.Random();

        /// <summary>Reseeds the generator (for repeatable runs).</summary>
        public static void InitState(int seed) {
            // A seed here gives the sequence of System.Random, not the numbers Unity's own
            // generator gives for the same seed, so seeded runs do not reproduce the engine's
            // values.
            s_random = new System.Random(seed);
        }

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value {
            get { return (float)(s_random.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); }
        }

        public static float Range(float minInclusive, float maxInclusive) {
            return minInclusive + (maxInclusive - minInclusive) * value;
        }

        public static int Range(int minInclusive, int maxExclusive) {
            return maxExclusive <= minInclusive ? minInclusive : s_random.Next(minInclusive, maxExclusive);
        }
    }

    /// <summary>A key of an AnimationCurve.</summary>
    public struct Keyframe {
        public float time;
        public float value;

        public Keyframe(float time, float value) {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>A curve through keys, evaluated linearly between them and held flat outside.</summary>
    public class AnimationCurve {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) {
            this.keys = keys ?? new Keyframe[0];
        }

        /// <summary>
        /// Between two keys this stub interpolates in a straight line, unlike Unity, which uses
        /// each key's tangents (Hermite curves), so values between keys can differ. For example,
        /// with keys (0, 0) and (2, 10), time 0.5 gives t = 0.25 and the value 2.5. Before the
        /// first key and after the last, the curve holds that key's value, as Unity's default
        /// clamped wrap does.
        /// </summary>
        public float Evaluate(float time) {
            if (keys.Length == 0) {
                return 0f;
            }
            Keyframe[] k = (Keyframe[])keys.Clone();
            Array.Sort(k, (p, q) => p.time.CompareTo(q.time));
            if (time <= k[0].time) {
                return k[0].value;
            }
            for (int i = 1; i < k.Length; i++) {
                if (time <= k[i].time) {
                    float span = k[i].time - k[i - 1].time;
                    float t = span > 0f ? (time - k[i - 1].time) / span : 1f;
                    return k[i - 1].value + (k[i].value - k[i - 1].value) * t;
                }
            }
            return k[k.Length - 1].value;
        }
    }
}
