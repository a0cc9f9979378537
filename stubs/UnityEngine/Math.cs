// Stand-in for the Unity engine (UnityEngine): vectors, colours, curves and the maths helpers. Not
// Unity's code; written from how the game calls it. See README.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Value types and static helpers for vectors, rotations, colours, random numbers and key-based
    /// curves, built on System.MathF and System.Random.
    /// </summary>
    [Serializable]
    public struct Vector2
    {
        public float x, y;
        public Vector2(float _x, float _y) { x = _x; y = _y; }
        public static Vector2 zero => new Vector2(0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public static Vector2 operator +(Vector2 _a, Vector2 _b) => new Vector2(_a.x + _b.x, _a.y + _b.y);
        public static Vector2 operator -(Vector2 _a, Vector2 _b) => new Vector2(_a.x - _b.x, _a.y - _b.y);
        public static Vector2 operator *(Vector2 _a, float _d) => new Vector2(_a.x * _d, _a.y * _d);
        public static bool operator ==(Vector2 _a, Vector2 _b) => (_a - _b).magnitude < 1e-5f;
        public static bool operator !=(Vector2 _a, Vector2 _b) => !(_a == _b);
        public static implicit operator Vector3(Vector2 _v) => new Vector3(_v.x, _v.y, 0);
        public static implicit operator Vector2(Vector3 _v) => new Vector2(_v.x, _v.y);
        public override bool Equals(object _other) => _other is Vector2 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    [Serializable]
    public struct Vector2Int
    {
        public int x, y;
        public Vector2Int(int _x, int _y) { x = _x; y = _y; }
    }

    [Serializable]
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float _x, float _y, float _z = 0) { x = _x; y = _y; z = _z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(sqrMagnitude);
        public float sqrMagnitude => x * x + y * y + z * z;
        public static Vector3 operator +(Vector3 _a, Vector3 _b) => new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        public static Vector3 operator -(Vector3 _a, Vector3 _b) => new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
        public static Vector3 operator -(Vector3 _a) => new Vector3(-_a.x, -_a.y, -_a.z);
        public static Vector3 operator *(Vector3 _a, float _d) => new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
        public static Vector3 operator *(float _d, Vector3 _a) => _a * _d;
        public static Vector3 operator /(Vector3 _a, float _d) => new Vector3(_a.x / _d, _a.y / _d, _a.z / _d);
        public static bool operator ==(Vector3 _a, Vector3 _b) => (_a - _b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 _a, Vector3 _b) => !(_a == _b);
        public static Vector3 Scale(Vector3 _a, Vector3 _b) => new Vector3(_a.x * _b.x, _a.y * _b.y, _a.z * _b.z);
        internal static Vector3 InverseScale(Vector3 _a, Vector3 _b) => new Vector3(_b.x == 0 ? 0 : _a.x / _b.x, _b.y == 0 ? 0 : _a.y / _b.y, _b.z == 0 ? 0 : _a.z / _b.z);
        public static Vector3 Lerp(Vector3 _a, Vector3 _b, float _t) => _a + (_b - _a) * Mathf.Clamp01(_t);

        public static Vector3 MoveTowards(Vector3 _current, Vector3 _target, float _maxDistanceDelta)
        {
            Vector3 toTarget = _target - _current;
            float distance = toTarget.magnitude;
            if (distance <= _maxDistanceDelta || distance == 0) return _target;
            return _current + toTarget / distance * _maxDistanceDelta;
        }

        public override bool Equals(object _other) => _other is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    [Serializable]
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float _x, float _y, float _z, float _w) { x = _x; y = _y; z = _z; w = _w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Rotation about z, then x, then y (degrees), as Unity orders Euler angles.</summary>
        public static Quaternion Euler(Vector3 _euler) => Euler(_euler.x, _euler.y, _euler.z);

        public static Quaternion Euler(float _x, float _y, float _z)
        {
            Quaternion Axis(float _degrees, Vector3 _axis)
            {
                float half = _degrees * Mathf.Deg2Rad / 2;
                float s = MathF.Sin(half);
                return new Quaternion(_axis.x * s, _axis.y * s, _axis.z * s, MathF.Cos(half));
            }
            return Axis(_y, Vector3.up) * Axis(_x, Vector3.right) * Axis(_z, Vector3.forward);
        }

        public static Quaternion Inverse(Quaternion _q) => new Quaternion(-_q.x, -_q.y, -_q.z, _q.w);

        public static Quaternion operator *(Quaternion _a, Quaternion _b) => new Quaternion(
            _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
            _a.w * _b.y + _a.y * _b.w + _a.z * _b.x - _a.x * _b.z,
            _a.w * _b.z + _a.z * _b.w + _a.x * _b.y - _a.y * _b.x,
            _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);

        public static Vector3 operator *(Quaternion _q, Vector3 _v)
        {
            Quaternion p = _q * new Quaternion(_v.x, _v.y, _v.z, 0) * Inverse(_q);
            return new Vector3(p.x, p.y, p.z);
        }
    }

    [Serializable]
    public struct Color
    {
        public float r, g, b, a;
        public Color(float _r, float _g, float _b, float _a = 1) { r = _r; g = _g; b = _b; a = _a; }
        public static Color black => new Color(0, 0, 0);
        public static Color white => new Color(1, 1, 1);
        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
        public static Color yellow => new Color(1, 0.92156863f, 0.015686275f);
        public static Color gray => new Color(0.5f, 0.5f, 0.5f);
        /// <summary>
        /// Compares each channel exactly, unlike Unity, whose Color equality treats channels closer
        /// than about 1e-5 as equal, so colours that differ only by float rounding compare unequal
        /// here.
        /// </summary>
        public static bool operator ==(Color _a, Color _b) => _a.r == _b.r && _a.g == _b.g && _a.b == _b.b && _a.a == _b.a;
        public static bool operator !=(Color _a, Color _b) => !(_a == _b);
        /// <summary>
        /// This is internal here, so game code cannot call it, while Unity's Color.Lerp is public.
        /// </summary>
        internal static Color Lerp(Color _a, Color _b, float _t)
        {
            _t = Mathf.Clamp01(_t);
            return new Color(_a.r + (_b.r - _a.r) * _t, _a.g + (_b.g - _a.g) * _t, _a.b + (_b.b - _a.b) * _t, _a.a + (_b.a - _a.a) * _t);
        }
        public override bool Equals(object _other) => _other is Color c && this == c;
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public const float Rad2Deg = 180f / MathF.PI;
        public static float Clamp(float _value, float _min, float _max) => _value < _min ? _min : _value > _max ? _max : _value;
        public static float Clamp01(float _value) => Clamp(_value, 0, 1);
        public static float Lerp(float _a, float _b, float _t) => _a + (_b - _a) * Clamp01(_t);
        public static float InverseLerp(float _a, float _b, float _value) => _a == _b ? 0 : Clamp01((_value - _a) / (_b - _a));
        public static int RoundToInt(float _value) => (int)MathF.Round(_value, MidpointRounding.ToEven);
        public static int FloorToInt(float _value) => (int)MathF.Floor(_value);
        public static float Min(float _a, float _b) => _a < _b ? _a : _b;
        public static int Min(int _a, int _b) => _a < _b ? _a : _b;
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();
        public static void InitState(int _seed) => generator = new System.Random(_seed);
        /// <summary>
        /// Draws from System.Random.NextDouble, which stays below 1, while Unity's Random.value can
        /// also return 1.
        /// </summary>
        public static float value => (float)generator.NextDouble();
        /// <summary>Integers: the upper bound is excluded. Floats: both bounds included.</summary>
        public static int Range(int _min, int _max) => _max <= _min ? _min : generator.Next(_min, _max);
        public static float Range(float _min, float _max) => _min + (float)generator.NextDouble() * (_max - _min);
    }

    [Serializable]
    public struct Keyframe
    {
        /// <summary>
        /// Keys carry only time and value; Unity's keyframes also hold tangents and weights, which
        /// this stub has no fields for.
        /// </summary>
        public float time, value;
        public Keyframe(float _time, float _value) { time = _time; value = _value; }
    }

    /// <summary>Evaluates linearly between its keys.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] _keys) { keys = _keys; }

        public float Evaluate(float _time)
        {
            if (keys.Length == 0) return 0;
            if (_time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (_time <= keys[i].time)
                {
                    return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, _time));
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color _color, float _time) { color = _color; time = _time; }
    }

    /// <summary>Evaluates linearly between its colour keys.</summary>
    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };

        public Color Evaluate(float _time)
        {
            if (_time <= colorKeys[0].time) return colorKeys[0].color;
            for (int i = 1; i < colorKeys.Length; i++)
            {
                if (_time <= colorKeys[i].time)
                {
                    // Blends all four channels, alpha included, unlike Unity, which ignores the
                    // alpha of colour keys and takes alpha from separate alpha keys that this stub
                    // lacks.
                    return Color.Lerp(colorKeys[i - 1].color, colorKeys[i].color, Mathf.InverseLerp(colorKeys[i - 1].time, colorKeys[i].time, _time));
                }
            }
            return colorKeys[colorKeys.Length - 1].color;
        }
    }

    [Serializable]
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask _mask) => _mask.value;
        public static implicit operator LayerMask(int _value) => new LayerMask { value = _value };
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 _origin, Vector3 _direction) { origin = _origin; direction = _direction; }
    }
}
