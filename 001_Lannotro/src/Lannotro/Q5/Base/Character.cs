/*
 * Shared behaviour for an on-screen game unit whose model and materials come from subclasses
 * through GetModel and GetMaterials. PlayAnimation drives an AnimationPlayer placed on the model's
 * "head" node or root. Its hit and end events, plus OnGotoEnd, become numbered entries queued on
 * CallbackManager under this object's id. Named gua_ mount points under the view transform are
 * looked up on first read and cached until InitGua resets them. The overhead bar follows the
 * "gua_hp" mount and is built on first use from settings stored by InitUI. Saved original
 * materials, spawned shadow, aperture, effects and floating tips live in fields and are released
 * in Destroy.
 */
using Lannotro.Q5.Base;
using Lannotro.Q5.Datas;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

namespace Lannotro.Q5.Base
{
    public class Character : ObjectBase
    {
        /// <summary>
        /// Root of the overhead UI under the canvas, built on demand by CheckCreateTopUI. While it
        /// is null, several setters skip their work instead of building it.
        /// </summary>
        protected GameObject topUIGO;
        protected HeadInfoBar headInfoBar;
        /// <summary>
        /// The transform turned by ActionPartRotateTo and the auto-rotation: the model's "head"
        /// node, or this object's own transform when the model has none.
        /// </summary>
        protected Transform _actionPart;
        protected AnimationPlayer _animationPlayer;
        protected Animator _showAnimator;
        protected AnimationPlayer _animationShowPlayer;
        protected RuntimeAnimatorController _showRunAniCtrl;
        /// <summary>
        /// _disInf means no remaining distance has been recorded for CheckRefindPath. _lastDis
        /// holds the smallest remaining distance seen on the current path.
        /// </summary>
        protected const float _disInf = 10000f;
        protected float _lastDis = _disInf;

        /// <summary>
        /// Search root for every gua_ mount lookup; set by InitGua(Transform).
        /// </summary>
        private Transform _viewTransform;

        /// <summary>
        /// Cached mount points. Each is filled on the first read of its property and paired with a
        /// Done flag below.
        /// </summary>
        private Transform _fireTransform;
        private Transform _spinTransform;
        private Transform _headTransform;
        private Transform _leftHandTransform;
        private Transform _rightHandTransform;
        private Transform _w01Transform;
        private Transform _w02Transform;
        private Transform _buffTransform;
        private Transform _hpTransform;
        private Transform _body01Transform;
        private Transform _body02Transform;
        private Transform _body03Transform;
        private Transform _hit01Transform;

        /// <summary>
        /// A Done flag records that the lookup ran even when it found nothing. A missing mount is
        /// therefore not searched again until InitGua(Transform) clears the flags.
        /// </summary>
        private bool _fireTransformDone = false;
        private bool _spinTransformDone = false;
        private bool _headTransformDone = false;
        private bool _leftHandTransformDone = false;
        private bool _rightHandTransformDone = false;
        private bool _w01TransformDone = false;
        private bool _w02TransformDone = false;
        private bool _buffTransformDone = false;
        private bool _hpTransformDone = false;
        private bool _body01TransformDone = false;
        private bool _body02TransformDone = false;
        private bool _body03TransformDone = false;
        private bool _hit01TransformDone = false; 

		/// <summary>
		/// _scale is the target of a timed scale change and _scaleTime its duration in seconds;
		/// _scaleNowTime counts the elapsed time.
		/// </summary>
		private Vector3 _scale = Vector3.zero;
		private float _scaleNowTime = -1;		//如果值为小于0，不用过渡
		private float _scaleTime = 0;

		/// <summary>
		/// Id passed to the latest PlayAnimation. The hit and end callbacks report whichever id was
		/// stored most recently.
		/// </summary>
		private int _animationCallbackId;
        /// <summary>
        /// _runAniCon and _hitAni are the controller and Animator that AddRenderAnimate sets up on
        /// the mesh object. _layer is only stored and read back here.
        /// </summary>
        private RuntimeAnimatorController _runAniCon;
        private Animator _hitAni;
        private int _layer;
		/// <summary>
		/// Canvas and cameras stored by InitUI and used later when the overhead UI is built.
		/// </summary>
		private GameObject _canvasGO;
		private Camera _gameCamera;
		private Camera _uiCamera;

		/// <summary>
		/// Original body material for each slot; a null slot means nothing is saved there.
		/// ReleaseMaterials keeps any material in this list loaded.
		/// </summary>
		private List<Material> _originBodyMaterials = new List<Material>();
		/// <summary>
		/// Effects registered through AddPersonEffect; they are destroyed together on death and in
		/// Destroy.
		/// </summary>
		private List<Effect> _personEffects = new List<Effect>();

        /// <summary>
        /// Spawned shadow and aperture objects, parented to this transform and null until first
        /// shown.
        /// </summary>
        protected GameObject _shadow;
        protected GameObject _aperture;
        private float _attackAnimationSpeed = 1.0f;


        /// <summary>
        /// Overhead bar text kept apart from the bar so it can be set before the bar exists.
        /// InitTopUI copies it into every newly built bar.
        /// </summary>
        protected struct HeadBarData
        {
            public string Name { get { return _name; } set { _name = value; } }
            public string Level { get { return _level; } set { _level = value; } }
            public string BloodText { get { return _bloodText; } set { _bloodText = value; } }
            private string _name;
            private string _level;
            private string _bloodText;
        }

        protected HeadBarData _headBarData = new HeadBarData();
        /// <summary>
        /// _hpBarPath is the bar resource handed to HeadInfoBar.Init. _shadowPath and _aperturePath
        /// name the resources spawned for the shadow and the aperture.
        /// </summary>
        private string _hpBarPath = string.Empty;
		protected string _shadowPath = string.Empty;
		protected string _aperturePath = string.Empty;
		/// <summary>
		/// Floating tips attached to this object, looked up by key or by their GameObject.
		/// </summary>
		private List<BuildingTips> _buildingTipsList = new List<BuildingTips>();

		/// <summary>
		/// Auto-rotation state. _curRotDeg is the offset already turned from _baseRotDeg, and
		/// _increaseDeg is added or subtracted each Update according to _isPosDir. _isAutoFinish
		/// stops the turn once _endRotDeg is reached or passed.
		/// </summary>
		private float _curRotDeg = 0.0f;
        private float _baseRotDeg = 0.0f;
		private float _endRotDeg = 0.0f;
		private float _increaseDeg = 0.0f;
		private bool _isPosDir = false;
		private bool _isAutoFinish = true;

		public Character()
        {
        }

        public override void Init(int id)
        {
            base.Init(id);
        }

        public virtual void SetModelParentScale(float x, float y, float z)
        {
            transform.localScale = new Vector3(x, y, z);
        }

        /// <summary>
        /// Only stored. This class reads it back through GetObjectLayer and does not apply it to
        /// any GameObject.
        /// </summary>
        public virtual void SetObjectLayer(int layer)
        {
            _layer = layer;
        }

        protected int GetObjectLayer()
        {
            return _layer;
        }

        public override bool IsCharacter()
        {
            return true;
        }

        public virtual bool IsHero()
        {
            return false;
        }

        public virtual bool IsSoldier()
        {
            return false;
        }

        public virtual bool IsBuilding()
        {
            return false;
        }


        public void SetAttackAnimationSpeed(float speed)
        {
            _attackAnimationSpeed = speed;
        }

        protected float GetAttackAnimationSpeed()
        {
            return _attackAnimationSpeed;
        }

        // 返回奔跑动画播放速度
        protected virtual float GetRunAnimationSpeed()
        {
            return 1.0f;
        }

		public virtual void SetSpeed(float speed)
		{

		}

		/// <summary>
		/// The base returns null, and most model operations here dereference the result, so
		/// subclasses return their real model.
		/// </summary>
		protected virtual GameObject GetModel()
		{
			return null;
		}

		public virtual void AddPersonEffect(Effect effect)
		{
			_personEffects.Add(effect);
		}

        /// <summary>
        /// Needs GetModel to return a model, because CreateAnimationPlayer reads its transform
        /// straight away.
        /// </summary>
        protected virtual void InitAnimationPlayer()
        {
            _animationPlayer = CreateAnimationPlayer(GetModel());
            _animationPlayer.Init();
        }

        protected AnimationPlayer GetAnimationPlayer()
        {
            return _animationPlayer;
        }

        /// <summary>
        /// Returns 0 while no player exists yet, so callers get a zero length instead of an
        /// exception.
        /// </summary>
        public float GetActionLength(int ani)
        {
            if (_animationPlayer != null)
            {
                return _animationPlayer.GetActionLength(ani);
            }
            return 0;
        }

        //设置动画状态，true代表动，false代表不动
        public virtual void SetAnimationState(bool state)
        {
            if (_animationPlayer == null)
            {
                return;
            }
            _animationPlayer.SetAnimateEnabled(state);
        }

        public virtual void SetEnableNavMeshAgent(bool isEnable)
        {

        }

        /// <summary>
        /// Falls back to this object's transform, so ActionPart is non-null after this call even
        /// for models with no "head" node.
        /// </summary>
        protected void InitActionPart(GameObject go)
        {
            _actionPart = Util.FindRecursivity(go.transform, "head");
            if (_actionPart == null)
            {
                _actionPart = transform;
            }
        }

        /// <summary>
        /// The player goes on the "head" node when present, otherwise on the model root, and an
        /// existing AnimationPlayer is reused rather than duplicated. InitActionPart runs first, so
        /// ActionPart and the player share one node whenever a head exists.
        /// </summary>
        protected AnimationPlayer CreateAnimationPlayer(GameObject go)
        {
            InitActionPart(go); //设置动作部分transform
            Transform  head = Util.FindRecursivity(go.transform, "head");
            if (head == null)
            {
                AnimationPlayer anim = go.GetComponent<AnimationPlayer>();
                return anim == null ? go.AddComponent<AnimationPlayer>() : anim;
            }
            var a = head.gameObject.GetComponent<AnimationPlayer>();
            return a == null ? head.gameObject.AddComponent<AnimationPlayer>() : a;
        }

        protected virtual void OnModelMaterialChange()
        {
            
        }

        // 设置模型材质颜色
        public virtual void SetModelMaterialColor(string matKey, float r, float g, float b, float a)
        {
            // Every material with the property gets the same colour, and materials without it are
            // skipped. The OnModelMaterialChange hook runs whenever there is at least one
            // material, even if none had the property.
            Material[] materials = GetMaterials();
            Color color = new Color(r, g, b, a);
            for (int i = 0; i < materials.Length; ++i)
            {
                if (!materials[i].HasProperty(matKey))
                {
                    continue;
                }
                materials[i].SetColor(matKey, color);
            }

            if (materials.Length > 0)
            {
                OnModelMaterialChange();
            }
        }

        // 设置模型材质Alpha值
        public virtual void SetModelMaterialAlpha(string matKey, int index, float a)
        {
            // Changes only the material at index, keeping its RGB and replacing alpha. An index at
            // or past the array length returns without running the hook.
            Material[] materials = GetMaterials();
            if (materials.Length <= index)
            {
                return;
            }
            if (materials[index].HasProperty(matKey))
            {
                Color c = materials[index].GetColor(matKey);
                materials[index].SetColor(matKey, new Color(c.r, c.g, c.b, a));
            }

            if (materials.Length > 0)
            {
                OnModelMaterialChange();
            }
        }

        // 设置模型材质Float值
        public virtual void SetModelMaterialFloat(string matKey, float value)
        {
            // Same pass as SetModelMaterialColor, but it writes a float property to every material
            // that has it.
            Material[] materials = GetMaterials();
            for (int i = 0; i < materials.Length; ++i)
            {
                if (!materials[i].HasProperty(matKey))
                {
                    continue;
                }
                materials[i].SetFloat(matKey, value);
            }

            if (materials.Length > 0)
            {
                OnModelMaterialChange();
            }
        }

        // 设置材质,只替换旧主贴图，对旧材质其他属性保持不变
        public virtual void ChangeMaterialsUseOldMainTexture(string path)
        {

        }

		// 设置身体部位材质
		public virtual void ChangeBodyMaterial(int index, string matPath)
		{

		}

		public virtual void RecoverBodyMaterial(int index)
		{

		}

		/// <summary>
		/// The snapshot comes first, so if nothing was saved yet the current materials become the
		/// originals. RecoverBodyMaterial, empty in this class, is then asked to restore each saved
		/// slot.
		/// </summary>
		public virtual void RecoverAllBodyMaterial()
		{
			SaveOriginBodyMaterials();

			for (int i = 0; i < _originBodyMaterials.Count; ++i)
			{
				RecoverBodyMaterial(i);
			}
		}

		/// <summary>
		/// Despawns mat only when it is not, by reference, one of the saved originals, so originals
		/// stay loaded for later recovery.
		/// </summary>
		protected void ReleaseMaterials(Material mat)
		{
			bool used = false;
			for (int i = 0; i < _originBodyMaterials.Count; ++i)
			{
				if (_originBodyMaterials[i] == mat)
				{
					used = true;
					break;
				}
			}
			if (!used)
			{
				ioo.resourceManager.DespawnRawResources(mat);
			}
		}

		/// <summary>
		/// Snapshots only while the list is empty. The first snapshot, or any earlier
		/// SaveOriginBodyMaterial call, therefore wins, and later swaps are not recorded as
		/// originals.
		/// </summary>
		protected void SaveOriginBodyMaterials()
		{
			if (GetSaveOriginBodyMaterialsCount() == 0)
			{
				Material[] materials = GetMaterials();
				for (int i = 0; i < materials.Length; ++i)
				{
					SaveOriginBodyMaterial(i, materials[i]);
				}
			}
		}

		// 设置模型Active
		public virtual void SetModelActive(bool state)
		{
			if(GetModel() != null)
			{
                GetModel().gameObject.SetActive(state);
			}
		}

        //播放器是否播放此动作
        public bool IsPlaying(AnimationID id, bool inTransition = true)
        {
            // Expects InitAnimationPlayer to have run. _animationPlayer is used here, in
            // PlayAnimation and in the speed methods without a null check.
            return _animationPlayer.IsPlaying(id, inTransition);
        }

		public override void PlayAnimation(AnimationID ani, bool immediate, int animationCallbackId)
        {
			// The id is stored before playing, so this clip's hit and end events report it. The
			// event handlers are rebound on every call.
			_animationCallbackId = animationCallbackId;
            _animationPlayer.HitEvent = OnHitAction;
            _animationPlayer.EndEvent = OnEndAction;
            _animationPlayer.YaPlay(ani, null, null, immediate);
        }

        protected void PlayRunAnimation()
        {
            // The speed is applied before the run clip starts, and 0 is passed as the callback id.
            SetAnimationSpeed(GetRunAnimationSpeed());
            PlayAnimation(AnimationID.run, true, 0);
        }

        public virtual void SetAnimationSpeed(float speed)
        {
            _animationPlayer.SetAnimationSpeed(speed);
        }

        public virtual float GetAnimationSpeed()
        {
            return _animationPlayer.GetAttackSpeed();
        }

        /// <summary>
        /// The base version logs an error and returns null. The material setters above loop over
        /// its result, so subclasses supply the real array.
        /// </summary>
        public virtual Material[] GetMaterials()
		{
            Debugger.LogError("需要重写GetMaterials");

			return null;
		}

        protected override void OnHitAction(object o)
        {
            // Queues callback 1 for this object's id, with the stored animation callback id as the
            // only parameter. OnEndAction queues 2 the same way, and OnGotoEnd queues 5 with no
            // parameters.
            CallbackList instance = new CallbackList();
            instance.objectId = GetId();
            instance.callbackId = 1;
			instance.parameters = new int[]{_animationCallbackId};
            CallbackManager.instance.AddCallBackItem(instance);
        }

        protected override void OnEndAction(object o)
        {
            CallbackList instance = new CallbackList();
            instance.objectId = GetId();
            instance.callbackId = 2;
			instance.parameters = new int[]{_animationCallbackId};
            CallbackManager.instance.AddCallBackItem(instance);
        }

        protected override void OnGotoEnd(object o)
        {
            CallbackList instance = new CallbackList();
            instance.objectId = GetId();
            instance.callbackId = 5;
            CallbackManager.instance.AddCallBackItem(instance);
        }

        /// <summary>
        /// Asks for the path again when the agent's remaining distance grows, checking only
        /// settled, complete paths. Example: readings of 8 and 6 store 8, then 6. A reading of 7
        /// exceeds 6, so SetDestination is called with the same destination while _lastDis stays 6.
        /// A zero or infinite distance, or a missing or disabled agent, resets the baseline to
        /// 10000.
        /// </summary>
        protected void CheckRefindPath(NavMeshAgent agent)
        {
            if (agent != null && agent.isActiveAndEnabled)
            {
                if (agent.pathPending == false && agent.pathStatus == NavMeshPathStatus.PathComplete)
                {
                    float curDis = agent.remainingDistance;
                    if (curDis != 0 && float.IsPositiveInfinity(curDis) == false)
                    {
                        if (_lastDis < curDis)
                        {
                            agent.SetDestination(agent.destination);
                        }
                        else
                        {
                            _lastDis = curDis;
                        }
                    }
                    else
                    {
                        _lastDis = _disInf;
                    }
                }
            }
            else
            {
                _lastDis = _disInf;
            }
        }

		//设置Buff效果，true代表显示，false代表隐藏
		public virtual void SetEffectState(bool state)
		{
            // Reads the property so the gua_buff lookup runs if needed. It then toggles every
            // sibling of that mount, the mount included, whose name contains "gua_buff".
            if (BuffTransform == null)
            {
                return;
            }

            Transform parentTransform = _buffTransform.parent;
            foreach (Transform childTransform in parentTransform)
            {
                string curName = childTransform.name;
                if (curName.IndexOf("gua_buff") != -1)
                {
                    childTransform.gameObject.SetActive(state);
                }
            }
		}

		public virtual void Dead()
		{
			// Person effects are removed first, then the OnDead hook runs for subclasses.
			DestroyAllPersonEffects();
			OnDead();
		}

		// 执行死亡操作
		protected virtual void OnDead()
		{
		}

		public virtual void InitUI(string hpBarPath, GameObject canvasGO, Camera gameCamera, Camera uiCamera)
		{
			// Drops any existing bar so the next CheckCreateTopUI builds one with these settings;
			// nothing is created here.
			DestroyHpBar();

			_hpBarPath = hpBarPath;
			_canvasGO = canvasGO;
			_gameCamera = gameCamera;
			_uiCamera = uiCamera;
		}

		// 初始化头顶UI
		public virtual void InitTopUI()
		{
			DestroyHpBar();

			// The container follows the "gua_hp" mount on screen through UIFollowTarget, using the
			// cameras from InitUI. It needs InitUI to have stored a canvas first.
			topUIGO = new GameObject("TopUI_" + gameObject.name);

			topUIGO.transform.SetParent(_canvasGO.transform,false);

			UIFollowTarget subComponent = topUIGO.AddComponent<UIFollowTarget>();
			subComponent.uiCamera = _uiCamera;
			subComponent.gameCamera = _gameCamera;
			subComponent.targetTran = HpTransform;
			subComponent.hPercent = 0.042f;
			subComponent.dist = 32.0f;
			subComponent.scaleMyself = new Vector3(1.3f, 1.3f, 1.3f);

			// The bar has its own GameObject, and HeadInfoBar.Init receives the container. It
			// starts hidden, then takes the HeadBarData text, whose name replaces the id-based
			// name set just before.
			GameObject go = new GameObject("hp_" + GetId());
			headInfoBar = go.AddComponent<HeadInfoBar>();
			headInfoBar.Init(topUIGO.transform, _hpBarPath);
			
			headInfoBar.SetName("name " + GetId());
            topUIGO.SetActive(false);
            headInfoBar.ShowHeadBar(false);
            headInfoBar.SetBloodText(_headBarData.BloodText);
            headInfoBar.SetName(_headBarData.Name);
            headInfoBar.SetLevel(_headBarData.Level);
		}

		// 改变血条颜色方案
		public virtual void ChangeHpSprite(UISpriteState state)
		{
			if(headInfoBar == null)
			{
				return;
			}
			headInfoBar.ChangeHpSprite(state);
		}

		/// <summary>
		/// Casts the int straight to UISpriteState without a range check.
		/// </summary>
		public virtual void ChangeHpSprite(int state)
		{
			if (headInfoBar == null)
			{
				return;
			}
			headInfoBar.ChangeHpSprite((UISpriteState)state);
		}

		public Transform GetUiTransform()
		{
			// Builds the overhead UI first if needed, so the bar exists before it is read.
			CheckCreateTopUI();
			return headInfoBar.GetNego_Order();
		}

		public virtual void DestroyHpBar()
        {
            if (topUIGO != null)
            {
                // Detached before Destroy because Unity destroys at the end of the frame, and
                // detaching takes it off the canvas at once. The bar gets its own Destroy call
                // before its GameObject is destroyed.
                topUIGO.transform.SetParent(null);
                Destroy(topUIGO);
                topUIGO = null;
            }
            if (headInfoBar != null)
            {
                headInfoBar.Destroy();
                Destroy(headInfoBar.gameObject);
                headInfoBar = null;
            }
        }

        public void ShowHpBar(bool flag)
        {
            // Creates the UI if missing but does not activate the container; SetTopUIActive
            // controls that.
            CheckCreateTopUI();
            headInfoBar.ShowHeadBar(flag);
        }

        /// <summary>
        /// Changes the search root and clears every Done flag, so each mount property searches
        /// again under the new root on its next read.
        /// </summary>
        protected void InitGua(Transform trans)
        {
            _viewTransform = trans;
            _fireTransformDone = false;
            _spinTransformDone = false;
            _headTransformDone = false;
            _leftHandTransformDone = false;
            _rightHandTransformDone = false;
			_buffTransformDone = false;
	        _hpTransformDone = false;
            _w01TransformDone = false;
            _w02TransformDone = false;
            _body01TransformDone = false;
            _body02TransformDone = false;
            _body03TransformDone = false;
            _hit01TransformDone = false;
        }

        #region Change Material Operations
        public virtual void ChangeModelMaterial(string materialPath, int[] color)
        {
            if (materialPath == null)
            {
                Debugger.LogWarning("materialPath为空");
                return;
            }
            // The spawned material itself gets the rim colour. The four color entries become r, g,
            // b and a as given, with no scaling, so the array needs at least four entries.
            var mat = ioo.resourceManager.SpawnRawResources(materialPath, typeof(Material)) as Material;
            var tcolor = new Color(color[0], color[1], color[2], color[3]);
            mat.SetColor("_RimColor", tcolor);

            var meshTrans = GetMeshTransform();
            if (meshTrans != null)
            {
                RefreshMat(meshTrans, mat);
            }
        }

        public void TestChangeMat(string path)
        {
            // Heroes change each sub-mesh slot of the "render_mesh" skinned renderer through
            // CombineMesh. Other units take one material on the mesh's MeshRenderer, or on its
            // SkinnedMeshRenderer when there is none, and buildings then call ResetBatch.
            if (IsHero())
            {
                var skinRender = GetModel().transform.Find("render_mesh").GetComponent<SkinnedMeshRenderer>();
                var subMeshCount = skinRender.sharedMaterials.Length;

                var mat = ioo.resourceManager.SpawnRawResources(path, typeof(Material)) as Material;
                for (int i = 0; i < subMeshCount; ++i)
                {
                    CombineMesh.ChangeIndexMaterial(GetModel(), i, mat);
                }
            }
            else
            {
                Transform mTrans = GetMeshTransform();
                if (mTrans == null)
                {
                    return;
                }
                MeshRenderer m = mTrans.GetComponent<MeshRenderer>();
                var mat = ioo.resourceManager.SpawnRawResources(path, typeof(Material)) as Material;
                if (m != null)
                {
                    m.sharedMaterial = mat;
                }
                else
                {
                    SkinnedMeshRenderer ms = mTrans.GetComponent<SkinnedMeshRenderer>();
                    ms.sharedMaterial = mat;
                }

                if (IsBuilding())
                {
                    var building = this as Building;
                    building.ResetBatch();
                }
            }
        }

        // 保存原始身体部位的材质
		protected virtual void SaveOriginBodyMaterial(int index, Material mat)
        {
            // Pads with nulls up to index, then fills the slot only if it is empty, so the first
            // material saved per slot is kept. Example: with an empty list and index 2, three
            // nulls are added and slot 2 takes mat.
            while (_originBodyMaterials.Count <= index)
            {
                _originBodyMaterials.Add(null);
            }
            if (_originBodyMaterials[index] == null)
            {
                _originBodyMaterials[index] = mat;
            }
        }

        protected int GetSaveOriginBodyMaterialsCount()
        {
            return _originBodyMaterials.Count;
        }

        protected Material GetSaveOriginBodyMaterial(int index)
        {
            if (!HasSaveOriginBodyMaterial(index))
            {
                return null;
            }
            return _originBodyMaterials[index];
        }

        protected bool HasSaveOriginBodyMaterial(int index)
        {
            // An index past the list counts as not saved, as does a null slot.
            if (index >= _originBodyMaterials.Count)
            {
                return false;
            }
            return _originBodyMaterials[index] != null;
        }

        protected void ClearSaveOriginBodyMaterials()
        {
            _originBodyMaterials.Clear();
        }

        /// <summary>
        /// The returned array is a copy and includes any null slots.
        /// </summary>
        protected Material[] GetSaveOriginBodyMaterialsArray()
        {
            return _originBodyMaterials.ToArray();
        }
        #endregion


        protected virtual void RefreshMat(Transform tran, Material mat)
		{
			SkinnedMeshRenderer render = tran.GetComponent<SkinnedMeshRenderer>();
			if (render == null)
			{
				return;
			}
			// Renderer.materials returns a copy of the array, so the edited array must be assigned
			// back for the change to apply. Each slot also records mat as its original wherever no
			// original was saved yet.
			Material[] materials = render.materials;
			for (int i = 0; i < materials.Length; ++i)
			{
				materials[i] = mat;
				SaveOriginBodyMaterial(i, mat);
			}
			render.materials = materials;
		}

		/// <summary>
		/// Uses the first SkinnedMeshRenderer under the model. Returning null when there is no
		/// model or no skinned renderer makes the material and render-animation calls skip.
		/// </summary>
		protected virtual Transform GetMeshTransform()
		{
			var model = GetModel();
			if (model == null)
			{
				return null;
			}
			var render = model.GetComponentInChildren<SkinnedMeshRenderer>();
			if (render == null)
			{
				return null;
			}
			return render.transform;
		}

		/// <summary>
		/// Removes any previous controller, reuses or adds an Animator on the mesh object, then
		/// spawns the controller at colPath and assigns it.
		/// </summary>
		public virtual void AddRenderAnimate(string colPath)
        {
            Transform meshTrans = GetMeshTransform();
            if (null == meshTrans)
            {
                return;
            }
            _RemoveRenderAnimate();

            if (null == _hitAni)
            {
                _hitAni = meshTrans.gameObject.GetComponent<Animator>();
                if (_hitAni == null)
                {
                    _hitAni = meshTrans.gameObject.AddComponent<Animator>();
                }
            }
            _hitAni.enabled = true;

            _runAniCon = ioo.resourceManager.SpawnRawResources(colPath, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
            _hitAni.runtimeAnimatorController = _runAniCon;
        }

        protected void _RemoveRenderAnimate()
        {
            // Returns the controller to the resource manager and disables the Animator but keeps
            // it for reuse. Does nothing unless both the controller and the Animator exist.
            if (null == _runAniCon || !_hitAni)
            {
                return;
            }
            ioo.resourceManager.DespawnRawResources(_runAniCon);
            _runAniCon = null;
            _hitAni.runtimeAnimatorController = null;
            _hitAni.enabled = false;
        }

        /// <summary>
        /// Unlike _RemoveRenderAnimate, this also destroys the Animator component. The field keeps
        /// its reference, but Unity's null check treats a destroyed component as null once the
        /// destroy takes effect, so AddRenderAnimate then adds a fresh one.
        /// </summary>
        public void RemoveRenderAnimate()
        {
            if (_runAniCon)
            {
                ioo.resourceManager.DespawnRawResources(_runAniCon);
                _runAniCon = null;
            }
            if (_hitAni)
            {
                _hitAni.runtimeAnimatorController = null;
                _hitAni.enabled = false;
                Destroy(_hitAni);
            }
        }

		private void SetScale(Vector3 scale)
		{
			GameObject go = GetModel();
			if (null == go)
			{
				Debugger.LogWarning("当前没有gameObject");
				return;
			}
			go.transform.localScale = scale;
		}

		/// <summary>
		/// Only records the target and duration; ChackUpdateScale changes the scale over time.
		/// </summary>
		public virtual void SetScale(Vector3 scale, float time)
		{
			GameObject go = GetModel();
			if (null == go)
			{
				Debugger.LogWarning("当前没有gameObject");
				return;
			}

			_scaleNowTime = 0;
			_scaleTime = time;
			_scale = scale;
		}

		/// <summary>
		/// Each call adds Time.deltaTime and slerps from the current scale toward the target by
		/// elapsed divided by duration, so the change is not linear in time. At or past the
		/// duration it snaps to the target and sets the timer to -1. Example: with a duration of 1,
		/// at 0.5 s the scale covers half the remaining gap. With a duration of 0 the first call
		/// snaps, so no division happens.
		/// </summary>
		protected void ChackUpdateScale()
		{
			if (_scaleNowTime < 0)
			{
				return;
			}
			_scaleNowTime += Time.deltaTime;
			GameObject go = GetModel();
			if (null == go)
			{
				return;
			}
			if (_scaleNowTime >= _scaleTime)
			{
				SetScale(_scale);
				_scaleNowTime = -1;
			}
			else
			{
				float per = _scaleNowTime / _scaleTime;
				Vector3 sca = Vector3.Slerp(go.transform.localScale, _scale, per);
				SetScale(sca);
			}
		}

		// 设置头顶UI状态
		public virtual void SetTopUIActive(bool state)
		{
            // Hiding with no UI returns without building one; showing builds the UI on demand.
            if (!state && topUIGO == null)
            {
                return;
            }

			CheckCreateTopUI();
			topUIGO.SetActive(state);
		}

        protected void CheckCreateTopUI()
        {
            if (topUIGO == null)
            {
                InitTopUI();
            }
        }

        // 设置血条
        public virtual void SetHpPercent(float percent)
		{
			// Setting a value always makes the overhead UI visible.
			SetTopUIActive(true);
			headInfoBar.SetHpPrecent(percent);
		}

		public virtual void SetMpPercent(float percent)
		{
			SetTopUIActive(true);
			headInfoBar.SetMpPercent(percent);
		}
		
		//替换血条的前景底色，root参数用于查找gameObject, sprite参数用于替换Image的sprite
		public virtual void ChangeHpSprite(string root, UISpriteState state)
		{
			if (headInfoBar != null)
			{
				headInfoBar.ChangeHpSprite(root, state);
            }
		}

		//替换血条的前景底色，root参数用于查找gameObject, sprite参数用于替换Image的sprite
		public virtual void ChangeHpSprite(string root, int state)
		{
			if (headInfoBar != null)
			{
				headInfoBar.ChangeHpSprite(root, (UISpriteState)state);
			}
		}

		//设置具体血条的百分比
		public virtual void SetHpPercent(string root, float percent)
		{
            // Builds the UI if missing but leaves its visibility unchanged.
            CheckCreateTopUI();
			if (headInfoBar != null)
			{
				headInfoBar.SetHpPrecent(root, percent);
			}
		}

		public virtual void SetMpShowState(bool state)
		{
            // Hiding the MP bar before any bar exists does nothing. Otherwise the overhead UI is
            // made visible, even when the call hides the MP bar.
            if (!state && headInfoBar == null)
            {
                return;
            }

			SetTopUIActive(true);
			headInfoBar.SetMpShowState(state);
		}

		public virtual void SetTargetPosition(Vector3 p)
		{

        }

		//获取BoxCollider.Width
		public virtual float GetWidth()
		{
			return 0.0f;
		}

		//获取BoxCollider.Length
		public virtual float GetLength()
		{
			return 0.0f;
		}

		//获取高度
		public virtual float GetHeight()
		{
			return 0.0f;
		}

        public Material[] saveMaterial { get; set; }

        public void ChangeMaterials(string[] paths)
        {
            // Only logs a warning; no material is changed.
            Debugger.LogWarning("当前调用旧方法，请调用新方法ChangeMaterialsUseOldMainTexture或ChangeBodyMaterial");
        }

        #region 组装特效
        public void AddEffect(string path, string gua)
        {
            // The parent is the child named gua, found recursively, or this transform when gua is
            // empty or no such child exists. The effect is not added to _personEffects.
            var effect = ioo.resourceManager.SpawnGameObject(path, Vector3.zero, Quaternion.identity);
            if (gua.Equals(string.Empty))
            {
                effect.transform.SetParent(transform, false);
            }
            else
            {
                GameObject child = Util.ChildRecursion(gameObject, gua);
                if (child == null)
                {
                    effect.transform.SetParent(transform, false);
                }
                else
                {
                    effect.transform.SetParent(child.transform, false);
                }
            }
        }

        private Material GetMaterial(string path)
        {
            return ioo.resourceManager.SpawnRawResources(path, typeof(Material)) as Material;
        }
        #endregion

        public virtual void InitShadow(string shadowPath)
        {
            _shadowPath = shadowPath;
        }

        public virtual void ShowApertrue(string path, bool isShow)
        {
            // Hiding when no aperture exists does nothing. A different path despawns the current
            // aperture so a new one is spawned from it, while the same path reuses the current
            // one. Local position and rotation are reset on every call.
            if (!isShow && _aperture == null)
            {
                return;
            }

            if (!_aperturePath.Equals(path) && null != _aperture)
            {
                ioo.resourceManager.DeSpawnGameObject(_aperture);
                _aperture = null;
            }
            _aperturePath = path;

            if (null == _aperture)
            {
                _aperture = ioo.resourceManager.SpawnGameObject(_aperturePath, Vector3.zero, Quaternion.identity);
                _aperture.transform.SetParent(transform);
            }
            _aperture.transform.localPosition = new Vector3(0f, 0f, 0f);
            _aperture.transform.localRotation = Quaternion.identity;
            _aperture.SetActive(isShow);
        }

        public virtual void SetApertrueScale(Vector3 scale)
        {
            if (_aperture == null)
            {
                return;
            }
            _aperture.transform.localScale = scale;
        }

        public virtual void ShowShadow(bool hasShadow, Vector3 pos)
        {
            // Spawns on demand from _shadowPath, set by InitShadow, and returns when that path is
            // empty. Only pos.y is used, so the shadow stays centred under this object at the
            // given height.
            if (!hasShadow && _shadow == null)
            {
                return;
            }

            if (_shadow == null)
            {
                if (_shadowPath.Equals(string.Empty))
                {
                    return;
                }
                _shadow = ioo.resourceManager.SpawnGameObject(_shadowPath, Vector3.zero, Quaternion.identity);
                _shadow.transform.SetParent(transform);
            }
            _shadow.transform.localPosition = new Vector3(0f, pos.y, 0f);
            _shadow.transform.localRotation = Quaternion.identity;
            _shadow.SetActive(hasShadow);
        }

        public virtual void SetShadowScale(Vector3 scale)
        {
            if (_shadow == null)
            {
                return;
            }
            _shadow.transform.localScale = scale;
        }

        //拿挂点的Transform
        private void InitGua(ref Transform oTrans, string joint, ref bool flag)
        {
            // Searches once per flag. The flag is set before the search, so a null result is
            // cached as well.
            if (!flag)
            {
                flag = true;
                oTrans = Util.FindRecursivity(ViewTransform, joint);
            }
        }

        public Transform ViewTransform
        {
            get
            {
                return _viewTransform;
            }
        }

        public virtual Transform FireTransform
        {
            get
            {
                InitGua(ref _fireTransform, "gua_fire", ref _fireTransformDone);
                return _fireTransform;
            }
        }

        public Transform SpinTransform
        {
            get
            {
                InitGua(ref _spinTransform, "gua_spine", ref _spinTransformDone);
                return _spinTransform;
            }
        }

        public Transform HeadTransform
        {
            get
            {
                InitGua(ref _headTransform, "gua_head", ref _headTransformDone);
                return _headTransform;
            }
        }

        public Transform LeftHandTransform
        {
            get
            {
                InitGua(ref _leftHandTransform, "gua_L_hand", ref _leftHandTransformDone);
                return _leftHandTransform;
            }
        }

        public Transform RightHandTransform
        {
            get
            {
                InitGua(ref _rightHandTransform, "gua_R_hand", ref _rightHandTransformDone);
                return _rightHandTransform;
            }
        }

        public Transform BuffTransform
        {
            get
            {
                InitGua(ref _buffTransform, "gua_buff", ref _buffTransformDone);
                return _buffTransform;
            }
        }

        public Transform HpTransform
        {
            get
            {
                InitGua(ref _hpTransform, "gua_hp", ref _hpTransformDone);
                return _hpTransform;
            }
        }

        public Transform Weapon01Transform
        {
            get
            {
                InitGua(ref _w01Transform, "gua_weapon01", ref _w01TransformDone);
                return _w01Transform;
            }
        }

        public Transform Weapon02Transform
        {
            get
            {
                InitGua(ref _w02Transform, "gua_weapon02", ref _w02TransformDone);
                return _w02Transform;
            }
        }

        public Transform Body01Transform
        {
            get
            {
                InitGua(ref _body01Transform, "gua_body01", ref _body01TransformDone);
                return _body01Transform;
            }
        }

        public Transform Body02Transform
        {
            get
            {
                InitGua(ref _body02Transform, "gua_body02", ref _body02TransformDone);
                return _body02Transform;
            }
        }

        public Transform Body03Transform
        {
            get
            {
                InitGua(ref _body03Transform, "gua_body03", ref _body03TransformDone);
                return _body03Transform;
            }
        }

        public Transform Hit01Transform
        {
            get
            {
                InitGua(ref _hit01Transform, "gua_hit01", ref _hit01TransformDone);
                return _hit01Transform;
            }
        }

        public Transform ActionPart
        {
            get
            {
                return _actionPart;
            }
        }

        /// <summary>
        /// Needs ActionPart to be set, which InitActionPart ensures.
        /// </summary>
        public Quaternion ActionPartRot
        {
            get
            {
                return ActionPart.rotation;
            }
        }

        /// <summary>
        /// Reports the world position and rotation of this object and the world rotation of
        /// ActionPart.
        /// </summary>
        public override void SyncTransformInfo(out Vector3 position, out Quaternion rot, out Quaternion actRot)
        {
            position = transform.position;
            rot = transform.rotation;
            actRot = ActionPartRot;
        }

        public virtual void ActionPartRotateTo(Quaternion rot)
        {
            // Sets a world-space rotation and skips silently before ActionPart exists.
            if (_actionPart != null)
            {
                _actionPart.rotation = rot;
            }
        }

        protected void DestroyShadow()
        {
            if (_shadow != null)
            {
                // Detached before despawning so it no longer moves with this object.
                _shadow.transform.SetParent(null);
                ioo.resourceManager.DeSpawnGameObject(_shadow);
                _shadow = null;
            }
        }

        protected virtual void DestroyAllPersonEffects()
        {
            // Skips entries that are null or whose GameObject Unity reports destroyed, then clears
            // the list either way.
            for (int i = 0; i < _personEffects.Count; ++i)
            {
                Effect effect = _personEffects[i];
                if (effect == null || effect.gameObject == null)
                {
                    continue;
                }
                effect.DestroyEffect();
            }
            _personEffects.Clear();
        }

		// Character销毁时调用
        public override void Destroy()
        {
			// Order: effects, shadow, overhead UI, then the saved material list, which is only
			// cleared and not despawned. Floating tips follow, and base cleanup runs last.
			DestroyAllPersonEffects();
            DestroyShadow();
            DestroyHpBar();
            ClearSaveOriginBodyMaterials();
			ClearAllTips();
			base.Destroy();
        }

        public GameObject GetTopUIObj()
        {
            return topUIGO;
        }

        public void PlayShowAnimation(string ctrlPath)
        {
            // The first call wraps the model in a new object named after it, holding a separate
            // Animator and AnimationPlayer, and places the wrapper under this transform; later
            // calls reuse it. Its events use the same hit and end handlers, so they report the
            // last stored callback id.
            if (!_showAnimator)
            {
                var root = new GameObject(GetModel().name);
                _showAnimator = root.AddComponent<Animator>();
                _animationShowPlayer = root.AddComponent<AnimationPlayer>();
                GetModel().transform.SetParent(root.transform, false);
                root.transform.SetParent(transform, false);
            }
            _animationShowPlayer.HitEvent = OnHitAction;
            _animationShowPlayer.EndEvent = OnEndAction;

            _showRunAniCtrl = ioo.resourceManager.SpawnRawResources(ctrlPath, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
            _showAnimator.enabled = true;
            _showAnimator.runtimeAnimatorController = _showRunAniCtrl;
        }

        /// <summary>
        /// 移除动画
        /// </summary>
        public void RemovePlayShowAnimation()
        {
            // Destroys both components and returns the controller. The wrapper object stays and
            // the model remains under it. This object's own localScale is reset to one.
            if (_showAnimator)
            {
                ioo.resourceManager.DespawnRawResources(_showRunAniCtrl);
                _showRunAniCtrl = null;

                Destroy(_showAnimator);
                _showAnimator = null;

                Destroy(_animationShowPlayer);
                _animationShowPlayer = null;

                gameObject.transform.localScale = Vector3.one;
            }
        }
        #region create GAMEOBJECT
        protected virtual void CreateModel(Vector3 localPosition, Quaternion localRotation)
        {
            // Points any existing tips at the newly created model.
            ResetAllBuildingTips();
        }
        protected virtual void CreateModel()
        {
            ResetAllBuildingTips();
        }
        #endregion

        #region 部落建筑飘字
        /// <summary>
        /// 添加部落飘字
        /// </summary>
        /// <param name="resPath">资源路径</param>
        /// <param name="canvasGO">飘字需要的canvas</param>
        /// <param name="gameCamera">飘字需要的摄像机</param>
        /// <param name="uiCamera">飘字需要的UICamera</param>
        /// <param name="gua">挂载的点</param>
        /// <param name="tipsKey">飘字的key</param>
        public GameObject AddBuildingTips(string resPath, GameObject canvasGO, Camera gameCamera, Camera uiCamera, string gua, string tipsKey, float height)
        {
            GameObject modelGO = GetModel();

            // A new tip is built and added without checking its key, so two tips may share a key.
            // Lookups by key then find the first one.
            BuildingTips tips = new BuildingTips();
            tips.SetTipsKey(tipsKey);
            tips.CreateTips(resPath, ObjectBase.INIT_POS, ObjectBase.INIT_ROT);
            tips.InitTips(canvasGO, gameCamera, uiCamera);
            tips.SetGuaPoint(modelGO.transform, gua);
            tips.SetHeightPercent(height);

            _buildingTipsList.Add(tips);
            return tips.TipsObj;
        }

        public GameObject ResetBuildingTips(string resPath, GameObject canvasGO, Camera gameCamera, Camera uiCamera, string gua, string tipsKey, float height)
        {
            // Removes the first tip with this key, then adds a fresh one with the new settings.
            ClearTips(tipsKey);
            return AddBuildingTips(resPath,canvasGO, gameCamera, uiCamera, gua, tipsKey, height);
        }

        /// <summary>
        /// 清除建筑飘字
        /// </summary>
        /// <param name="tipsKey">根据飘字的key指定清除</param>
        public void ClearTips(string tipsKey)
        {
            BuildingTips tips = GetBuildingTips(tipsKey);
            if (tips != null)
            {
                // Only the first match is destroyed and removed.
                tips.Destroy();
                _buildingTipsList.Remove(tips);
            }
        }

        /// <summary>
        /// 清除建筑飘字
        /// </summary>
        /// <param name="go">飘字的gameobject</param>
        public void ClearTips(GameObject go)
        {
            BuildingTips tips = GetBuildingTips(go);
            if (tips != null)
            {
                tips.Destroy();
                _buildingTipsList.Remove(tips);
            }
        }

        /// <summary>
        /// 清楚自己身上所有的部落建筑飘字
        /// </summary>
        public void ClearAllTips()
        {
			int count = _buildingTipsList.Count;
			for (int i = 0; i < count; ++i)
			{
                // Each tip is destroyed before the list is emptied.
                _buildingTipsList[i].Destroy();
			}
            _buildingTipsList.Clear();
        }

        /// <summary>
        /// 根据飘字的key值找gameoject
        /// </summary>
        /// <param name="tipsKey">飘字的key</param>
        /// <returns></returns>
        public GameObject FindBuildingTips(string tipsKey)
        {
            BuildingTips tips = GetBuildingTips(tipsKey);
            if (tips != null)
            {
                return tips.TipsObj;
            }
            return null;
        }

        /// <summary>
        /// 设置自己身上所有飘字的显示和隐藏
        /// </summary>
        /// <param name="state">true为显示，false为隐藏</param>
        /// <param name="hasAnimate">是否有飘字的动画</param>
        public void SetAllBuildingTipsState(bool state, bool hasAnimate)
        {
            int count = _buildingTipsList.Count;
            for(int i = 0; i < count; ++i)
            {
                _buildingTipsList[i].Show(state, hasAnimate);
            }
        }

        /// <summary>
        /// 根据飘字物体gameobject显示和隐藏特点的飘字
        /// </summary>
        /// <param name="go">飘字的GameObject</param>
        /// <param name="state">true代表显示，false代表隐藏</param>
        /// <param name="hasAnimate">是否有飘字的动画</param>
        public void SetBuildingTipsState(GameObject go, bool state, bool hasAnimate)
        {
            BuildingTips tips = GetBuildingTips(go);
            if (tips == null)
            {
                return;
            }
            tips.Show(state, hasAnimate);
        }

        /// <summary>
        /// 根据飘字的key值显示和隐藏飘字
        /// </summary>
        /// <param name="tipsKey">飘字的key</param>
        /// <param name="state">true代表显示，false代表隐藏</param>
        /// <param name="hasAnimate">是否有飘字的动画</param>
        public void SetBuildingTipsState(string tipsKey, bool state, bool hasAnimate)
        {
            BuildingTips tips = GetBuildingTips(tipsKey);
            if (tips == null)
            {
                return;
            }
            tips.Show(state, hasAnimate);
        }

        /// <summary>
        /// 根据飘字的key值找飘字
        /// </summary>
        /// <param name="tipsKey">飘字的key</param>
        /// <returns>飘字的数据结构</returns>
        BuildingTips GetBuildingTips(string tipsKey)
        {
			int count = _buildingTipsList.Count;
			for (int i = 0; i < count; ++i)
			{
				// Keys are compared with string Equals, so matching is exact and case-sensitive.
				if (_buildingTipsList[i].GetTipsKey().Equals(tipsKey))
				{
					return _buildingTipsList[i];
				}
			}
			return null;
        }

        /// <summary>
        /// 根据GameObject找飘字
        /// </summary>
        /// <param name="go">飘字的gameobject</param>
        /// <returns>飘字的数据结构</returns>
        BuildingTips GetBuildingTips(GameObject go)
        {
            int count = _buildingTipsList.Count;
            for (int i = 0; i < count; ++i)
            {
                // Matches by object reference.
                if (_buildingTipsList[i].TipsObj == go)
                {
                    return _buildingTipsList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 重置所有飘字的挂点
        /// </summary>
        protected void ResetAllBuildingTips()
        {
            // Re-anchors every tip to the current model's transform after CreateModel replaces the
            // model.
            int count = _buildingTipsList.Count;
            var modelGO = GetModel();
            for (int i = 0; i < count; ++i)
            {
                _buildingTipsList[i].ResetGuaPoint(modelGO.transform);
            }
        }
        #endregion


        /// <summary>
        /// Starts a new turn from baseDegree toward endDegree, stepping increaseDegree per Update
        /// in the chosen direction. Earlier progress is discarded.
        /// </summary>
        public void SetAutoRotateHead(float baseDegree, float endDegree, bool isPositiveDirection, float increaseDegree)
        {
            _curRotDeg = 0.0f;
            _baseRotDeg = baseDegree;
            _endRotDeg = endDegree;
            _isPosDir = isPositiveDirection;
            _increaseDeg = increaseDegree;
            _isAutoFinish = false;
        }

        protected override void Update()
        {
            // Base update runs first, then one auto-rotation step.
            base.Update();
            _AutoRotateUpdate();
        }

        // 判断从before位置转到after位置，中途有没有经过middle位置
        // direct: true 从0到360度正向查找(shunshizhen), false 从360到0度反向查找
        private static bool IsRotateCross(float before, float after, float middle, bool direct)
        {
            // before and after are truncated and wrapped into 0–359 for values from -360 up, while
            // middle is only truncated. Going forward without passing 0, the test is before ≤
            // middle ≤ after; a span that passes 0 needs middle ≥ before or ≤ after. Example:
            // before 350, after 10, middle 5 gives 5 ≤ 10, so true. Backward mirrors this: before
            // 10 and after 350 pass 0, so middle must be ≤ 10 or ≥ 350.
            int beforeInt = ((int)before + 360) % 360;
            int afterInt = ((int)after + 360) % 360;
            int middleInt = (int)middle;
            if (direct)
            {
                if (beforeInt <= afterInt)
                {
                    return middleInt >= beforeInt && !(middleInt > afterInt);
                }
                else
                {
                    return middleInt >= beforeInt || !(middleInt > afterInt);
                }
            }
            if (afterInt <= beforeInt)
            {
                return afterInt <= middleInt && !(middleInt > beforeInt);
            }
            else
            {
                return middleInt <= beforeInt || !(afterInt > middleInt);
            }
        }

        /// <summary>
        /// Each Update moves one fixed step, not scaled by frame time. Example: base 0, end 90,
        /// forward, step 40 gives 40, then 80, then 120, which crosses 90, so the part snaps to 90
        /// and finishes. The result is an absolute yaw about world up applied to ActionPart.
        /// </summary>
        private void _AutoRotateUpdate()
        {
            if (IsAutoFinish())
            {
                return;
            }

            float before = _curRotDeg + _baseRotDeg;
            // Both branches update _curRotDeg in place and assign it again, so the line only adds
            // or subtracts the step.
            _curRotDeg = _isPosDir ? (_curRotDeg += _increaseDeg) : (_curRotDeg -= _increaseDeg);

            // The crossing test uses absolute angles, so a step that would carry past the end
            // angle is clamped to it.
            if (IsRotateCross(before, _curRotDeg + _baseRotDeg, _endRotDeg, _isPosDir))
            {
                ActionPartRotateTo(Quaternion.AngleAxis(_endRotDeg, Vector3.up));
                _isAutoFinish = true;
            }
            else
            {
                ActionPartRotateTo(Quaternion.AngleAxis(_curRotDeg + _baseRotDeg, Vector3.up));
            }
        }

        public bool IsAutoFinish()
        {
            return _isAutoFinish;
        }
    }
}
