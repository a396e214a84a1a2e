using System;
using UnityEngine;

namespace DalneRio
{
    /// <summary>
    /// The label the inspector shows for a serialized field in place of its name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LabelOverride : Attribute
    {
        public string label;

        public LabelOverride(string label)
        {
            this.label = label;
        }
    }
}
