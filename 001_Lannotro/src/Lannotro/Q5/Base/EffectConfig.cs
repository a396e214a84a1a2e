using System;
using UnityEngine;

namespace Lannotro.Q5.Base
{
    [System.Serializable]
    public class EffectConfig
    {
        public int attackerId;
        public int targetId;
        public float x, y, z;
        public string[] effectPathList;

        public EffectConfig()
        {
            // Four effect path slots are allocated up front. Clear nulls the entries but keeps the
            // array length.
            effectPathList = new string[4];
        }

        /// <summary>
        /// Zeroes ids and position and nulls the paths so a reused instance carries nothing over.
        /// </summary>
        public void Clear()
        {
            this.attackerId = 0;
            this.targetId = 0;
            this.x = 0;
            this.y = 0;
            this.z = 0;

            for(int i = 0; i < this.effectPathList.Length; ++i)
            {
                this.effectPathList[i] = null;
            }
        }
    }
}
