// Stand-in for Unity's GameObject, Component, Behaviour, MonoBehaviour and Transform: only what the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active_self = true;
        internal bool kept;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            EngineHost.objects.Add(this);
            // Every object gets a RectTransform here; Unity gives a plain Transform to objects
            // created this way.
            transform = new RectTransform();
            Attach(transform);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active_self;
        public bool activeInHierarchy => active_self && (transform.parent_t == null || transform.parent_t.gameObject.activeInHierarchy);

        internal void Attach(Component c)
        {
            c.game_object = this;
            components.Add(c);
            EngineHost.components.Add(c);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy) EngineHost.Wake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (!c.destroyed && c is T found) return found;
            return default;
        }

        public void SetActive(bool value)
        {
            if (active_self == value) return;
            bool was = activeInHierarchy;
            active_self = value;
            bool now = activeInHierarchy;
            if (!was && now) EngineHost.Activate(this);
            else if (was && !now) EngineHost.Deactivate(this);
        }
    }

    public class Component : Object
    {
        internal GameObject game_object;
        public GameObject gameObject => game_object;
        public Transform transform => game_object?.transform;
        public override string name
        {
            get => game_object != null ? game_object.name : base.name;
            set { if (game_object != null) game_object.name = value; else base.name = value; }
        }
        public T GetComponent<T>() => game_object.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabled_state = true;
        public bool enabled
        {
            get => enabled_state;
            set
            {
                if (enabled_state == value) return;
                enabled_state = value;
                if (this is MonoBehaviour mb && !destroyed && mb.awoken)
                {
                    if (value && game_object.activeInHierarchy) EngineHost.Wake(mb);
                    else if (!value) EngineHost.Disable(mb);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, on_enabled;
        public void Invoke(string methodName, float time) => EngineHost.AddInvoke(this, methodName, time);
        public Coroutine StartCoroutine(IEnumerator routine) => EngineHost.StartCoroutine(this, routine);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction { }

    public class Transform : Component
    {
        internal Transform parent_t;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 local_position, euler;

        public Vector3 localPosition { get => local_position; set => local_position = value; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 position
        {
            // In this stub the world position is the sum of the parents' positions and ignores
            // their rotation and scale; Unity applies both.
            get => parent_t == null ? local_position : parent_t.position + local_position;
            set => local_position = parent_t == null ? value : value - parent_t.position;
        }
        public Transform parent => parent_t;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// This only adds to the stored angles and changes no position, unlike Unity, where
        /// rotating an object also moves its children.
        /// </summary>
        public void Rotate(Vector3 eulers) => euler += eulers;

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            Link(p);
            position = world;
            bool now = gameObject.activeInHierarchy;
            if (!was && now) EngineHost.Activate(gameObject);
            else if (was && !now) EngineHost.Deactivate(gameObject);
        }

        internal void Link(Transform p)
        {
            parent_t?.children.Remove(this);
            parent_t = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => new Vector2(local_position.x, local_position.y);
            set => local_position = new Vector3(value.x, value.y, local_position.z);
        }
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
    }
}
