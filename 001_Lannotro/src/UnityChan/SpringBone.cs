using System.Collections.Generic;
using UnityEngine;

namespace UnityChan
{
    /// <summary>
    /// A soft bone (hair, cloth) swung by its SpringManager after animation: its tip keeps its momentum,
    /// is pulled back toward the bone's rest direction, falls with springForce, stays at the bone's length
    /// and is pushed out of the manager's colliders; the bone then turns to point at the tip.
    /// </summary>
    public class SpringBone : MonoBehaviour
    {
        public Transform child;
        public Vector3 boneAxis = new Vector3(0f, 1f, 0f);
        public float radius = 0.05f;
        public float stiffnessForce = 0.01f;
        public float dragForce = 0.4f;
        public Vector3 springForce = new Vector3(0f, -0.0001f, 0f);

        /// <summary>How many levels up the SpringManager sits; bones nearer to it are updated first.</summary>
        [System.NonSerialized]
        public int depthInHierarchy;

        private float _length;
        private Quaternion _restLocalRotation;
        private Vector3 _currTip;
        private Vector3 _prevTip;

        void Awake()
        {
            SpringManager manager = SpringManager.GetParentSpringManager(transform, ref depthInHierarchy);
            if (manager != null)
            {
                manager.AddBone(this);
            }
        }

        void Start()
        {
            _restLocalRotation = transform.localRotation;
            _length = child != null ? Vector3.Distance(transform.position, child.position) : 1f;
            _currTip = _prevTip = RestTip();
        }

        private Vector3 RestTip()
        {
            return transform.position + transform.TransformDirection(boneAxis).normalized * _length;
        }

        public void UpdateSpring(float dynamicRatio, List<SpringCollider> colliders)
        {
            transform.localRotation = _restLocalRotation;
            Vector3 rest = RestTip();
            Vector3 origin = transform.position;

            Vector3 next = _currTip + (_currTip - _prevTip) * (1f - dragForce)
                         + (rest - _currTip) * stiffnessForce + springForce;
            next = origin + (next - origin).normalized * _length;

            for (int i = 0; i < colliders.Count; i++)
            {
                SpringCollider c = colliders[i];
                Vector3 away = next - c.transform.position;
                float reach = radius + c.radius;
                if (away.sqrMagnitude < reach * reach)
                {
                    next = c.transform.position + away.normalized * reach;
                    next = origin + (next - origin).normalized * _length;
                }
            }

            _prevTip = _currTip;
            _currTip = next;

            Quaternion swing = Quaternion.FromToRotation(rest - origin, _currTip - origin);
            transform.rotation = Quaternion.Slerp(transform.rotation, swing * transform.rotation, dynamicRatio);
        }
    }
}
