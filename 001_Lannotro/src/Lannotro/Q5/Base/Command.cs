/*
 * Command records carry an object id and a command id, with subclasses for refresh parameters and
 * effect creation. Each subclass owns a payload created once in its constructor, which Clear
 * empties so the command can be reused.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lannotro.Q5.Base
{
    public class Command
    {
        public int objectId;
        public int commandId;

        public Command()
        {

        }

        //这个方法很关键，回收则这个方法必须是清空数据
        public virtual void Clear()
        {

        }
    }

    public class RefreshCommand : Command
    {
        public List<float> parameters;

        public RefreshCommand()
        {
            // Capacity 4 is preallocated; the list grows if more values are added.
            this.parameters = new List<float>(4);
        }

        /// <summary>
        /// Only the payload is emptied; objectId and commandId keep their values.
        /// </summary>
        public override void Clear()
        {
            this.parameters.Clear();
        }
    }

    public class CreateEffectCommand : Command
    {
        public EffectConfig config;

        public CreateEffectCommand()
        {
            this.config = new EffectConfig();
        }

        /// <summary>
        /// Clears the config's contents in place rather than replacing the object.
        /// </summary>
        public override void Clear()
        {
            this.config.Clear();
        }
    }
}
