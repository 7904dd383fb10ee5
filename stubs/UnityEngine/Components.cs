// Stand-in for Unity's built-in components the scripts use: 2D physics bodies and colliders (moved by
// velocity only; contacts come from the host), renderers, text mesh, camera, audio source and the
// animator with its states and state machine behaviours.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool simulated = true;
        public float gravityScale = 1;
        public static float gravity = -9.81f;

        internal void Step(float dt)
        {
            velocity = new Vector2(velocity.x, velocity.y + gravity * gravityScale * dt);
            transform.position = transform.position + (Vector3)(velocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class CircleCollider2D : Collider2D { }


    public class Collision2D
    {
        readonly Collider2D collider;
        public Collision2D(Collider2D collider) => this.collider = collider;
        public GameObject gameObject => collider.gameObject;
    }

    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
        public int fontSize;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 0.54f;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                return Engine.SceneObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (p.y - c.y) / (2 * orthographicSize) + 0.5f, p.z - c.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        bool playing;
        float startedAt;

        public bool isPlaying => playing && clip != null && Time.time - startedAt < clip.length;
        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() => playing = false;
    }

    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;
        internal AnimatorStateInfo(string name) { stateName = name; }
        public bool IsName(string name) => stateName == name;
    }

    /// <summary>
    /// States come from the host: each with the trigger that enters it and its behaviours. The first
    /// state is entered each time the animator is enabled; SetTrigger moves to the state the trigger
    /// names, calling OnStateExit then OnStateEnter. A trigger with no state of its own does nothing.
    /// A state given ExitAfter moves on to the next state after that time, as an animation with exit time.
    /// </summary>
    public class Animator : Behaviour
    {
        class State
        {
            public string name, trigger;
            public float exit;
            public Vector3? position;
            public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        }

        readonly List<State> states = new List<State>();
        State current;
        float enteredAt;

        public Animator AddState(string name, string trigger, params StateMachineBehaviour[] behaviours)
        {
            states.Add(new State { name = name, trigger = trigger, behaviours = behaviours.ToList() });
            return this;
        }

        /// <summary>Host side: the last state added moves on to the next after that many seconds.</summary>
        public Animator ExitAfter(float seconds) { states[states.Count - 1].exit = seconds; return this; }

        /// <summary>Host side: the last state added is a clip that puts its object at that local position.</summary>
        public Animator Holds(Vector3 position) { states[states.Count - 1].position = position; return this; }

        internal void Tick()
        {
            if (current != null && current.exit > 0 && isActiveAndEnabled && Time.time - enteredAt >= current.exit - 1e-5f) Enter(states[states.IndexOf(current) + 1]);
        }

        public string CurrentState => current?.name;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(current?.name);

        public void SetTrigger(string name)
        {
            if (!isActiveAndEnabled) return;
            State next = states.FirstOrDefault(s => s.trigger == name && s != current);
            if (next != null) Enter(next);
        }

        void Enter(State next)
        {
            State old = current;
            if (old != null)
                foreach (var b in old.behaviours) Engine.Guard(() => b.OnStateExit(this, new AnimatorStateInfo(old.name), 0));
            current = next;
            enteredAt = Time.time;
            if (next.position.HasValue) transform.localPosition = next.position.Value;
            foreach (var b in next.behaviours) Engine.Guard(() => b.OnStateEnter(this, new AnimatorStateInfo(next.name), 0));
        }

        internal protected override void EngineEnable()
        {
            if (states.Count > 0) Enter(states[0]);
        }

        internal protected override void EngineDisable() => current = null;

        internal protected override void CopyFrom(Component source, Engine.Cloner cloner)
        {
            foreach (State s in ((Animator)source).states)
                states.Add(new State { name = s.name, trigger = s.trigger, exit = s.exit, position = s.position, behaviours = s.behaviours.Select(b => (StateMachineBehaviour)Activator.CreateInstance(b.GetType())).ToList() });
        }
    }
}
