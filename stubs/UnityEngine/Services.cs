// Stand-in for the Unity engine (UnityEngine): debug output, application paths, JSON, screen,
// input, camera, 2D physics, rendering, audio and animation. Not Unity's code; written from how the
// game calls it. See README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object _message) => Console.WriteLine(_message);
        public static void LogError(object _message) => Console.Error.WriteLine("Error: " + _message);
    }

    public static class Application
    {
        /// <summary>Host side: a host may point it at a folder of its own.</summary>
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "MelriRo");
    }

    /// <summary>Serializes what Unity would (public and [SerializeField] fields), handing the JSON work on to System.Text.Json.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object _object)
        {
            var data = new Dictionary<string, object>();
            foreach (var field in SerializedData.SerializedFields(_object.GetType()))
            {
                object value = field.GetValue(_object);
                data[field.Name] = value == null || field.FieldType.IsPrimitive || field.FieldType == typeof(string) ? value : JsonDocument.Parse(Write(value)).RootElement;
            }
            return JsonSerializer.Serialize(data);
        }

        private static string Write(object _value) => _value is Array array ? "[" + string.Join(",", Each(array)) + "]" : _value.GetType().IsEnum ? Convert.ToInt32(_value).ToString() : ToJson(_value);

        private static IEnumerable<string> Each(Array _array)
        {
            foreach (var item in _array) yield return item == null ? "null" : item.GetType().IsPrimitive || item is string ? JsonSerializer.Serialize(item) : Write(item);
        }

        public static void FromJsonOverwrite(string _json, object _objectToOverwrite)
        {
            using var document = JsonDocument.Parse(_json);
            foreach (var field in SerializedData.SerializedFields(_objectToOverwrite.GetType()))
            {
                if (document.RootElement.TryGetProperty(field.Name, out var element)) field.SetValue(_objectToOverwrite, Read(element, field.FieldType));
            }
        }

        private static object Read(JsonElement _element, Type _type)
        {
            if (_element.ValueKind == JsonValueKind.Null) return null;
            if (_type.IsEnum) return Enum.ToObject(_type, _element.GetInt32());
            if (_type.IsArray)
            {
                var array = Array.CreateInstance(_type.GetElementType(), _element.GetArrayLength());
                int i = 0;
                foreach (var item in _element.EnumerateArray()) array.SetValue(Read(item, _type.GetElementType()), i++);
                return array;
            }
            if (_type.IsPrimitive || _type == typeof(string)) return _element.Deserialize(_type);
            var instance = Activator.CreateInstance(_type);
            FromJsonOverwrite(_element.GetRawText(), instance);
            return instance;
        }
    }

    public static class Screen
    {
        /// <summary>Host side: the screen size in pixels.</summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        private static Touch[] frameTouches = new Touch[0];
        private static readonly Touch[] none = new Touch[0];
        private static bool mouseHeld, mouseWasHeld, mouseHeldNow;

        public static Touch[] touches => frameTouches;
        public static int touchCount => frameTouches.Length;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int _button) => _button == 0 && mouseHeldNow;
        public static bool GetMouseButtonDown(int _button) => _button == 0 && mouseHeldNow && !mouseWasHeld;
        public static bool GetMouseButtonUp(int _button) => _button == 0 && !mouseHeldNow && mouseWasHeld;

        /// <summary>Host side: the touches of the next frame only.</summary>
        public static void SetTouches(params Touch[] _touches) => frameTouches = _touches;

        /// <summary>Host side: where the mouse is and whether its left button is held, from the next frame on.</summary>
        public static void SetMouse(Vector3 _position, bool _held)
        {
            mousePosition = _position;
            mouseHeld = _held;
        }

        internal static void BeginFrame() => mouseHeldNow = mouseHeld;

        internal static void EndFrame()
        {
            mouseWasHeld = mouseHeldNow;
            frameTouches = none;
        }
    }

    /// <summary>An orthographic camera looking down +z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (var camera in Engine.Live<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.tag == "MainCamera") return camera;
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 _screen)
        {
            float aspect = (float)Screen.width / Screen.height;
            Vector3 center = transform.position;
            return new Vector3(center.x + (_screen.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                center.y + (_screen.y / Screen.height - 0.5f) * 2 * orthographicSize, center.z + _screen.z);
        }

        public Ray ScreenPointToRay(Vector3 _screen) => new Ray(ScreenToWorldPoint(new Vector3(_screen.x, _screen.y, nearClipPlane)), Vector3.forward);
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool Contains(Vector2 _point) => false;
    }

    /// <summary>An axis-aligned box of size × the object's scale around its position plus offset.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override bool Contains(Vector2 _point)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 center = transform.position;
            return MathF.Abs(_point.x - center.x) <= MathF.Abs(size.x * scale.x) / 2 && MathF.Abs(_point.y - center.y) <= MathF.Abs(size.y * scale.y) / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Finds an active, enabled collider on the mask's layers under the ray. A zero direction, as
        /// a ray from an orthographic camera along z has, tests the origin point only; otherwise points
        /// along the ray are tested in steps of 0.05. Where colliders overlap at a point, the one
        /// nearest the camera (smallest world z) wins, and among equals the one added last.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 _origin, Vector2 _direction, float _distance, int _layerMask)
        {
            Vector2 step = _direction.magnitude > 0 ? _direction * (0.05f / _direction.magnitude) : Vector2.zero;
            int count = step == Vector2.zero ? 1 : (int)(_distance / 0.05f) + 1;
            for (int i = 0; i < count; i++)
            {
                Vector2 point = _origin + step * i;
                Collider2D best = null;
                foreach (var behaviour in Engine.Live<Collider2D>())
                {
                    if (!behaviour.isActiveAndEnabled || (_layerMask & (1 << behaviour.gameObject.layer)) == 0 || !behaviour.Contains(point)) continue;
                    if (best == null || behaviour.transform.position.z <= best.transform.position.z) best = behaviour;
                }
                if (best != null) return new RaycastHit2D { collider = best };
            }
            return new RaycastHit2D();
        }
    }

    public class Texture2D : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture2D> textures = new Dictionary<string, Texture2D>();
        public void SetColor(string _name, Color _color) => colors[_name] = _color;
        /// <summary>Host side: what a colour was set to, to look at.</summary>
        public Color GetColor(string _name) => colors.TryGetValue(_name, out var color) ? color : Color.white;
        public void SetTexture(string _name, Texture2D _texture) => textures[_name] = _texture;
    }

    public class Renderer : Component
    {
        private Material materialInstance;
        public bool enabled = true;
        public int sortingOrder;
        public Material material { get => materialInstance ??= new Material(); set => materialInstance = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A blank clip of _lengthSamples / _frequency seconds.</summary>
        public static AudioClip Create(string _name, int _lengthSamples, int _channels, int _frequency, bool _stream)
        {
            return new AudioClip { name = _name, length = (float)_lengthSamples / _frequency };
        }
    }

    /// <summary>Plays a clip in unscaled time, advancing with the frames.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        internal override void Advance(float _unscaled)
        {
            if (!isPlaying || IsDestroyed) return;
            time += _unscaled;
            if (time < clip.length) return;
            if (loop) time %= Math.Max(clip.length, 1e-5f);
            else Stop();
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>Host side: the state last played.</summary>
        public string currentState { get; private set; }

        public void Play(string _stateName) => currentState = _stateName;

        public void Play(string _stateName, int _layer, float _normalizedTime) => currentState = _stateName;

        /// <summary>Host side: the playing clip reaches an event that calls _function with _parameter on this object.</summary>
        public void ReachEvent(string _function, string _parameter) => gameObject.SendMessage(_function, _parameter);
    }
}
