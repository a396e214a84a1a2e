/*
 * Soldier subtype whose death handler is overridden to do nothing.
 */
using UnityEngine;

namespace Lannotro.Q5.Base
{
    /// <summary>
    /// 其他
    /// </summary>
    public class Other : Soldier
    {

        public Other()
        {

        }

        protected override void OnDead()
        {
        }
    }
}
