/*
 * Serializable record describing a character: class and type ids, a hit-point string, a layer and
 * up to three model paths.
 */
using System;
using UnityEngine;

namespace Lannotro.Q5.Base
{
    [System.Serializable]
    public class CharacterConfig
    {
        public int classId;
        public string typeId;
        public string hpInBattleScene;
        public int layer;
        public string[] modelPath;

        public CharacterConfig()
        {
            modelPath = new string[3];
        }

        /// <summary>
        /// Zeroes classId and nulls each model path slot, keeping the array itself; the other
        /// fields keep their values.
        /// </summary>
        public void Clear()
        {
            this.classId = 0;

            for (int i = 0; i < this.modelPath.Length; ++i)
            {
                this.modelPath[i] = null;
            }
        }
    }
}
