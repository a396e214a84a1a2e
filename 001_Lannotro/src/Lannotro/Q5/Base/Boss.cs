/*
 * Boss character that spawns its own model under this transform, sizes itself and its NavMeshAgent
 * from the model's CapsuleCollider, and moves with that agent. Its head bar splits max HP into
 * several stacked bars, and each frame Update eases the displayed HP toward a target. During the
 * first fill the whole bar view follows the animated value; after that SetTargetHp moves the main
 * bar at once and only the light layer and the text animate. CreateModel has to run before
 * InitNavMeshAgent, because the agent's height comes from the collider.
 */
using System.Collections.Generic;
using UnityEngine;
using Lannotro.Q5.Battle;

namespace Lannotro.Q5.Base
{
    public class Boss : Character
    {
        private int _hpTimes = 1;

        private string _modelPath;
        private GameObject _model;
        private GameObject _attachObject;
        private float _speed;

        private CapsuleCollider _cc;

        protected UnityEngine.AI.NavMeshAgent _navMeshAgent;

        public Boss()
        {
        }

        public void InitAssetPath(string path)
        {
            _modelPath = path;
        }

        /// <summary>
        /// The model is created here, so the collider exists for the size getters and for
        /// InitNavMeshAgent.
        /// </summary>
        public override void Init(int id)
        {
            base.Init(id);

            CreateModel(Vector3.zero, Quaternion.identity);
        }

        /// <summary>
        /// Keeps the old model's local position and rotation across the swap.
        /// </summary>
        public void ChangeModel(string path)
        {
            InitAssetPath(path);

            var localPosition = Vector3.zero;
            var localRotation = Quaternion.identity;

            if (_model != null)
            {
                localPosition = _model.transform.localPosition;
                localRotation = _model.transform.localRotation;
            }

            ReleaseModel();
            CreateModel(localPosition, localRotation);
        }
        
        /// <summary>
        /// Spawns at INIT_POS, then reparents and applies the local transform given.
        /// </summary>
        protected void CreateModel(Vector3 localPosition, Quaternion localRotation)
        {
            _model = ioo.resourceManager.SpawnGameObject(_modelPath, INIT_POS, INIT_ROT);

            _model.transform.SetParent(this.transform);
            _model.transform.localScale = Vector3.one;
            _model.transform.localPosition = localPosition;
            _model.transform.localRotation = localRotation;

            _cc = _model.GetComponentInChildren<CapsuleCollider>();

            InitGua(_model.transform);
            InitAnimationPlayer();
        }

        public override float GetLength()
        {
            return _cc.radius;
        }

        public override float GetWidth()
        {
            return _cc.radius;
        }

        public void SetAutoAddMpState(bool flag)
        {
        }

        /// <summary>
        /// Enables the agent if needed, stops it within range of dest and starts the run animation.
        /// </summary>
        public override void Goto(Vector3 dest, float range)
        {
            SetEnableNavMeshAgent(true);

            this._navMeshAgent.stoppingDistance = range;
            this._navMeshAgent.SetDestination(dest);
            PlayRunAnimation();
        }

        public override void SetEnableNavMeshAgent(bool isEnable)
        {
            if (this._navMeshAgent.enabled != isEnable)
            {
                this._navMeshAgent.enabled = isEnable;
            }
        }

        /// <summary>
        /// Reuses an existing agent or adds one; its speed comes from _speed as cached by SetSpeed,
        /// and its area mask from the location type cast from value.
        /// </summary>
        public void InitNavMeshAgent(int value)
        {
            _navMeshAgent = this.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>();
            if (null == _navMeshAgent)
            {
                _navMeshAgent = this.gameObject.AddComponent<UnityEngine.AI.NavMeshAgent>();
            }

            _navMeshAgent.acceleration = 500f;
            _navMeshAgent.angularSpeed = 3600f;
            _navMeshAgent.enabled = true;
            _navMeshAgent.obstacleAvoidanceType = UnityEngine.AI.ObstacleAvoidanceType.NoObstacleAvoidance;
            _navMeshAgent.radius = 0.4f;
            _navMeshAgent.height = _cc.height;
            _navMeshAgent.avoidancePriority = 99;
            _navMeshAgent.baseOffset = 0;
            _navMeshAgent.speed = _speed;
            _navMeshAgent.areaMask = BattleUtil.GetAreaMaskByLocationType((ObjectLocationType)value);
        }

        protected override float GetRunAnimationSpeed()
        {
            float speed = 1;
            if (this._navMeshAgent != null)
            {
                speed = this._navMeshAgent.speed;
            }
            // Plays the animation at a third of the move speed, held between 0.2 and 5; speed 6
            // gives 2.
            return Mathf.Clamp(speed / 3f, 0.2f, 5);
        }

        /// <summary>
        /// Without an agent the speed is cached for InitNavMeshAgent to apply.
        /// </summary>
        public override void SetSpeed(float speed)
        {
            if (this._navMeshAgent != null)
            {
                this._navMeshAgent.speed = speed;
            }
            else
            {
                this._speed = speed;
            }
        }

        /// <summary>
        /// Stored in _headBarData when there is no head bar yet.
        /// </summary>
        public void SetName(string name)
        {
            if (headInfoBar != null)
            {
                this.headInfoBar.SetName(name);
            }
            else
            {
                _headBarData.Name = name;
            }
        }

        public void SetLevel(string level)
        {
            if (headInfoBar != null)
            {
                this.headInfoBar.SetLevel(level);
            }
            else
            {
                _headBarData.Level = level;
            }
        }

        public void SetBloodText(string text)
        {
            if (headInfoBar != null)
            {
                this.headInfoBar.SetBloodText(text);
            }
            else
            {
                _headBarData.BloodText = text;
            }
        }

        protected void ReleaseModel()
        {
            if (_model != null)
            {
                _model.transform.SetParent(null);
                ioo.resourceManager.DeSpawnGameObject(_model);
                _model = null;
            }
        }

        public override void Destroy()
        {
            if (_attachObject != null)
            {
                Object.Destroy(_attachObject);
                _attachObject = null;
            }

            base.Destroy();
        }

        public override void ActionPartRotateTo(Quaternion rot)
        {
            _actionPart.rotation = rot;
        }

        public override void AddAttachObject(GameObject go)
        {
            _attachObject = go;
        }

        protected override GameObject GetModel()
        {
            return _model;
        }

        /// <summary>
        /// Saves the original materials, restores them, then replaces them all with one instance of
        /// the loaded material that keeps the first original's main texture.
        /// </summary>
        public override void ChangeMaterialsUseOldMainTexture(string matPath)
        {
            SaveOriginBodyMaterials();
            RecoverAllBodyMaterial();
            Material proto = ioo.resourceManager.SpawnRawResources(matPath, typeof(Material)) as Material;
            Material newMat = (Material)Object.Instantiate(proto);
            ioo.resourceManager.DespawnRawResources(proto);
            SkinnedMeshRenderer smr = this.GetModel().GetComponentInChildren<SkinnedMeshRenderer>();
            List<Material> sharedMats = new List<Material>();
            newMat.mainTexture = smr.sharedMaterials[0].mainTexture;
            sharedMats.Add(newMat);
            smr.sharedMaterials = sharedMats.ToArray();
        }


        public override Material[] GetMaterials()
        {
            GameObject model = GetModel();
            SkinnedMeshRenderer smr = model.GetComponentInChildren<SkinnedMeshRenderer>();
            return smr.materials;
        }

        /// <summary>
        /// Does nothing if no originals were saved.
        /// </summary>
        public override void RecoverAllBodyMaterial()
        {
            if (GetSaveOriginBodyMaterialsCount() == 0)
            {
                return;
            }
            GameObject model = GetModel();
            if (model)
            {
                SkinnedMeshRenderer smr = model.GetComponentInChildren<SkinnedMeshRenderer>();
                smr.sharedMaterials = GetSaveOriginBodyMaterialsArray();
            }
        }

        /// <summary>
        /// Boss血条
        /// </summary>
        private int _maxHp;
        private int _curTimes = -1;
        private float _curShowHp;
        private float _targetShowHp;
        private const string kBossBloodTipsRoot = "ImgC_BloodLightColor";
        private const string kBossBloodDeepColor = "ImgC_BloodDeepColor";
        private bool _isInitChangeHp = true;

        /// <summary>
        /// The display starts at 0 and eases toward targetHp, so the bar fills on first show.
        /// </summary>
        public void InitMaxHpTimes(int maxHp, int times, float targetHp)
        {
            _maxHp = maxHp;
            _hpTimes = times;
            _curShowHp = 0;
            _targetShowHp = targetHp;
            UpdateHpView(0f);
        }

        private int GetOneTimesHp()
        {
            return _maxHp / _hpTimes;
        }

        /// <summary>
        /// Number of bars still holding HP; max 1000 over 4 bars gives 250 per bar, so 600 HP gives
        /// 599/250+1 = 3.
        /// </summary>
        private int GetHpTimes(float curHp)
        {
            if (curHp < 0.1f)
            {
                return 0;
            }
            if ((int)curHp == _maxHp)
            {
                return _hpTimes;
            }
            return (int)(curHp - 1f) / GetOneTimesHp() + 1;
        }

        /// <summary>
        /// Fill of the current bar; 600 HP gives 100/250 = 0.4, and full HP gives 1.
        /// </summary>
        private float GetHpPercent(float curHp)
        {
            if ((int)curHp == _maxHp)
            {
                return 1f;
            }
            return (int)curHp % GetOneTimesHp() / (float)GetOneTimesHp();
        }

        /// <summary>
        /// Units of HP per second: faster while the bar first fills.
        /// </summary>
        private int GetHpChangeSpeed()
        {
            if (_isInitChangeHp)
            {
                return 2500;
            }
            return 1000;
        }

        private void UpdateHpView(float hp)
        {
            SetBloodText("X" + GetHpTimes(hp));
            UpdatePercent(hp);
        }

        /// <summary>
        /// Light layer: the sprite of the bar in use, or of the bar above it when this one is
        /// exactly full.
        /// </summary>
        private void UpdateHpHideView(float hp)
        {
            int times = GetHpTimes(hp);
            float percent = GetHpPercent(hp);
            if (times != 0 && percent != 1f)
            {
                ChangeHpSprite(kBossBloodTipsRoot, times - 1);
            }
            else if (times != 0)
            {
                ChangeHpSprite(kBossBloodTipsRoot, times);
            }
            SetHpPercent(kBossBloodTipsRoot, percent);
        }
        private void UpdateText(float hp)
        {
            if (hp < 0.1f)
            {
                SetBloodText("X0");
            }
            else if ((int)hp == _maxHp)
            {
                SetBloodText("X" + _hpTimes);
            }
            else
            {
                SetBloodText("X" + GetHpTimes(hp));
            }

        }

        /// <summary>
        /// Moves the displayed HP one frame's step toward the target without passing it; from 0 to
        /// 1000 at 2500/s with a 0.1 s frame it reaches 250.
        /// </summary>
        private void CheckUpdateHp()
        {
            if (_curShowHp == _targetShowHp)
            {
                return;
            }
            int dir = _targetShowHp > _curShowHp ? 1 : -1;
            _curShowHp += dir * GetHpChangeSpeed() * UnityEngine.Time.deltaTime;
            if (dir < 1)
            {
                _curShowHp = _curShowHp < _targetShowHp ? _targetShowHp : _curShowHp;
            }
            else
            {
                _curShowHp = _curShowHp > _targetShowHp ? _targetShowHp : _curShowHp;
            }

            if (_isInitChangeHp)
            {
                UpdateHpView(_curShowHp);
            }
            else
            {
                UpdateHpHideView(_curShowHp);
                UpdateText(_curShowHp);
            }

            // The first fill ends once the target is reached, after which the slower speed and the
            // split view take over.
            if (_curShowHp == _targetShowHp)
            {
                _isInitChangeHp = false;
            }
        }

        /// <summary>
        /// Main bar sprite times-1; the deep layer shows the next bar down (times-2) full, or empty
        /// on the last bar.
        /// </summary>
        private void UpdatePercent(float hp)
        {
            float percent = GetHpPercent(hp);
            int times = GetHpTimes(hp);
            SetHpPercent(percent);
            if (times != 0)
            {
                ChangeHpSprite(times - 1);
                ChangeHpSprite(kBossBloodDeepColor, times - 2);
                if (times - 2 < 0)
                {
                    SetHpPercent(kBossBloodDeepColor, 0);
                }
                else
                {
                    SetHpPercent(kBossBloodDeepColor, 1);
                }
            }
            else
            {
                SetHpPercent(kBossBloodDeepColor, 0);
            }
        }

        public void SetTargetHp(float targetHp)
        {
            _targetShowHp = targetHp;
            UpdatePercent(targetHp);
        }

        /// <summary>
        /// Eases the HP display each frame, then checks the path with the agent.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            CheckUpdateHp();
            CheckRefindPath(_navMeshAgent);
        }

    }
}
