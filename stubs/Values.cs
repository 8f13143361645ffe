// Stand-in for Unity's value types and static services (vectors, colours, Mathf, Random, Time,
// Debug, PlayerPrefs kept in memory, Application, Screen, Input, RenderSettings, Resources).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float _x, float _y)
        {
            x = _x;
            y = _y;
        }

        public static Vector2 operator -(Vector2 _a, Vector2 _b)
        {
            return new Vector2(_a.x - _b.x, _a.y - _b.y);
        }

        public static implicit operator Vector3(Vector2 _v)
        {
            return new Vector3(_v.x, _v.y, 0);
        }

        public static implicit operator Vector2(Vector3 _v)
        {
            return new Vector2(_v.x, _v.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 forward
        {
            get { return new Vector3(0, 0, 1); }
        }

        public static Vector3 operator +(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.x + _b.x, _a.y + _b.y, _a.z + _b.z);
        }

        public static Vector3 operator -(Vector3 _a, Vector3 _b)
        {
            return new Vector3(_a.x - _b.x, _a.y - _b.y, _a.z - _b.z);
        }

        public static Vector3 operator *(Vector3 _a, float _d)
        {
            return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d);
        }

        public static Vector3 operator /(Vector3 _a, float _d)
        {
            return new Vector3(_a.x / _d, _a.y / _d, _a.z / _d);
        }

        public static bool operator ==(Vector3 _a, Vector3 _b)
        {
            // Exact equality of each component, whereas Unity's == also counts vectors less than
            // about 1e-5 apart as equal.
            return _a.x == _b.x && _a.y == _b.y && _a.z == _b.z;
        }

        public static bool operator !=(Vector3 _a, Vector3 _b)
        {
            return !(_a == _b);
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float _x, float _y, float _z, float _w)
        {
            x = _x;
            y = _y;
            z = _z;
            w = _w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0, 0, 0, 1); }
        }

        public static Quaternion operator *(Quaternion _a, Quaternion _b)
        {
            return new Quaternion(
                _a.w * _b.x + _a.x * _b.w + _a.y * _b.z - _a.z * _b.y,
                _a.w * _b.y + _a.y * _b.w + _a.z * _b.x - _a.x * _b.z,
                _a.w * _b.z + _a.z * _b.w + _a.x * _b.y - _a.y * _b.x,
                _a.w * _b.w - _a.x * _b.x - _a.y * _b.y - _a.z * _b.z);
        }

        public static Vector3 operator *(Quaternion _q, Vector3 _v)
        {
            // v + w t + u x t, with u the vector part and t = 2 u x v.
            Vector3 t = Cross(_q.x, _q.y, _q.z, _v) * 2;
            return _v + t * _q.w + Cross(_q.x, _q.y, _q.z, t);
        }

        static Vector3 Cross(float _x, float _y, float _z, Vector3 _v)
        {
            return new Vector3(_y * _v.z - _z * _v.y, _z * _v.x - _x * _v.z, _x * _v.y - _y * _v.x);
        }

        internal Quaternion Normalized()
        {
            float m = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
            return m == 0 ? identity : new Quaternion(x / m, y / m, z / m, w / m);
        }

        internal Quaternion Inverse()
        {
            return new Quaternion(-x, -y, -z, w);
        }

        /// <summary>Euler angles in Unity's z, x, y order, each 0 to 360.</summary>
        internal Vector3 Euler()
        {
            double ex = Math.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1));
            double ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
            double ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
            return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
        }

        static float Degrees(double _radians)
        {
            return (float)((_radians * 180 / Math.PI + 360) % 360);
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float _r, float _g, float _b, float _a)
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }

        public static Color gray
        {
            get { return new Color(0.5f, 0.5f, 0.5f, 1); }
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte _r, byte _g, byte _b, byte _a)
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }

        public static implicit operator Color(Color32 _c)
        {
            return new Color(_c.r / 255f, _c.g / 255f, _c.b / 255f, _c.a / 255f);
        }

        public static implicit operator Color32(Color _c)
        {
            return new Color32(Byte(_c.r), Byte(_c.g), Byte(_c.b), Byte(_c.a));
        }

        static byte Byte(float _f)
        {
            return (byte)Math.Round(Mathf.Clamp01(_f) * 255f);
        }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float _x, float _y, float _width, float _height)
        {
            x = _x;
            y = _y;
            width = _width;
            height = _height;
        }

        public Vector2 size
        {
            get { return new Vector2(width, height); }
        }
    }

    public static class Mathf
    {
        public static float Clamp(float _value, float _min, float _max)
        {
            return _value < _min ? _min : _value > _max ? _max : _value;
        }

        public static float Clamp01(float _value)
        {
            return Clamp(_value, 0, 1);
        }

        public static float Lerp(float _a, float _b, float _t)
        {
            return _a + (_b - _a) * Clamp01(_t);
        }

        public static float Min(float _a, float _b)
        {
            return _a < _b ? _a : _b;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int _min, int _max)
        {
            return _max > _min ? random.Next(_min, _max) : _min;
        }

        public static float Range(float _min, float _max)
        {
            // Never returns _max, while Unity's float Range can return it.
            return _min + (float)random.NextDouble() * (_max - _min);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time;

        public static float deltaTime
        {
            // Every frame counts as 0.02 seconds scaled by timeScale, whereas Unity measures the
            // real frame time.
            get { return 0.02f * timeScale; }
        }

        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }
    }

    public static class Debug
    {
        public static void Log(object _message)
        {
            Console.WriteLine(_message);
        }

        public static void LogError(object _message)
        {
            Console.Error.WriteLine(_message);
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string _key, int _default)
        {
            return prefs.TryGetValue(_key, out object v) ? (int)v : _default;
        }

        public static float GetFloat(string _key, float _default)
        {
            return prefs.TryGetValue(_key, out object v) ? (float)v : _default;
        }

        public static void SetInt(string _key, int _value)
        {
            prefs[_key] = _value;
        }

        public static void SetFloat(string _key, float _value)
        {
            prefs[_key] = _value;
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    public static class Application
    {
        public static string dataPath
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "Data"); }
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Fixed at 640 by 480, where Unity reports the actual window's size.
            get { return 640; }
        }

        public static int height
        {
            get { return 480; }
        }
    }

    public static class Input
    {
        public static bool GetKeyDown(string _key)
        {
            return Engine.keys.Contains(_key);
        }
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class TextAsset : Object
    {
        public TextAsset(string _text)
        {
            text = _text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        /// <summary>The text of the first file Resources/_path.* under the current folder.</summary>
        public static T Load<T>(string _path) where T : Object
        {
            string folder = Path.Combine("Resources", Path.GetDirectoryName(_path));
            if (!Directory.Exists(folder))
            {
                return null;
            }
            string[] files = Directory.GetFiles(folder, Path.GetFileName(_path) + ".*");
            Array.Sort(files);
            // Only text assets are made: for any other T the as cast gives null, whereas Unity
            // loads an asset of that type.
            return files.Length > 0 ? new TextAsset(File.ReadAllText(files[0])) as T : null;
        }
    }
}
