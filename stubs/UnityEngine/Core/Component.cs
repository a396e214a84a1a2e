// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (coroutines and Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject _gameObject;
        public GameObject gameObject { get { return _gameObject; } internal set { _gameObject = value; } }
        public Transform transform { get { return _gameObject.transform; } }
        public override string name { get { return _gameObject != null ? _gameObject.name : base.name; } set { if (_gameObject != null) _gameObject.name = value; else base.name = value; } }
        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }
        public bool CompareTag(string tag) { return _gameObject.CompareTag(tag); }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return _gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return _gameObject.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { _gameObject.GetComponents(results); }
        public Component[] GetComponents(Type type) { return _gameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return _gameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return _gameObject.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { _gameObject.GetComponentsInChildren(includeInactive, results); }
        public void GetComponentsInChildren<T>(List<T> results) { _gameObject.GetComponentsInChildren(results); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return _gameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return _gameObject.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return _gameObject.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _gameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { _gameObject.BroadcastMessage(methodName, parameter, options); }

        internal override void DestroyNow()
        {
            if (this is Transform) { _gameObject.DestroyNow(); return; }
            DestroyComponent(true);
        }

        internal void DestroyComponent(bool disable)
        {
            if (_destroyed) return;
            var b = this as Behaviour;
            if (disable && b != null && b.enabled && b.awoken && _gameObject.activeInHierarchy) Player.SendMessageTo(b, "OnDisable");
            if (b != null && b.awoken) Player.SendMessageTo(b, "OnDestroy");
            _destroyed = true;
            if (!(this is Transform)) _gameObject.components.Remove(this);
        }
    }

    public partial class Behaviour : Component
    {
        internal bool enabledField = true;
        internal bool awoken, started;
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (!awoken || _gameObject == null || !_gameObject.activeInHierarchy) return;
                Player.SendMessageTo(this, value ? "OnEnable" : "OnDisable");
            }
        }
        /// <summary>
        /// This ignores whether the Behaviour has been awoken or enabled yet, so it is already true
        /// before OnEnable runs. In Unity it only becomes true once OnEnable has been called.
        /// </summary>
        public bool isActiveAndEnabled { get { return enabledField && _gameObject != null && _gameObject.activeInHierarchy; } }
    }

    public partial class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// The value is only stored and nothing here reads it. Unity skips the layout pass of OnGUI
        /// when it is false.
        /// </summary>
        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (_gameObject == null || !_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Player.StartCoroutine(this, routine);
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            var m = Player.FindMessage(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
        }
        public void StopCoroutine(Coroutine routine) { Player.StopCoroutine(this, routine); }
        public void StopCoroutine(IEnumerator routine) { Player.StopCoroutine(this, routine); }
        public void StopCoroutine(string methodName) { Player.StopCoroutine(this, methodName); }
        public void StopAllCoroutines() { Player.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Player.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Player.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Player.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Player.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Player.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Player.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }
}
