/*
 * Manages one UI tip that tracks a point on a building model. CreateTips spawns the tip object
 * through ioo.resourceManager. InitTips moves it under a canvas and attaches a UIFollowTarget
 * wired to both cameras, and SetGuaPoint then aims that follower at a child of the model found by
 * name. InitTips must run before SetGuaPoint or ResetGuaPoint, which use the follower without a
 * null check. Show and AnimateEnd share _tipsState, so an animated toggle applies the last
 * requested state when its tween ends.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using Lannotro.Q5.Base.Extension;

namespace Lannotro.Q5.Base
{
    public class BuildingTips
    {
        protected GameObject _tipsObj;
        protected UIFollowTarget _uiFollow;
        string _tipsGua;
        string _modelPath;
        bool _tipsState = true;
        string _tipsKey = string.Empty;

        public BuildingTips()
        {


        }

        public void CreateTips(string modelPath, Vector3 initPos, Quaternion initRot)
        {
            // Releases any earlier tip first, so the old object is not left spawned once the field
            // is overwritten.
            Destroy();

            _modelPath = modelPath;
            _tipsObj = ioo.resourceManager.SpawnGameObject(modelPath, initPos, initRot);
        }

        public void InitTips(GameObject canvasGO, Camera gameCamera, Camera uiCamera)
        {
            // With worldPositionStays false the spawn position is kept as a local offset under the
            // canvas, and the spawn rotation is then replaced by identity.
            _tipsObj.transform.SetParent(canvasGO.transform, false);
            _tipsObj.transform.localRotation = Quaternion.identity;
            _uiFollow = _tipsObj.AddComponent<UIFollowTarget>();
            _uiFollow.uiCamera = uiCamera;
            _uiFollow.gameCamera = gameCamera;
            //提示距离挂点距离
            _uiFollow.dist = 30;
        }

        //高度系数比例 [0-1]
        public void SetHeightPercent(float value)
        {
            if (_uiFollow == null)
            {
                Debugger.LogWarning("当前没有uifollow");
                return;
            }
            _uiFollow.hPercent = value;
        }

        //宽度系数比例[0-1]
        public void SetWidthPercent(float value)
        {
            if (_uiFollow == null)
            {
                Debugger.LogWarning("当前没有uifollow");
                return;
            }
            _uiFollow.wPercent = value;
        }

        public void SetGuaPoint(Transform model,string gua)
        {
            _tipsGua = gua;
            _uiFollow.targetTran = Util.FindRecursivity(model, gua);
        }

        /// <summary>
        /// Looks up the stored child name again under a new model and does nothing if SetGuaPoint
        /// was never called; Debug.Assert only logs, so a null model still reaches the lookup.
        /// </summary>
        public void ResetGuaPoint(Transform model)
        {
            Debug.Assert(model != null, "model 为空");
            if (_tipsGua == null)
            {
                return;
            }
            _uiFollow.targetTran = Util.FindRecursivity(model, _tipsGua);
        }

        public void Show(bool isShow, bool hasAnime)
        {
            if (_tipsObj == null)
            {
                return;
            }
            // Stored before any tween starts, so a later call overrides what AnimateEnd applies.
            _tipsState = isShow;

            Util.AllAlphaTween(_tipsObj, 0, 1f, 1f, null);
            if (hasAnime)
            {
                Util.AllAlphaTween(_tipsObj, 0.2f, 0.5f, 1f, AnimateEnd);
            }
            else
            {
                _tipsObj.SetActive(isShow);
            }
        }

        void AnimateEnd()
        {
            // Destroy may null _tipsObj before the tween finishes; the resulting exception is
            // caught and logged.
            try
            {
                _tipsObj.SetActive(_tipsState);
            }
            catch
            {
                Debugger.LogWarning("当前没有BuiildingTips?");
            }
        }

        public void Destroy()
        {
            if (_tipsObj != null)
            {
                ioo.resourceManager.DeSpawnGameObject(_tipsObj);
                _tipsObj = null;

            }

            // InitTips adds a new UIFollowTarget on each call, so the component is removed here;
            // the tip object itself is only despawned above, not destroyed.
            if (null != _uiFollow)
            {
                UnityEngine.Object.Destroy(_uiFollow);
                _uiFollow = null;
            }

        }
        public string GetModelPath()
        {
            return _modelPath;
        }
        public string GetTipsKey()
        {
            return _tipsKey;
        }
        public void SetTipsKey(string key)
        {
            _tipsKey = key;
        }

        public GameObject TipsObj
        {
            get { return _tipsObj; }
        }
    }
}
