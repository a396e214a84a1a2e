using UnityEngine;

namespace Lannotro.Q5.Base
{
    /// <summary>
    /// Sits on an effect's collider object and hands its trigger messages to the effect that owns
    /// it, each with the other collider as its one argument.
    /// </summary>
    public class ColliderListener : MonoBehaviour
    {
        public Util.VoidDelegateXArgs _onTriggerEnterListener;
        public Util.VoidDelegateXArgs _onTriggerExitListener;
        public Util.VoidDelegateXArgs _onTriggerStayListener;

        protected virtual void OnTriggerEnter(Collider other)
        {
            if (_onTriggerEnterListener != null)
            {
                _onTriggerEnterListener(other);
            }
        }

        protected virtual void OnTriggerExit(Collider other)
        {
            if (_onTriggerExitListener != null)
            {
                _onTriggerExitListener(other);
            }
        }

        protected virtual void OnTriggerStay(Collider other)
        {
            if (_onTriggerStayListener != null)
            {
                _onTriggerStayListener(other);
            }
        }
    }
}
