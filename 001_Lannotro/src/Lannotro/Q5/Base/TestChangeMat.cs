/*
 * Applies a material to characters of one kind, driven by public fields. Setting actionChangeMat
 * triggers one pass on the next Update, and the flag then clears itself. The pass walks the
 * ObjectManager object list and calls TestChangeMat with matPath on each character whose kind
 * matches changeType. None matches no case, and an empty matPath skips the pass entirely.
 */
using UnityEngine;
using System.Collections.Generic;
using Lannotro.Q5.Base;

namespace Lannotro.Q5.Base
{
	public class TestChangeMat : MonoBehaviour 
	{
		public ChangeTypes changeType = ChangeTypes.None;

        public bool actionChangeMat = false;
		public string matPath = string.Empty;

		public TestChangeMat () 
		{
		}

		/// <summary>
		/// Takes the raw enum value: 2 selects Building, and a value outside the enum matches no
		/// case.
		/// </summary>
		public void ChangeType(int t)
		{
			this.changeType = (ChangeTypes) t;
		}

		// Update is called once per frame
		void Update () 
		{
			if(this.actionChangeMat)
			{
				// Cleared before the work, so each setting of the flag runs exactly one pass.
				this.actionChangeMat = false;
                ActionChangeMat();
			}
		}

		private void ActionChangeMat()
        {           
            if(matPath.Equals(string.Empty))
            {
				return;
            }
			Dictionary<int, ObjectBase> objList = ObjectManager.Instance.GetObjectList();
            // Loops over a copy of the keys and rechecks each id, so the dictionary itself is not
            // enumerated, and ids no longer present are skipped.
            List<int> keys = new List<int>(objList.Keys);

            foreach(int id in keys)
            {
                if(objList.ContainsKey(id))
                {
                    ObjectBase goTmp = objList[id];
                    Character character = GetCharacter(goTmp);
                    if(character != null)
                    {
                        switch(this.changeType)
                        {
                            case ChangeTypes.Soldier:
                                if(character.IsSoldier())
                                {
                                    character.TestChangeMat(this.matPath);
                                }
                                break;
                            case ChangeTypes.Hero:
                                if(character.IsHero())
                                {
                                    character.TestChangeMat(this.matPath);
                                }
                                break;
                            case ChangeTypes.Building:
                                if(character.IsBuilding())
                                {
                                    character.TestChangeMat(this.matPath);
                                }
                                break;
                        }
                    }
                }
            }
		}

		/// <summary>
		/// Returns the object cast to Character, or null for a null object or one that is not a
		/// character.
		/// </summary>
		private Character GetCharacter(ObjectBase go)
		{
			if(go != null)
			{
				if(go.IsCharacter())
				{
					return go as Character;
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}
		}

		public enum ChangeTypes
		{
			None = 0,
			Soldier = 1,
			Building = 2,
			Hero = 3,
		}
	}
}
