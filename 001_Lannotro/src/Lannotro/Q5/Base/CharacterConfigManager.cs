/*
 * Holds character configurations in a process-wide singleton, in insertion order. AddConfig
 * appends an entry and GetItem reads it back by that zero-based position.
 */
using System.Collections.Generic;

namespace Lannotro.Q5.Base
{
    public class CharacterConfigManager
    {
        /// <summary>
        /// Created eagerly when the type initializes; the public constructor still allows separate
        /// instances.
        /// </summary>
        private static CharacterConfigManager _instance = new CharacterConfigManager();
        public static CharacterConfigManager instance
        {
            get
            {
                return _instance;
            }
        }

        private List<CharacterConfig> _ccList = new List<CharacterConfig>();

        public CharacterConfigManager()
        {

        }

        /// <summary>
        /// An index outside the list throws from List.
        /// </summary>
        public CharacterConfig GetItem(int i)
        {
            return _ccList[i];
        }

        public void AddConfig(CharacterConfig config)
        {
            _ccList.Add(config);
        }
    }
}
