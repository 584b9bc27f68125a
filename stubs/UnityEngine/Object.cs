// Stand-in for the Unity engine: objects, components and their messages, run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
    public class Object {
        public string name;
        internal bool destroyed;

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (IsNull(a) && IsNull(b)); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Only a GameObject can be cloned and rotation is ignored; Unity also clones from a
        /// component, returning the copy's matching component, and applies the rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            var map = new Dictionary<Object, Object>();
            GameObject clone = Host.Clone((GameObject)(Object)original, null, map);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            Host.Wake(clone);
            return (T)(Object)clone;
        }

        /// <summary>
        /// Only GameObjects are accepted; Unity's Destroy also removes a single component.
        /// </summary>
        public static void Destroy(Object obj) { Host.destroyQueue.Add((GameObject)obj); }

        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).persistent = true; }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal bool live = true, persistent;
        public int layer;
        public string tag = "Untagged";
        public Scene scene;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name) {
            this.name = name;
            scene = SceneManager.GetActiveScene();
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }

        public bool activeInHierarchy {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value) {
            if (value == activeSelf) return;
            bool was = activeInHierarchy;
            if (!value) Host.Disable(this);
            activeSelf = value;
            if (value && !was && activeInHierarchy) Host.Wake(this);
        }

        public T GetComponent<T>() where T : class {
            foreach (var c in components)
                if (c is T t) return t;
            return null;
        }

        public T AddComponent<T>() where T : Component, new() {
            var c = new T();
            c.gameObject = this;
            components.Add(c);
            if (live && !Host.building && activeInHierarchy) Host.Wake(c);
            return c;
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SendMessage(string methodName) { Host.Send(this, methodName); }
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
        internal virtual void OnWake() {}
    }

    public class Transform : Component {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Adds the parent's position only; Unity also applies the parent's rotation and scale.
        /// </summary>
        public Vector3 position {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform parent {
            get { return parentTransform; }
            // Keeps localPosition, so the world position shifts; Unity keeps the world position
            // and rewrites localPosition.
            set {
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
            }
        }
    }

    public class MonoBehaviour : Component {
        internal bool awoken, started;
        public bool enabled = true;

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName) {
            return StartCoroutine((IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null));
        }

        public static void print(object message) { Debug.Log(message); }
    }
}
