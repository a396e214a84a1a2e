/*
 * Rescales this object, and optionally every descendant, using a scale read from a
 * UIEffectScaleParent found on the direct parent or on the nearest ancestor. Awake records the
 * original localScale of each transform in the subtree. Start finds the parent component and
 * applies the scale once through UpdateScale. In Radio mode each transform's recorded scale is
 * multiplied per axis by the parent's scale. In Value mode the parent's scale replaces it
 * outright.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Code.Scripts.Effect
{
    class UIEffectScale : MonoBehaviour
    {
        /// <summary>
        /// When set, every descendant is rescaled as well, not just this transform.
        /// </summary>
        public bool childHasScale;
        /// <summary>
        /// When set, only the direct parent is checked for UIEffectScaleParent; otherwise the
        /// search climbs through all ancestors.
        /// </summary>
        public bool findOnlyParent;
        public enum ValueType
        {
            Radio = 1,
            Value,
        }

        public ValueType _valueType = ValueType.Radio;

        public UIEffectScaleParent _parent;

        /// <summary>
        /// Original localScale of this transform and of each descendant, captured in Awake before
        /// any rescaling, so Radio mode always multiplies from the designed scale.
        /// </summary>
        private Dictionary<Transform, UnityEngine.Vector3> _childScale = new Dictionary<Transform, Vector3>();

        void InitChildScale(Transform trans)
        {
            // Dictionary.Add throws on a duplicate key, so this must run only once per subtree,
            // which Awake ensures.
            _childScale.Add(trans, trans.localScale);
            for (int i = 0; i < trans.childCount; i++)
            {
                InitChildScale(trans.GetChild(i));
            }
        }

        void Awake()
        {
            InitChildScale(transform);
        }

        void Start()
        {

            // A root object has no ancestors to search, so it keeps its own scale.
            if (transform.parent == null)
            {
                Debugger.LogWarning("None Parent?" + transform.name);
                return;
            }

            if (findOnlyParent)
            {
                _parent = transform.parent.GetComponent<UIEffectScaleParent>();
            }
            else
            {
                _parent = GetScaleParentComponent(transform.parent);
            }


            if (_parent == null)
            {
                Debugger.LogWarning("Parent None UIEffectScaleParent?");
                return;
            }

            UpdateScale();
        }

        /// <summary>
        /// Recursive upward search: returns the first UIEffectScaleParent on tran or its ancestors,
        /// or null once it passes the root.
        /// </summary>
        UIEffectScaleParent GetScaleParentComponent(Transform tran)
        {
            var p = tran.GetComponent<UIEffectScaleParent>();
            if (p != null)
            {
                return p;
            }
            if (tran.parent == null)
            {
                return null;
            }

            return GetScaleParentComponent(tran.parent);
        }

        void UpdateScale()
        {
            if (_parent == null)
            {
                return;
            }

            // Example: in Radio mode, a recorded scale of (2,1,1) and a parent scale of
            // (0.5,0.5,1) give (1,0.5,1).
            var scale = _parent.GetTransformScale();
            transform.localScale = ModifyScale(transform, scale);


            if (childHasScale)
            {
                UpdateScale(transform, scale);
            }

        }

        /// <summary>
        /// Transforms with no recorded entry, such as children added after Awake, take the parent
        /// scale unchanged even in Radio mode.
        /// </summary>
        Vector3 ModifyScale(Transform tran, Vector3 scale)
        {
            if (_valueType == ValueType.Value)
            {
                return scale;
            }
            if (_childScale.ContainsKey(tran))
            {
                //设计控件的Scale
                UnityEngine.Vector3 sourceChildScale = _childScale[tran];
                var rscale = Vector3.one;
                rscale.x = sourceChildScale.x * scale.x;
                rscale.y = sourceChildScale.y * scale.y;
                rscale.z = sourceChildScale.z * scale.z;
                return rscale;
            }

            return scale;
        }

        /// <summary>
        /// Depth-first: tran is set first (the root is set again, to the same value), then each
        /// child is set with the same parent scale.
        /// </summary>
        void UpdateScale(Transform tran, UnityEngine.Vector3 scale)
        {
            tran.localScale = ModifyScale(tran, scale);
            for (int i = 0; i < tran.childCount; i++)
            {
                UpdateScale(tran.GetChild(i), scale);
            }
        }
    }
}
