/*
 * Spawns `count` copies of a prefab under this object, fanned out around Z, then raises or lowers
 * their renderers' sorting order relative to the enclosing Canvas, and can fade their tint alpha
 * along a curve each frame. InitEffectAsset fills the effectObjects list once, either from Awake
 * or when called later by hand. Start and InitEffectAsset both pass that list to
 * ChangeEffectOrderLayer, and Update's fade reads it too. Original tint alphas are cached per
 * renderer object name in materialAlpha, so the fade scales from them rather than compounding.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Code.Scripts.Effect
{
    public class UIEffectCreator : MonoBehaviour
    {
        public GameObject effectAsset;
        [SerializeField, Tooltip("特效渐变显示")]
        public bool fadeIn;

        [SerializeField, Tooltip("渐变曲线")]
        public AnimationCurve showCurve;

        [SerializeField, Tooltip("预制件根节点")]
        public GameObject rootObj;

        [SerializeField, Tooltip("特效渐变显示")]
        public bool isBelow = false;

        private float curTime;
        [SerializeField, Tooltip("一共多少个")]
        public int count = 1;

        /// <summary>
        /// Filled only by InitEffectAsset; once it is non-empty, a second initialisation is
        /// blocked.
        /// </summary>
        private List<GameObject> effectObjects = new List<GameObject>();
        public bool awakeInit = true;

        /// <summary>
        /// Keyed by renderer GameObject name and holding the first _TintColor alpha seen, so
        /// renderers that share a name share one entry.
        /// </summary>
        private Dictionary<string, float> materialAlpha = new Dictionary<string, float>();

        [SerializeField, Tooltip("这个值请根据程序提示填写，否则别改动")]
        public int sortOrderDiff = 1;

        void Awake()
        {
            if (awakeInit)
            {
                InitEffectAsset();
            }
        }

        public void InitEffectAsset()
        {
            // Guard so that repeated calls never spawn a second set.
            if (effectObjects.Count != 0)
            {
                return;
            }

            if (effectAsset != null)
            {
                for (int i = 0; i < count; i++)
                {
                    GameObject effectObj = GameObject.Instantiate(effectAsset);
                    // Spreads the copies evenly: with count 4 the Z angles are 90, 180, 270 and
                    // 360, and with count 1 the single copy gets 360, which is the same as no
                    // turn.
                    var rotationPos = new Vector3(0, 0, ((i + 1) / (count * 1.0f)) * 360);
                    effectObj.transform.localRotation = Quaternion.Euler(rotationPos);
                    // worldPositionStays false keeps the local rotation just set as the rotation
                    // relative to this object.
                    effectObj.transform.SetParent(this.gameObject.transform, false);
                    effectObjects.Add(effectObj);
                }
            }
            else
            {
                Debugger.LogWarning("Effect is missing");
                return;
            }

            // When awakeInit is false, Start may already have run against an empty list, so the
            // sort order is applied here instead.
            if (!awakeInit)
            {
                ChangeEffectOrderLayer();
            }
        }

        void Start()
        {
            ChangeEffectOrderLayer();
        }

        void Update()
        {
            if (fadeIn)
            {
                // The curve is sampled before the time advances, so the first frame uses its value
                // at 0; curTime is never reset, so later frames keep evaluating beyond the last
                // key.
                var value = showCurve.Evaluate(curTime);
                curTime += Time.deltaTime;

                for (int i = 0; i < effectObjects.Count; i++)
                {
                    ChangeEffectAlpha(value, effectObjects[i], true);
                }
            }
        }

        void ChangeEffectAlpha(float value, GameObject effectObj, bool changeChild)
        {
            if (!effectObj)
            {
                return;
            }

            if (changeChild)
            {
                var renderers = effectObj.GetComponentsInChildren<Renderer>(true);

                foreach (var r in renderers)
                {
                    foreach (var m in r.materials)
                    {
                        if (!m.HasProperty("_TintColor"))
                        {
                            continue;
                        }

                        var color = m.GetColor("_TintColor");

                        float tmpAlpha = 0;
                        // The alpha is recorded only on first encounter, so each frame scales the
                        // original value: 0.5 on the curve against a stored 0.8 gives 0.4.
                        if (!materialAlpha.ContainsKey(r.gameObject.name))
                        {
                            materialAlpha.Add(r.gameObject.name, color.a);
                        }

                        tmpAlpha = value * materialAlpha[r.gameObject.name];

                        var tmpColor = new Color(color.r, color.g, color.b, tmpAlpha);
                        m.SetColor("_TintColor", tmpColor);
                    }
                }
            }
        }

        void ChangeEffectOrderLayer()
        {
            if (effectObjects.Count == 0)
            {
                return;
            }

            var tempOrderDiff = sortOrderDiff;
            if (isBelow)
            {
                tempOrderDiff = -sortOrderDiff;
            }
            // The Canvas is looked up once, from the first copy; every copy has the same parent,
            // so it applies to all of them. If no Canvas is found, nothing changes.
            var canvas = effectObjects[0].GetComponentInParent<Canvas>();

            for (int i = 0; i < effectObjects.Count; i++)
            {
                if (canvas != null)
                {
                    var renderers = effectObjects[i].GetComponentsInChildren<Renderer>(true);
                    foreach (var r in renderers)
                    {
                        // With the canvas at order 10 and sortOrderDiff 1, renderers get 11, or 9
                        // when isBelow is set.
                        r.sortingOrder = canvas.sortingOrder + tempOrderDiff;
                    }
                }
            }
        }

        public GameObject GetEffectGameObject()
        {
            if (effectObjects.Count > 0)
            {
                // The first spawned copy, or null before initialisation or when the prefab was
                // missing.
                return effectObjects[0];
            }
            return null;
        }

        public GameObject[] GetEffectGameObjects()
        {
            // Returns a new array, so callers changing it do not alter the internal list.
            return effectObjects.ToArray();
        }

    }

}
