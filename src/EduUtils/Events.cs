using System.Collections.Generic;
using EduUtils.Visual;
using UnityEngine;

namespace EduUtils.Events
{
    /// <summary>The games name one event several ways; the aliases share a value.</summary>
    public enum MouseEventType
    {
        DOWN = 0, MOUSE_DOWN = 0,
        UP = 1, MouseUp = 1,
        CLICK = 2, EventClick = 2, OnClick = 2, Click = 2, LEFT_CLICK = 2,
        ENTER = 3
    }

    /// <summary>What MouseEventProccessor looks for on the object under the mouse.</summary>
    public abstract class MouseEventReceiver : MonoBehaviour
    {
        void Awake() { _ = MouseEventProccessor.Instance; }
        internal abstract void Raise(MouseEventType type);
    }

    public abstract class GenericMouseEvent<T> : MouseEventReceiver
    {
        public delegate void MouseDelegate(T target, MouseEventType type);
        public event MouseDelegate MouseEvent;
        protected abstract T Target { get; }
        internal override void Raise(MouseEventType type) => MouseEvent?.Invoke(Target, type);
    }

    public class MouseEventSystem : GenericMouseEvent<GameObject>
    {
        protected override GameObject Target => gameObject;
    }

    /// <summary>On an ObjectSequence whose children carry the colliders.</summary>
    public class SequenceMouseEvent : GenericMouseEvent<ObjectSequence>
    {
        protected override ObjectSequence Target => GetComponent<ObjectSequence>();
    }

    /// <summary>Turns the mouse into events: DOWN on a press, UP on a release, CLICK on a release over the object
    /// pressed, ENTER when the pointer comes over an object (only when captureMouseMouveEvents is set). The event goes
    /// to the topmost collider under the mouse, or, failing mouse-event components there, to its nearest parent with
    /// some; disabled ones get nothing.</summary>
    [DefaultExecutionOrder(-1000)]
    public class MouseEventProccessor : MonoBehaviour
    {
        static MouseEventProccessor instance;
        public static MouseEventProccessor Instance =>
            instance != null ? instance : instance = new GameObject("MouseEventProccessor").AddComponent<MouseEventProccessor>();

        public bool captureMouseMouveEvents;
        GameObject pressed, hovered;

        void Update()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            Vector2 point = cam.ScreenToWorldPoint(Input.mousePosition);
            if (Input.GetMouseButtonDown(0)) Send(pressed = ReceiverAt(point), MouseEventType.DOWN);
            if (Input.GetMouseButtonUp(0))
            {
                GameObject released = ReceiverAt(point);
                Send(released, MouseEventType.UP);
                if (released != null && released == pressed) Send(released, MouseEventType.CLICK);
                pressed = null;
            }
            if (captureMouseMouveEvents)
            {
                GameObject over = ReceiverAt(point);
                if (over != hovered) Send(hovered = over, MouseEventType.ENTER);
            }
        }

        static GameObject ReceiverAt(Vector2 point)
        {
            Collider2D hit = Physics2D.Raycast(point, Vector2.zero).collider;
            for (Transform t = hit == null ? null : hit.transform; t != null; t = t.parent)
                if (t.GetComponent<MouseEventReceiver>() != null) return t.gameObject;
            return null;
        }

        static void Send(GameObject target, MouseEventType type)
        {
            if (target == null) return;
            foreach (var receiver in target.GetComponents<MouseEventReceiver>())
                if (receiver.enabled) receiver.Raise(type);
        }
    }

    /// <summary>Tells the physics messages of its object as events.</summary>
    public class ColliderEventSystem : MonoBehaviour
    {
        public delegate void ColliderDelegate(ColliderEventSystem eventTarget, Collider2D other);
        public event ColliderDelegate TriggerEntered, TriggerExited, ColliderEntered;

        void OnTriggerEnter2D(Collider2D other) => TriggerEntered?.Invoke(this, other);
        void OnTriggerExit2D(Collider2D other) => TriggerExited?.Invoke(this, other);
        void OnCollisionEnter2D(Collision2D collision) => ColliderEntered?.Invoke(this, collision.collider);
    }

    public class ParticleSystemEvent : MonoBehaviour
    {
        public delegate void ParticleSystemDelegate(ParticleSystemEvent target);
        public event ParticleSystemDelegate ParticleSystemDone;
        protected void Done() => ParticleSystemDone?.Invoke(this);
    }

    public enum KeyboardEventType { PRESSED }

    /// <summary>Tells a press of each added key, and of each mapped key as the key it maps to.</summary>
    public class KeyboardEventSystem : MonoBehaviour
    {
        public delegate void KeyboardDelegate(KeyboardEventType type, KeyCode key);
        public event KeyboardDelegate KeyBoardEvent;
        readonly List<KeyCode> keys = new List<KeyCode>();
        readonly Dictionary<KeyCode, KeyCode> maps = new Dictionary<KeyCode, KeyCode>();

        public void addKey(KeyCode key) => keys.Add(key);
        public void addMap(KeyCode from, KeyCode to) => maps[from] = to;

        void Update()
        {
            foreach (var key in keys)
                if (Input.GetKeyDown(key)) KeyBoardEvent?.Invoke(KeyboardEventType.PRESSED, key);
            foreach (var map in maps)
                if (Input.GetKeyDown(map.Key)) KeyBoardEvent?.Invoke(KeyboardEventType.PRESSED, map.Value);
        }
    }
}
