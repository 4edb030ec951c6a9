// A stand-in for the Unity engine: vectors, turns, colours, rays, planes and random numbers.
using System;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
        internal N.Vector3 n => new N.Vector3(x, y, z);

        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 right => new Vector3(1, 0, 0);

        /// <summary>
        /// Any index other than 0 or 1 gives z in this stub, where Unity throws for an index
        /// outside 0 to 2.
        /// </summary>
        public float this[int i] => i == 0 ? x : i == 1 ? y : z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.n + b.n);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.n - b.n);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.n * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a.n, b.n);
        public static float Dot(Vector3 a, Vector3 b) => N.Vector3.Dot(a.n, b.n);
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.n * b.n);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float d = Distance(current, target);
            return d <= maxDistanceDelta ? target : current + (target - current) * (maxDistanceDelta / d);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Quaternion
    {
        internal N.Quaternion q;

        internal Quaternion(N.Quaternion q) => this.q = q;

        public static Quaternion identity => new Quaternion(N.Quaternion.Identity);

        /// <summary>Turns z degrees about the z axis, then x about the x axis, then y about the y axis.</summary>
        public static Quaternion Euler(float x, float y, float z) =>
            new Quaternion(N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad));

        public static Vector3 operator *(Quaternion rotation, Vector3 point) => new Vector3(N.Vector3.Transform(point.n, rotation.q));

        /// <summary>Each angle within 0 to 360; looking straight up or down, the turn is all in y.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
                bool straight = MathF.Abs(f.y) > 0.9999f;
                return new Vector3(
                    Wrap(MathF.Asin(Mathf.Clamp(-f.y, -1, 1))),
                    Wrap(straight ? Mathf.Atan2(-r.z, r.x) : Mathf.Atan2(f.x, f.z)),
                    Wrap(straight ? 0 : Mathf.Atan2(r.y, u.y)));
            }
        }

        static float Wrap(float radians) => ((radians * Mathf.Rad2Deg) % 360 + 360) % 360;
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180, Rad2Deg = 180 / MathF.PI;
        public static float Round(float f) => MathF.Round(f);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        /// <summary>
        /// Math.Clamp throws when min is greater than max, while Unity's Mathf.Clamp returns a
        /// value without throwing.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color yellow => new Color(1, 0.92f, 0.016f);

        public static Color Lerp(Color a, Color b, float t) =>
            new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));

        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            // A zero direction normalises to NaN components here, where Unity's normalisation
            // gives a zero vector.
            this.direction = new Vector3(N.Vector3.Normalize(direction.n));
        }

        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct Plane
    {
        Vector3 normal;
        float distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            // A zero normal likewise gives NaN components here rather than Unity's zero vector.
            normal = new Vector3(N.Vector3.Normalize(inNormal.n));
            distance = -Vector3.Dot(normal, inPoint);
        }

        /// <summary>False when the ray runs along the plane or away from it.</summary>
        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normal);
            enter = MathF.Abs(along) < 1e-6f ? 0 : (-Vector3.Dot(ray.origin, normal) - distance) / along;
            return enter > 0;
        }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>From min up to, but not including, max.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);
    }
}
