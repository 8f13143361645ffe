// Stand-in for Unity's objects and components (Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): only the members the game and its host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Object
    {
        static int lastId;
        int id = ++lastId;
        internal bool destroyed;

        public virtual string name { get; set; }

        public int GetInstanceID()
        {
            return id;
        }

        /// <summary>Unity's null: a destroyed object counts as null.</summary>
        public static implicit operator bool(Object _o)
        {
            return !ReferenceEquals(_o, null) && !_o.destroyed;
        }

        public static bool operator ==(Object _a, Object _b)
        {
            if (!_a || !_b)
            {
                return !_a && !_b;
            }
            return ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b)
        {
            return !(_a == _b);
        }

        /// <summary>
        /// Destruction is immediate in this stub, unlike Unity, which destroys at the end of the
        /// frame.
        /// </summary>
        public static void Destroy(Object _obj)
        {
            if (!_obj)
            {
                return;
            }
            GameObject go = _obj as GameObject;
            if (ReferenceEquals(go, null))
            {
                // A destroyed component is only marked here and stays in its GameObject's list, so
                // GetComponent can still return it, and it gets no OnDestroy. Unity removes it and
                // calls OnDestroy.
                _obj.destroyed = true;
                return;
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Destroy(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    Engine.Call(b, "OnDestroy", null);
                }
                c.destroyed = true;
            }
            if (go.transform.parentT)
            {
                go.transform.parentT.children.Remove(go.transform);
            }
            go.destroyed = true;
            Engine.objects.Remove(go);
        }

        public static void DestroyObject(Object _obj)
        {
            Destroy(_obj);
        }

        /// <summary>
        /// This stub takes only a GameObject and throws for a component. Unity also accepts a
        /// component and keeps its GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object _obj)
        {
            ((GameObject)_obj).keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>
        /// Only components are collected, so asking for GameObject finds nothing here, whereas
        /// Unity returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is T t)
                        {
                            found.Add(t);
                        }
                    }
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// Copies the GameObject with its children and components; references to the original's
        /// objects, array elements too, point at the copies. The copy is active.
        /// </summary>
        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation) where T : Object
        {
            GameObject source = _original as GameObject ?? ((Component)(Object)_original).gameObject;
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = Copy(source, copies);
            foreach (Object o in copies.Values)
            {
                if (o is Component c && !(o is Transform))
                {
                    Remap(c, copies);
                }
            }
            copy.transform.position = _position;
            copy.transform.rotation = _rotation;
            // The copy is always made active, unlike Unity, where a clone of an inactive original
            // stays inactive.
            copy.SetActive(true);
            return (T)copies[_original];
        }

        static GameObject Copy(GameObject _source, Dictionary<Object, Object> _copies)
        {
            GameObject go = new GameObject(_source.name);
            go.active = _source.active;
            go.tag = _source.tag;
            go.transform.localPosition = _source.transform.localPosition;
            go.transform.localRotation = _source.transform.localRotation;
            _copies[_source] = go;
            _copies[_source.transform] = go.transform;
            foreach (Component c in _source.components)
            {
                if (!(c is Transform))
                {
                    // MemberwiseClone copies every field, serialized or not, and leaves lists and
                    // non-Object arrays shared with the original. Unity copies only serialized
                    // fields, each as its own copy.
                    Component copy = (Component)c.MemberwiseClone();
                    copy.id = ++lastId;
                    copy.gameObject = go;
                    if (copy is MonoBehaviour b)
                    {
                        b.awoken = b.started = false;
                    }
                    go.components.Add(copy);
                    _copies[c] = copy;
                }
            }
            foreach (Transform child in _source.transform.children)
            {
                Transform t = Copy(child.gameObject, _copies).transform;
                t.parentT = go.transform;
                go.transform.children.Add(t);
            }
            return go;
        }

        static void Remap(Component _c, Dictionary<Object, Object> _copies)
        {
            for (Type t = _c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(_c);
                    if (v is Object o && _copies.TryGetValue(o, out Object copy))
                    {
                        f.SetValue(_c, copy);
                    }
                    else if (v is Object[] array)
                    {
                        Object[] copyArray = (Object[])array.Clone();
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (array[i] is Object e && _copies.TryGetValue(e, out Object item))
                            {
                                copyArray[i] = item;
                            }
                        }
                        f.SetValue(_c, copyArray);
                    }
                }
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool keep;
        internal string scene = Engine.loadingScene;
        public string tag = "Untagged";

        public GameObject(string _name)
        {
            name = _name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (!transform.parentT || transform.parentT.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only Awake runs on activation. This stub has no OnEnable or OnDisable, which Unity calls
        /// on activation and deactivation.
        /// </summary>
        public void SetActive(bool _value)
        {
            bool was = activeInHierarchy;
            active = _value;
            if (!was && activeInHierarchy)
            {
                Awaken();
            }
        }

        void Awaken()
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken)
                {
                    b.awoken = true;
                    Engine.Call(b, "Awake", null);
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.active)
                {
                    child.gameObject.Awaken();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type _type)
        {
            foreach (RequireComponent r in _type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Exists(x => r.type.IsInstanceOfType(x)))
                {
                    AddComponent(r.type);
                }
            }
            Component c = (Component)Activator.CreateInstance(_type, true);
            c.gameObject = this;
            Serializer.Fill(c);
            if (c is RectTransform rect)
            {
                Transform old = transform;
                rect.localPosition = old.localPosition;
                rect.localRotation = old.localRotation;
                rect.children = old.children;
                rect.children.ForEach(x => x.parentT = rect);
                rect.parentT = old.parentT;
                if (old.parentT)
                {
                    old.parentT.children[old.parentT.children.IndexOf(old)] = rect;
                }
                old.destroyed = true;
                components[0] = rect;
            }
            else
            {
                components.Add(c);
            }
            if (activeInHierarchy && c is MonoBehaviour b)
            {
                b.awoken = true;
                Engine.Call(b, "Awake", null);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)components.Find(x => x is T);
        }

        /// <summary>Calls the method of that name on each of its MonoBehaviours.</summary>
        public void SendMessage(string _method, object _value, SendMessageOptions _options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && Engine.Call(b, _method, _value))
                {
                    received = true;
                }
            }
            if (!received && _options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + _method + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        internal Quaternion localRotation = Quaternion.identity;
        public Vector3 localPosition;

        public Vector3 position
        {
            // There is no scale in this stub, so world position uses only the parent's position
            // and rotation. Unity also applies the parent's scale.
            get { return parentT ? parentT.position + parentT.rotation * localPosition : localPosition; }
            set { localPosition = parentT ? parentT.rotation.Inverse() * (value - parentT.position) : value; }
        }

        /// <summary>Set values are normalized; the zero quaternion becomes identity.</summary>
        public Quaternion rotation
        {
            get { return parentT ? parentT.rotation * localRotation : localRotation; }
            set { localRotation = parentT ? parentT.rotation.Inverse() * value.Normalized() : value.Normalized(); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.Euler(); }
        }

        /// <summary>Setting it keeps the world position and rotation.</summary>
        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (parentT)
                {
                    parentT.children.Remove(this);
                }
                parentT = value;
                if (value)
                {
                    value.children.Add(this);
                }
                position = p;
                rotation = r;
            }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public void Translate(Vector3 _translation)
        {
            position = position + rotation * _translation;
        }

        public void SetAsLastSibling()
        {
            if (parentT)
            {
                parentT.children.Remove(this);
                parentT.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so changing it calls no OnEnable or OnDisable, as Unity's
        /// enabled property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine to its first yield at once, then once a frame.</summary>
        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = _routine };
            // Each later step waits exactly one frame, whatever is yielded. Unity honours yields
            // such as WaitForSeconds or another coroutine.
            if (_routine.MoveNext())
            {
                Engine.coroutines.Add(c);
            }
            return c;
        }

        public void StopAllCoroutines()
        {
            Engine.coroutines.RemoveAll(x => x.owner == this);
        }

        /// <summary>Calls the method after _time seconds of scaled time.</summary>
        public void Invoke(string _method, float _time)
        {
            Engine.invokes.Add((this, _method, Time.time + _time));
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
    }

    public class WaitForEndOfFrame
    {
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>Fills null serialized fields as Unity's serializer does.</summary>
    static class Serializer
    {
        internal static void Fill(object _o)
        {
            for (Type t = _o.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only strings, arrays and [Serializable] classes are filled, so a null List
                    // field stays null, whereas Unity's serializer makes it an empty list.
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(_o) == null)
                    {
                        Type ft = f.FieldType;
                        if (ft == typeof(string))
                        {
                            f.SetValue(_o, "");
                        }
                        else if (ft.IsArray)
                        {
                            f.SetValue(_o, Array.CreateInstance(ft.GetElementType(), 0));
                        }
                        else if (ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                        {
                            f.SetValue(_o, Activator.CreateInstance(ft));
                        }
                    }
                }
            }
        }
    }
}
