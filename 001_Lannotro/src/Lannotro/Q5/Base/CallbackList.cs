/*
 * Holds one queued callback record: an object id, a callback id and optional integer parameters.
 */
using UnityEngine;

namespace Lannotro.Q5.Base
{
    public class CallbackList
    {
        public int objectId;
        public int callbackId;
        public int[] parameters;

        public CallbackList()
        {

        }

        /// <summary>
        /// Clear resets both ids and leaves parameters as they are.
        /// </summary>
        public void Clear()
        {
            this.objectId = 0;
            this.callbackId = 0;
        }
    }
}
