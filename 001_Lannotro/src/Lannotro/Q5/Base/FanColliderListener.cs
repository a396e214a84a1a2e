using System.Collections.Generic;
using UnityEngine;

namespace Lannotro.Q5.Base
{
    /// <summary>
    /// A collider listener for a fan: of the colliders in the trigger box it passes on only those
    /// within half the fan's angle of its forward direction, on the ground plane. A collider that
    /// turns out of the fan while still in the box is reported as leaving.
    /// </summary>
    public class FanColliderListener : ColliderListener
    {
        [Tooltip("扇形角度")]
        public float _angle = 90;

        private HashSet<Collider> _inside = new HashSet<Collider>();

        private bool InFan(Collider other)
        {
            Vector3 dir = other.transform.position - transform.position;
            dir.y = 0;
            Vector3 forward = transform.forward;
            forward.y = 0;
            if (dir == Vector3.zero)
            {
                return true;
            }
            return Vector3.Angle(forward, dir) <= _angle * 0.5f;
        }

        protected override void OnTriggerEnter(Collider other)
        {
            OnTriggerStay(other);
        }

        protected override void OnTriggerStay(Collider other)
        {
            if (!InFan(other))
            {
                if (_inside.Remove(other))
                {
                    base.OnTriggerExit(other);
                }
                return;
            }
            if (_inside.Add(other))
            {
                base.OnTriggerEnter(other);
            }
            else
            {
                base.OnTriggerStay(other);
            }
        }

        protected override void OnTriggerExit(Collider other)
        {
            if (_inside.Remove(other))
            {
                base.OnTriggerExit(other);
            }
        }
    }
}
