// Stand-in for the Unity engine's vector, rotation and colour types: only what the game's scripts
// use. A rotation is kept as its Euler angles; there is no 3D rotation here.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 right => new Vector2(1, 0);

        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public Vector2 normalized => magnitude > 1e-5f ? new Vector2(x / magnitude, y / magnitude) : zero;

        public static Vector2 Reflect(Vector2 inDirection, Vector2 inNormal)
        {
            float twiceDot = 2 * (inDirection.x * inNormal.x + inDirection.y * inNormal.y);
            return new Vector2(inDirection.x - twiceDot * inNormal.x, inDirection.y - twiceDot * inNormal.y);
        }

        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);

        public static Vector2 operator *(float d, Vector2 v) => v * d;

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 v, float d) => new Vector3(v.x * d, v.y * d, v.z * d);

        /// <summary>
        /// Equal when less than 1e-5 apart, so rounding does not split equal positions or angles.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            if (distance <= maxDistanceDelta || distance == 0)
            {
                return target;
            }
            return current + toTarget * (maxDistanceDelta / distance);
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return a + (b - a) * t;
        }

        public override bool Equals(object other) => other is Vector3 v && this == v;

        /// <summary>
        /// Every vector hashes to 0 here, unlike Unity, which hashes its components; with the
        /// tolerant equality above, vectors that are equal but not identical must share a hash.
        /// </summary>
        public override int GetHashCode() => 0;

        /// <summary>
        /// Only x and y are printed, unlike Unity, which also prints z, so two vectors that differ
        /// only in z print alike.
        /// </summary>
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Quaternion
    {
        internal Vector3 euler;

        public static Quaternion identity => new Quaternion();

        /// <summary>
        /// Angles are kept in [0, 360), as the engine reports them.
        /// </summary>
        public static Quaternion Euler(Vector3 euler)
        {
            return new Quaternion { euler = new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)) };
        }

        static float Wrap(float angle) => ((angle % 360) + 360) % 360;
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);

        public static Color clear => new Color(0, 0, 0, 0);

        public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1);

        /// <summary>
        /// Unity prints every colour as RGBA with four components; this stub names white, grey and
        /// clear instead, compared exactly.
        /// </summary>
        public override string ToString() => Equals(white) ? "white" : Equals(grey) ? "grey" : Equals(clear) ? "clear" : $"({r}, {g}, {b}, {a})";
    }
}
