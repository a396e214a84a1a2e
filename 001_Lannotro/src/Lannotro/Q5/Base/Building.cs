/*
 * Gives a Character a building's visual model and the objects around it. The model is spawned from
 * a stored path through the resource manager, placed under this transform and registered with the
 * batch manager. Material swaps, selection and rotation take the model out of its batch before
 * changing it and put it back afterwards. Optional attachments are created lazily and removed by
 * their own release paths and again in Destroy: corner arrows, attack-range discs, fence and half
 * objects, fire and explode effects driven by HP, an upgrade flag and help tips. Init reads the
 * path set by InitAssetPath, so that call comes first; SetBottomArrow does nothing until
 * InitBottoms has filled the arrow positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Lannotro.Q5.Battle;

namespace Lannotro.Q5.Base
{
	public class Building : Character 
	{
		/// <summary>
		/// Local height of the four bottom arrows; the upgrade flag is placed at the same height.
		/// </summary>
		private const float kBottomArrowY = 0.25f;
		private const float kBaseplate1Y = 0.02f;
		private const float kBaseplate2Y = 0;
		/// <summary>
		/// Local height at which CreateAtkRange places the attack-range discs.
		/// </summary>
		private const float kAtkRangeY = 0.08f;
		private const float kDraggingBottom = 0.099999994f;

		private const string kBottomQuadDirPrefabPath = "Assets/Effects/E_build/e_build_movearrow01/e_build_movearrow01.prefab";
		private const string kUpgradeFlagPrefabPath = "Assets/Prefabs/build/b51101/b51101.prefab";
		private const string kAtkRangeInsidePrefabPath = "Assets/Prefabs/others/AttackRangeInside.prefab";
		private const string kAtkRangeOutsidePrefabPath = "Assets/Prefabs/others/AttackRangeOutside.prefab";

		/// <summary>
		/// Margin added to the footprint width and height in InitBottoms, so each arrow sits
		/// offset/2 = 0.75 beyond the edge it faces.
		/// </summary>
		private const float offset = 1.5f;
		const string helpUiPath = "Assets/UI/main/prefab/BtnLegionRequestHelp.prefab";
		/// <summary>
		/// Set only by InitObstacle; GetLength, GetWidth and GetHeight check the capsule first,
		/// then the box, then the stored footprint.
		/// </summary>
		CapsuleCollider _cc;
		BoxCollider _bc;
		NavMeshObstacle _navMeshObstacle;

		public Building()
		{
		}

		public virtual void SetLinkActive(string linkName, bool state)
		{
			
		}

		/// <summary>
		/// Checked in insertion order by TryAddFireEffect, where the first id whose threshold
		/// covers the current HP wins, so the order of AddBurningEffectId calls matters.
		/// </summary>
		private List<string> _burningEffectIds = new List<string>();

		string _explodeId;
		string _explodeEffectId;
		private GameObject _fire;
		private string _curFireEffectId;
		string _ruinId;
        private ExplodeMaterials _explodeEffect;
		protected GameObject _model;
		protected GameObject _base;

		SelectObject _selectObjectCom;
		private GameObject _dieBase;
		AnimationPlayer _dieBaseAnimationPlayer;
		private const string kSelectAnimatorControllerPath = "Assets/Common/Animations/building/buildingSelect.controller";
		private const string kSelectAnimationName = "buildingSelect";
		private Animator _selectAni;
		private BattleHitObject _battleHitObject;

		GameObject _fance;
		GameObject _half;

		HeadProcBar _headProcBar;
		GameObject _atkRangeInside;
		GameObject _atkRangeOutside;
		/// <summary>
		/// Written by both SetActiveState and SetBottomArrow; SetAttackRange reads it to choose
		/// between showing discs and fading them out.
		/// </summary>
		bool _activeState; 
		List<GameObject> _bottomArrow = new List<GameObject>();
		GameObject _bottomArrowParent;

		/// <summary>
		/// Local y at which GetBaseModel places the spawned model.
		/// </summary>
		float _totalBasePlateH = 0;

		ShakeGameObject _shakeEffect;
		ScaleGameObject _scaleEffect;

		private string _modelPath = string.Empty;

		public override bool IsBuilding ()
		{
			return true;
		}

		public virtual bool IsWallBuilding ()
		{
			return false;
		}

		/// <summary>
		/// Deletes the model from batching and adds it again under the current object layer;
		/// OnModelMaterialChange and Rotateto use it after the model's material or rotation has
		/// changed.
		/// </summary>
		public void ResetBatch()
		{
			ioo.batchManager.DelBatch (GetModel());
			ioo.batchManager.AddBatch (GetModel(), GetObjectLayer());
		}

		protected override void OnModelMaterialChange()
		{
			ResetBatch ();
		}
			

		private float _width, _height;
		/// <summary>
		/// Only stores the path and indices; nothing is spawned until CreateModel reads _modelPath.
		/// </summary>
		public void InitAssetPath(string modelPath, int bottomIndex, int bottomShadowIndex)
		{
			_modelPath = modelPath;
			_bottomIndex = bottomIndex;
			_bottomShadowIndex = bottomShadowIndex;
		}

		List<Vector3> _bottomsPos = new List<Vector3>();
		List<Quaternion> _bottomsRotate = new List<Quaternion>();
		/// <summary>
		/// Clears and refills the four arrow positions and yaws, so a repeated call replaces the
		/// previous layout. Order is +z, +x, -z, -x, each turned 90 degrees more than the last.
		/// With width 4 and height 2: (0, 0.25, 1.75) at 0°, (2.75, 0.25, 0) at 90°, (0, 0.25,
		/// -1.75) at 180°, (-2.75, 0.25, 0) at 270°.
		/// </summary>
		public virtual void InitBottoms(int width, int height)
		{
			_width = width;
			_height = height;
			_bottomsPos.Clear();
			_bottomsRotate.Clear();
			for(int i = 0; i < 4; ++i)
			{
				// i % 2 keeps x only for odd i and (i + 1) % 2 keeps z only for even i; the sign
				// is positive for i 0 and 1 and negative for i 2 and 3.
				float x = (i % 2) * (_width + offset)/2 * (i < 2?1:-1);
				float z = ((i + 1) % 2) * (_height + offset)/2 * (i < 2?1:-1);
				_bottomsRotate.Add(Quaternion.Euler(0.0f, i*90, 0.0f));
				_bottomsPos.Add (new Vector3 (x, kBottomArrowY, z));
			}
		}

		public virtual float GetBottomWidth()
		{
			return _width;
		}

		public virtual float GetBottomHeight()
		{
			return _height;
		}

		/// <summary>
		/// Gives the corners of the footprint around pos in clockwise order starting at +x/+z. The
		/// x offset uses the bottom width and the z offset uses the bottom height, as InitBottoms does.
		/// </summary>
		public virtual Vector3[] GetBottomsEdgePos(Vector3 pos)
		{
			Vector3[] points = new Vector3[4];
			points[0] = new Vector3(pos.x + GetBottomWidth()/2.0f, pos.y, pos.z + GetBottomHeight()/2.0f);
			points[1] = new Vector3(pos.x + GetBottomWidth()/2.0f, pos.y, pos.z - GetBottomHeight()/2.0f);
			points[2] = new Vector3(pos.x - GetBottomWidth()/2.0f, pos.y, pos.z - GetBottomHeight()/2.0f);
			points[3] = new Vector3(pos.x - GetBottomWidth()/2.0f, pos.y, pos.z + GetBottomHeight()/2.0f);
			return points;
		}

		private int _bottomIndex;
		public int GetBottomIndex()
		{
			return _bottomIndex;
		}
		private int _bottomShadowIndex;
		public int GetBottomShadowIndex()
		{
			return _bottomShadowIndex;
		}


		private string _fancePath = string.Empty;
		private string _halfPath = string.Empty;
		public virtual void InitBuildProcAssetPath(string fancePath, string halfPath)
		{
			_fancePath = fancePath;
			_halfPath = halfPath;
		}

		/// <summary>
		/// ToCharArray(1, 1) takes just the second character, so the loop checks one character.
		/// "b51101" passes; "base" fails because 'a' is not a digit, and any name not starting with
		/// "b" fails.
		/// </summary>
		bool IsNeedChange(string name)
		{
			if(name.StartsWith("b"))
			{
				char[] num = name.ToCharArray(1, 1);
				for(int i=0; i < num.Length; i++)
				{
					if(!Char.IsNumber(num[i]))
					{
						return false;
					}
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Assigns the shared material to the MeshRenderer if there is one, otherwise to the
		/// SkinnedMeshRenderer on the same transform.
		/// </summary>
		protected override void RefreshMat(Transform tran,Material mat)
		{
			MeshRenderer mr = tran.GetComponent<MeshRenderer>();
			if (mr != null) {
				mr.sharedMaterial = mat;
			}
			else
			{
				SkinnedMeshRenderer smr = tran.GetComponent<SkinnedMeshRenderer>();
				smr.sharedMaterial = mat;
			}
		}


		/// <summary>
		/// Depth-first search for the first component of the given type on an object whose name
		/// passes IsNeedChange. The root is tried first; each child is tried before its own
		/// descendants, and those descendants before later siblings. Returns null when nothing
		/// matches.
		/// </summary>
		Component GetChangeMatComponentInChild(GameObject go, Type _type)
		{
			if (go.GetComponent(_type)!=null&&IsNeedChange(go.name)) 
			{
				return go.GetComponent(_type);
			}
			  
			for(int j=0; j<go.transform.childCount; j++)
			{
				Transform temp = go.transform.GetChild(j);
				if (temp.gameObject.GetComponent(_type)!=null&&IsNeedChange(temp.name)) 
				{
					return temp.gameObject.GetComponent(_type);
				}
				Component component = GetChangeMatComponentInChild(temp.gameObject, _type);
				if(component != null)
				{
					return component;
				}
			}

			return null;
		}

		/// <summary>
		/// Restores any saved materials first; RecoverAllBodyMaterial returns early when none are
		/// saved. The loaded material is instantiated and the source is despawned, so edits touch
		/// only the copy. Slot 0 of the renderer's current material list is then replaced by the
		/// copy, which carries the old main texture and lightmap. With three current materials, the
		/// result is the copy plus the original slots 1 and 2.
		/// </summary>
		public override void ChangeMaterialsUseOldMainTexture(string matPath)
		{
			SaveOriginBodyMaterials();
			RecoverAllBodyMaterial();
			Material mat = ioo.resourceManager.SpawnRawResources (matPath, typeof(Material)) as Material;
			Material newMat = GameObject.Instantiate (mat) as Material;
			ioo.resourceManager.DespawnRawResources (mat);
			MeshRenderer _mr = GetChangeMatComponentInChild (GetModel (), typeof(MeshRenderer)) as MeshRenderer;
			List<Material> arr = new List<Material> ();
			Material[] origins = GetMaterials();
			for (int i = 0; i < origins.Length; i++) {
				arr.Add (origins [i]);
			}
			// Without this, an empty list would make the arr[0] assignment below fail; with it,
			// the renderer ends up with the new material alone.
			if (origins.Length==0) 
			{
				arr.Add (newMat);
			}
			if (_mr == null) {
				SkinnedMeshRenderer smr = GetChangeMatComponentInChild (GetModel (), typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
				newMat.mainTexture = smr.sharedMaterials [0].mainTexture;
				CopyLightMap (newMat,smr.sharedMaterial);
				arr[0] = newMat;
				// The model leaves its batch before the renderer gets its new materials and
				// rejoins afterwards, the same pattern RecoverAllBodyMaterial follows.
				ioo.batchManager.DelBatch (GetModel ());
				smr.sharedMaterials = arr.ToArray ();
				ioo.batchManager.AddBatch (GetModel (), GetObjectLayer ());
			} else {
				newMat.mainTexture = _mr.sharedMaterials [0].mainTexture;
				CopyLightMap (newMat,_mr.sharedMaterial);
				arr[0] = newMat;
				ioo.batchManager.DelBatch (GetModel ());
				_mr.sharedMaterials=arr.ToArray ();
				ioo.batchManager.AddBatch (GetModel (), GetObjectLayer ());
			}
		}

		/// <summary>
		/// Copies the _LightMap texture with its scale and offset. If the old material has no such
		/// texture, a warning is logged and the new material's lightmap stays as it was.
		/// </summary>
		void CopyLightMap(Material mat,Material oldMat)
		{
			if (oldMat.GetTexture ("_LightMap") == null) {
				Debugger.LogWarning("当前建筑没有光照贴图，或者光照贴图不叫_LightMap名字为:"+oldMat.name);
				return;
			}
			mat.SetTexture ("_LightMap",oldMat.GetTexture ("_LightMap"));
			mat.SetTextureScale ("_LightMap",oldMat.GetTextureScale ("_LightMap"));
			mat.SetTextureOffset ("_LightMap",oldMat.GetTextureOffset ("_LightMap"));
		}

		/// <summary>
		/// Returns an empty array while there is no model. Otherwise it uses the renderer found by
		/// GetChangeMatComponentInChild, preferring a MeshRenderer, and reads .materials, which in
		/// Unity gives per-renderer instances rather than the shared assets.
		/// </summary>
		public override Material[] GetMaterials()
		{
			if(GetModel()==null)
			{
				return new Material[0];
			}
			MeshRenderer _mr = GetChangeMatComponentInChild (GetModel (), typeof(MeshRenderer)) as MeshRenderer;
			if (_mr == null) {
				SkinnedMeshRenderer smr = GetChangeMatComponentInChild (GetModel (), typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
				return smr.materials;
			} else {
				return _mr.materials;
			}
		}

		/// <summary>
		/// Writes the saved material array back to the same renderer the other material methods
		/// pick, and removes the model from batching before the change and adds it back after it.
		/// </summary>
		public override void RecoverAllBodyMaterial()
		{
			if (GetSaveOriginBodyMaterialsCount() == 0)
				return;
			GameObject modelObj = GetModel ();
			if(modelObj)
			{
				MeshRenderer _mr = GetChangeMatComponentInChild (GetModel(), typeof(MeshRenderer)) as MeshRenderer;
				if (_mr != null) {
					ioo.batchManager.DelBatch (GetModel ());
					_mr.sharedMaterials = GetSaveOriginBodyMaterialsArray ();
				} else {
					SkinnedMeshRenderer smr = GetChangeMatComponentInChild (GetModel(), typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
					ioo.batchManager.DelBatch (GetModel ());
					smr.sharedMaterials = GetSaveOriginBodyMaterialsArray ();
				}
				ioo.batchManager.AddBatch (GetModel (), GetObjectLayer ());
			}
		}
			
		/// <summary>
		/// Null when there is no model or no renderer passes the name filter; GetBaseModel uses the
		/// result as _base, the object HideBase toggles.
		/// </summary>
		protected override Transform GetMeshTransform()
		{
			GameObject modelObj = GetModel ();
			if (modelObj == null)
				return null;
			MeshRenderer _mr = GetChangeMatComponentInChild (GetModel (), typeof(MeshRenderer)) as MeshRenderer;
			if (_mr != null) {
				return _mr.transform;
			} else {
				SkinnedMeshRenderer smr = GetChangeMatComponentInChild (GetModel (), typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
				if (smr != null) {
					return smr.transform;
				}
			}
			return null;
		}

		/// <summary>
		/// The model is created last, from the path stored by InitAssetPath.
		/// </summary>
		public override void Init (int id)
		{
			base.Init (id);
			InitDraggingResources ();
			CreateModel ();
		}

		/// <summary>
		/// The model is spawned at INIT_POS and then reparented without keeping world position, and
		/// its local transform is reset. Placement therefore follows this building's transform,
		/// lifted by _totalBasePlateH. Batch registration happens before _base is looked up.
		/// </summary>
		GameObject GetBaseModel()
		{
			_model = ioo.resourceManager.SpawnGameObject( _modelPath, INIT_POS, INIT_ROT, true);
			_model.SetActive (true);
			_model.transform.SetParent (this.transform, false);
			_model.transform.localScale = Vector3.one;
			_model.transform.localPosition = new Vector3 (0, _totalBasePlateH, 0);
			_model.transform.localRotation = Quaternion.identity;

			ioo.batchManager.AddBatch(_model, GetObjectLayer());
			Transform tran = GetMeshTransform ();
			if (tran) {
				_base = tran.gameObject;
			}
			return _model;
		}
		/// <summary>
		/// The model must exist first because InitGua, InitActionPart and InitAnimationPlayer are
		/// given it or its transform; the object layer is applied before the base call.
		/// </summary>
		protected override void CreateModel()
		{
			GetBaseModel();
			InitGua(_model.transform);
			InitActionPart(_model);
			InitAnimationPlayer ();
			Util.SetObjectLayer (_model, GetObjectLayer());
			base.CreateModel();
		}

		public void Metamorphose(string path)
		{
			UpdateBuilding(path);
		}


		/// <summary>
		/// ReleaseModel stops the flow effect, clears selection and despawns the old model before
		/// the new path is stored and a fresh model is built.
		/// </summary>
		public void UpdateBuilding(string modelPath)
		{
			ReleaseModel();
			_modelPath = modelPath;
			CreateModel();
		}

		/// <summary>
		/// Hides any bar already held, then reuses a HeadProcBar component on this GameObject or
		/// adds one. It is bound to the model's transform, so the model must exist when this runs.
		/// ShowProcBar and SetWorkingInfo depend on this call having happened.
		/// </summary>
		public virtual void InitProcBar(GameObject canvasGO, Camera gameCamera, Camera uiCamera)
		{
			if (_headProcBar) {
				_headProcBar.Show (false);
				_headProcBar = null;
			}
			_headProcBar = this.gameObject.GetComponent<HeadProcBar> ();
			if (_headProcBar == null) {
				_headProcBar = this.gameObject.AddComponent<HeadProcBar> ();
			}
			_headProcBar.Init (canvasGO.transform,this._model.transform, uiCamera, gameCamera);
		}
			
		/// <summary>
		/// When turned on, an Animator with the selection controller is added once, and the
		/// selection clip restarts from time 0 on every call. SelectObject is added to the model
		/// once, after the model leaves batching. When turned off, SelectObject is destroyed and
		/// the model rejoins batching only if it still exists and is active. The Animator is kept
		/// between calls.
		/// </summary>
		public void SetActiveState(bool state)
		{
			_activeState = state;
			if (_activeState) {
				if(_selectAni == null)
				{
					_selectAni = this.gameObject.AddComponent<Animator>();
					RuntimeAnimatorController controller = ioo.resourceManager.SpawnRawResources(kSelectAnimatorControllerPath, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
					_selectAni.runtimeAnimatorController = controller;
				}
				_selectAni.Play (kSelectAnimationName, 0, 0.0f);
				if (_selectObjectCom != null) 
					return;
				ioo.batchManager.DelBatch (_model);
				_selectObjectCom = _model.AddComponent<SelectObject> ();
			} else {
				if (_selectObjectCom == null)
					return;
				Destroy (_selectObjectCom);
				_selectObjectCom = null;
				if (_model != null && _model.activeSelf) {
					ioo.batchManager.AddBatch (_model, GetObjectLayer ());
				}
			}
		}

		/// <summary>
		/// Does nothing without a model; the BattleHitObject is added on first use and destroyed by
		/// RemoveHitObject when the model is removed.
		/// </summary>
		public void PlayHitScale(float m1, float m2, float m3, float m4, float m1x, float m1y, float m2x, float m2y, float m3x, float m3y)
		{
			if(_model == null)
			{
				return;
			}
			if(_battleHitObject == null)
			{
				_battleHitObject = _model.AddComponent<BattleHitObject>();
			}
			_battleHitObject.PlayP(m1, m2, m3, m4, m1x, m1y, m2x, m2y, m3x, m3y);
		}

		public bool BottomArrowState()
		{
			return _activeState;
		}

		GameObject _collectEff;
		GameObject _legionHelpTips;
		/// <summary>
		/// When turned on, it does nothing if arrows already exist or InitBottoms has not run.
		/// Otherwise it builds a parent under this transform and four pooled arrows at the stored
		/// positions and yaws. When turned off, each arrow is unparented and despawned, then the
		/// parent is destroyed.
		/// </summary>
		public virtual void SetBottomArrow(bool state)
		{
			_activeState = state;
			if (_activeState) {
				if (_bottomArrow.Count != 0)
					return;
				if(_bottomsPos.Count==0)
					return;
				_bottomArrowParent = new GameObject("bottomArrow");
				_bottomArrowParent.transform.parent = this.transform;
				_bottomArrowParent.transform.localPosition = Vector3.zero;
				_bottomArrowParent.transform.localScale = Vector3.one;
				_bottomArrowParent.transform.forward = this.transform.forward;
				for (int i = 0; i < 4; i++) {
					GameObject arrow = ioo.resourceManager.SpawnGameObject (kBottomQuadDirPrefabPath, Vector3.zero, Quaternion.identity, true);
					arrow.transform.parent = _bottomArrowParent.transform;
					arrow.transform.localRotation = _bottomsRotate[i];
					arrow.transform.localPosition = _bottomsPos[i];
					arrow.SetActive (true);
					_bottomArrow.Add (arrow);
				}
			} else {
				if (_bottomArrow.Count == 0)
					return;
				for (int i = 0; i < _bottomArrow.Count; i++) {
					GameObject arrow = _bottomArrow [i];
					arrow.transform.localScale = Vector3.one;
					arrow.transform.parent = null;
					ioo.resourceManager.DeSpawnGameObject (arrow);
				}
				_bottomArrow.Clear ();
				ReleaseBottomArrowParent ();
			}
		}

		/// <summary>
		/// SetActiveState(false) runs while the model is still active, so it may add the model back
		/// to batching; _RemoveModel then deletes that batch entry before despawning. _base is
		/// cleared because it pointed into the old model.
		/// </summary>
		private void ReleaseModel()
		{
			FlowBuilding (false);
			SetActiveState(false);
			if (_model) {
				_model.SetActive (false);
			}
			_base = null;
			_RemoveModel();
		}

		private void ReleaseBottomArrowParent()
		{
			if (_bottomArrowParent != null) {
				_bottomArrowParent.transform.parent = null;
				Destroy (_bottomArrowParent);
				_bottomArrowParent = null;
			}
		}

		void InitDraggingResources()
		{
			
		}

		/// <summary>
		/// A plain flag; StartDragging and EndDragging only change it when it differs, so repeated
		/// calls have no effect.
		/// </summary>
		bool _isDragging;
		public bool IsDragging()
		{
			return _isDragging;
		}

		public void StartDragging()
		{
			if(IsDragging())
			{
				return;
			}
			_isDragging = true;
		}

		public void EndDragging()
		{
			if(!IsDragging())
			{
				return;
			}
			_isDragging = false;
		}

		/// <summary>
		/// Skips null objects and those inactive in the hierarchy. Showing adds a BuildingFlow if
		/// missing and replays it only when it is not already playing, so repeated calls do not
		/// restart it. Hiding stops an existing flow and adds none.
		/// </summary>
		void _ShowFlowObject(GameObject obj, bool isShow)
		{
			if(obj == null || !obj.activeInHierarchy)
			{
				return;
			}
			if(isShow)
			{
				BuildingFlow flow = obj.GetComponent<BuildingFlow>();
				if(flow == null)
				{
					flow = obj.AddComponent<BuildingFlow>();
				}
				if(!flow.IsPlaying())
				{
					flow.Replay();
				}
			}
			else
			{
				BuildingFlow flow = obj.GetComponent<BuildingFlow>();
				if(flow != null)
				{
					flow.Stop();
				}
			}
		}

		public void FlowBuilding(bool isFlow)
		{
			_ShowFlowObject(_model, isFlow);
			_ShowFlowObject(_fance, isFlow);
			_ShowFlowObject(_half, isFlow);
		}

		/// <summary>
		/// Empty override, so move requests have no effect on a building.
		/// </summary>
		public override void Goto(Vector3 dest, float range)
		{
		}

		/// <summary>
		/// The fence is spawned at most once and only when InitBuildProcAssetPath gave it a
		/// non-empty path; removal unparents it before despawning. SetHalf follows the same rules
		/// for the half object.
		/// </summary>
		public void SetFance(bool hasFance)
		{
			if(hasFance)
			{
				if(!string.IsNullOrEmpty(_fancePath) && _fance == null)
				{
					_fance = ioo.resourceManager.SpawnGameObject(_fancePath, Vector3.zero, Quaternion.identity, true);
					_fance.transform.SetParent(this.transform, false);
					_fance.transform.localPosition = Vector3.zero;
					_fance.transform.localRotation = Quaternion.identity;
				}
			}
			else
			{
				if(_fance != null)
				{
					_fance.transform.SetParent(null);
					ioo.resourceManager.DeSpawnGameObject(_fance);
					_fance = null;
				}
			}
		}

		public void SetHalf(bool hasHalf)
		{
			if (hasHalf)
			{
				if (!string.IsNullOrEmpty(_halfPath) && _half == null)
				{
					_half = ioo.resourceManager.SpawnGameObject(_halfPath, Vector3.zero, Quaternion.identity, true);
					_half.transform.SetParent(this.transform, false);
					_half.transform.localPosition = Vector3.zero;
					_half.transform.localRotation = Quaternion.identity;
				}
			}
			else
			{
				if (_half != null)
				{
					_half.transform.SetParent(null);
					ioo.resourceManager.DeSpawnGameObject(_half);
					_half = null;
				}
			}
		}

		public void SetModel(bool hasModel)
		{
			_model.SetActive(hasModel);
		}

		public void ShowProcBar(bool flag)
		{
			_headProcBar.Show (flag);
		}

		public void SetExplodeId(string key)
		{
			_explodeId = key;
		}


		public void AddBurningEffectId(string key)
		{
			_burningEffectIds.Add(key);
		}

		/// <summary>
		/// The ExplodeMaterials component is attached lazily, once an explode id is set. The
		/// percent is cast to int, which truncates, so 0.456 becomes 45 before it reaches the
		/// explode check and TryAddFireEffect.
		/// </summary>
		public override void SetHpPercent (float percent)
		{
			base.SetHpPercent (percent);
			if(_explodeEffect == null && !string.IsNullOrEmpty(_explodeId))
			{
				_explodeEffect = _model.AddComponent<ExplodeMaterials>();
				_explodeEffect.SetConfig(ObjectManager.Instance.GetExplodeConfig(_explodeId));
			}
			int percentInt = (int)(percent * 100);
			if(_explodeEffect != null)
				_explodeEffect.Check(percentInt);
			TryAddFireEffect(percentInt);
		}

		/// <summary>
		/// Picks the first id in list order whose configured percent is at least the current HP
		/// percent and breaks there. The fire object is swapped only when that id differs from the
		/// current one. With ids A (70) and B (30) added in that order, HP 25 still selects A,
		/// because it matches first. If no id matches, any existing fire is despawned.
		/// </summary>
		void TryAddFireEffect(int percent)
		{
			bool flag = false;
			foreach(string effectId in _burningEffectIds)
			{
				BurningConfig config = ObjectManager.Instance.GetBurningConfig(effectId);
				if(percent <= config.percent)
				{
					flag = true;
					if(_curFireEffectId != effectId)
					{
						_curFireEffectId = effectId;
						if(_fire != null)
						{
							_fire.transform.SetParent(null);
							ioo.resourceManager.DeSpawnGameObject(_fire);
							_fire = null;
						}
						_fire = ioo.resourceManager.SpawnGameObject(config.path, INIT_POS, INIT_ROT, true);
						_fire.SetActive(true);
						EffectInfoBase info = _fire.GetComponent<EffectInfoBase>();
						EffectManager.SetParent(_fire, info, this, Vector3.zero, this, this, null);
					}
					break;
				}
			}
			if(!flag && _fire != null)
			{
				_fire.transform.SetParent(null);
				ioo.resourceManager.DeSpawnGameObject(_fire);
				_fire = null;
				_curFireEffectId = null;
			}
		}

		public void SetRuinId(string key)
		{
			_ruinId = key;
		}

		public void SetExplodeEffectId(string key)
		{
			_explodeEffectId = key;
		}

		/// <summary>
		/// Spawned at this building's world position and rotation without a parent, and its die
		/// animation starts at once; Destroy releases it through ReleaseDieBase.
		/// </summary>
		public void CreateDieBase(string path)
		{
			_dieBase = ioo.resourceManager.SpawnGameObject( path, this.transform.position, this.transform.rotation, true);
			_dieBaseAnimationPlayer = this.CreateAnimationPlayer(_dieBase);
			_dieBaseAnimationPlayer.YaPlay(AnimationID.die, null, null, true);
		}

		void ReleaseDieBase()
		{
			if (_dieBase) {
				ioo.resourceManager.DeSpawnGameObject (_dieBase);
				_dieBase = null;
				_dieBaseAnimationPlayer = null;
			}
		}

		/// <summary>
		/// Only the destroy effect is played here; the model itself stays until Destroy.
		/// </summary>
		override protected void OnDead()
		{
			PlayDestroyEffect();
		}

		/// <summary>
		/// Runs only on the first call. It adds a carving box obstacle of size (x, 2, y) centred at
		/// y 1, so it spans the ground up to height 2; x 3 and y 4 give a 3 × 2 × 4 box. The
		/// model's BoxCollider becomes a trigger, or its CapsuleCollider if there is no box. The
		/// collider found here feeds the size getters.
		/// </summary>
		public virtual void InitObstacle(float x, float y)
		{
			if (_navMeshObstacle == null)
			{
				_navMeshObstacle = this.gameObject.AddComponent<NavMeshObstacle>();
				_bc = _model.GetComponent<BoxCollider> ();
				Vector3 size = new Vector3 (x, 2, y);
				if (_bc != null) {
					_bc.isTrigger = true;
				} else {
					_cc = _model.GetComponent<CapsuleCollider>();
					if(_cc != null)
					{
						_cc.isTrigger = true;
					}
				}
				_navMeshObstacle.shape = NavMeshObstacleShape.Box;
				_navMeshObstacle.center = new Vector3(0, 1.0f, 0);
				_navMeshObstacle.size = size;
				_navMeshObstacle.carving = true;
			}
		}

		/// <summary>
		/// While active, each positive range replaces its disc; a zero or negative range leaves
		/// that disc as it is. While inactive, each existing disc plays its scale-out and
		/// alpha-to-0 animations and is released in the alpha callback.
		/// </summary>
		public void SetAttackRange(float minAtkRange, float maxAtkRange)
		{
			if (_activeState) {
				if (minAtkRange > 0)
				{
					if (_atkRangeInside != null) {
						ReleaseAtkRange (_atkRangeInside);
						_atkRangeInside = null;
					}
					GameObject range = CreateAtkRange (kAtkRangeInsidePrefabPath, minAtkRange);
					_atkRangeInside = range ;
				}

				if (maxAtkRange > 0)
				{
					if (_atkRangeOutside != null) {
						ReleaseAtkRange (_atkRangeOutside);
						_atkRangeOutside = null;
					}
					GameObject range = CreateAtkRange (kAtkRangeOutsidePrefabPath, maxAtkRange);
					_atkRangeOutside = range;
				}
			}
			else
			{
				if (_atkRangeInside != null)
				{
					_atkRangeInside.GetComponent<GOAnimCtrlScale>().Play(1);
					_atkRangeInside.GetComponent<GOAnimCtrlAlpha>().Play(0, ()=>{
						ReleaseAtkRange (_atkRangeInside);
						_atkRangeInside = null;
					});
				}
				if (_atkRangeOutside != null)
				{
					_atkRangeOutside.GetComponent<GOAnimCtrlScale>().Play(1);
					_atkRangeOutside.GetComponent<GOAnimCtrlAlpha>().Play(0, ()=>{
						ReleaseAtkRange (_atkRangeOutside);
						_atkRangeOutside = null;
					});
				}
			}
		}

		/// <summary>
		/// Capsule radius if a capsule was found, else the box depth, else the footprint height
		/// from InitBottoms; GetWidth mirrors this with box x and footprint width, and GetHeight
		/// falls back to 2.
		/// </summary>
		public override float GetLength()
		{
			if(_cc != null)
			{
				return _cc.radius;
			}
			if(_bc != null)
			{
				return _bc.size.z;
			}
			return _height;
		}

		public override float GetWidth()
		{
			if(_cc != null)
			{
				return _cc.radius;
			}
			if(_bc != null)
			{
				return _bc.size.x;
			}
			return _width;
		}

		public override float GetHeight()
		{
			if(_cc != null)
			{
				return _cc.height;
			}
			if(_bc != null)
			{
				return _bc.size.y;
			}
			return 2f;
		}

		/// <summary>
		/// Does nothing unless SetExplodeEffectId gave an id. The effect goes under the shared ruin
		/// object, 0.5 above the model's position and with its rotation, and its holder gets a 5
		/// second lifetime. The model must still exist when this runs.
		/// </summary>
		void PlayDestroyEffect()
		{
			GameObject ruin = ObjectManager.Instance.GetRuinGameObject();
			Vector3 pos = new Vector3(0, 0.5f, 0);
			Vector3 thisPos = _model.transform.position;
			if(!string.IsNullOrEmpty(_explodeEffectId))
			{
				string effectPath = ObjectManager.Instance.GetExplodeEffect(_explodeEffectId);
				GameObject effectObj = ioo.resourceManager.SpawnGameObject(effectPath, INIT_POS, INIT_ROT, true);
				effectObj.transform.SetParent(ruin.transform);
				effectObj.SetActive(true);
				effectObj.transform.position = thisPos + pos;
				effectObj.transform.rotation = _model.transform.rotation;
				ExplodeEffectHolder holder = effectObj.GetComponent<ExplodeEffectHolder>();
				if(holder == null)
				{
					holder = effectObj.AddComponent<ExplodeEffectHolder>();
				}
				holder.AddEffect(effectObj);
				holder.SetLifeTime(5.0f);
			}
		}

		/// <summary>
		/// Requires InitProcBar to have run, since the bar is used without a null check.
		/// </summary>
		public void SetWorkingInfo(float curtime, float totaltime)
		{
			_headProcBar.Show(true);
			_headProcBar.SetWorkTime(curtime, totaltime);
		}

		/// <summary>
		/// Rotates the root rather than the model, then re-registers the batch so it reflects the
		/// new orientation; ignored while there is no model.
		/// </summary>
		public override void Rotateto (Quaternion rot)
		{
			if (_model == null)
				return;
			this.transform.rotation = rot;
			ResetBatch();
		}

		/// <summary>
		/// The disc is tipped 90° about x to lie flat at kAtkRangeY, and its scale is twice the
		/// range, so a range of 5 gives 10 × 10. Setting the color through .material gives the disc
		/// its own material instance, and the scale-in animation starts at 0.
		/// </summary>
		GameObject CreateAtkRange(string path, float atkRange)
		{
			GameObject range = ioo.resourceManager.SpawnGameObject(path, Vector3.zero, Quaternion.identity, true);
			range.transform.parent = this.transform;
			range.transform.eulerAngles = new Vector3(90, 0, 0);
			range.transform.localPosition = new Vector3(0, kAtkRangeY, 0f);
			range.transform.localScale = new Vector3(atkRange * 2, atkRange * 2, 1);
			range.GetComponent<MeshRenderer>().material.SetColor("_Color",new Color(1f,1f,1f,1f));
			range.GetComponent<GOAnimCtrlScale>().Play(0);
			return range;
		}

		void ReleaseAtkRange(GameObject atkRange)
		{
			atkRange.transform.parent = null;
			ioo.resourceManager.DeSpawnGameObject(atkRange);
		}

		/// <summary>
		/// A no-op before InitObstacle has created the obstacle, and when the state already
		/// matches.
		/// </summary>
		public void SetEnableNavMeshObstacle(bool isEnable)
		{
			if (_navMeshObstacle != null && _navMeshObstacle.enabled != isEnable)
			{
				_navMeshObstacle.enabled = isEnable;	
			}
		}

		/// <summary>
		/// The parameters are applied only when the component is first added; later calls replay it
		/// with the first configuration. HitScaleEffect behaves the same way.
		/// </summary>
		public void HitShakeEffect(float shakeDelayTime, float shakeTime, float shakeRadius)
		{
			if(_shakeEffect == null)
			{
				_shakeEffect = _model.AddComponent<ShakeGameObject>();
				_shakeEffect.SetConfigByParam(shakeDelayTime, shakeTime, shakeRadius);
			}
			_shakeEffect.Play();
		}

		public void HitScaleEffect(float startScaleParam, float endScaleParam, int times, float speed, float decrease)
		{
			if(_scaleEffect == null)
			{
				_scaleEffect = _model.AddComponent<ScaleGameObject>();
				_scaleEffect.SetConfigByParam(startScaleParam, endScaleParam, times, speed, decrease);
			}
			_scaleEffect.Play();
		}

		/// <summary>
		/// Render animation and hit object go first; the model then leaves batching before it
		/// returns to the resource manager.
		/// </summary>
		void _RemoveModel()
		{
			RemoveRenderAnimate ();
			RemoveHitObject ();
			if (_model) {
				ioo.batchManager.DelBatch (_model);
				ioo.resourceManager.DeSpawnGameObject(_model);
				_model = null;
			}
		}

		int _pixelSize = 6;
		Color _transCol = new Color(0,0,0,0);
		Color _opaqueCol = new Color(0,0,0,1);
		
		void RemoveHitObject()
		{
			if (_battleHitObject) 
			{
				Destroy (_battleHitObject);
				_battleHitObject = null;
			}
		}



		/// <summary>
		/// Expects a model, since it is unparented without a null check. Saved materials are
		/// restored before the model is despawned, so it goes back to the pool with them. Every
		/// attachment is released before the model itself and the base Destroy.
		/// </summary>
		public override void Destroy()
		{
			ToggleUpgradeFlag (false);	// 销毁升级icon
			EndDragging();
			_explodeEffect = null;

			RecoverAllBodyMaterial ();
			ReleaseDieBase();
			if(_fire != null)
			{
				_fire.transform.SetParent(null);
				ioo.resourceManager.DeSpawnGameObject(_fire);
				_fire = null;
				_curFireEffectId = null;
			}
			_model.transform.SetParent (null);
			if (_bottomArrow.Count > 0) 
			{
				for (int i = 0; i < _bottomArrow.Count; i++) 
				{
					GameObject arrow = _bottomArrow [i];
					arrow.transform.parent = null;
					ioo.resourceManager.DeSpawnGameObject (arrow);
				}
				_bottomArrow.Clear ();
			}
			if (null != _atkRangeOutside) {
				ReleaseAtkRange(_atkRangeOutside);
				_atkRangeOutside = null;
			}
			if (null != _atkRangeInside) {
				ReleaseAtkRange(_atkRangeInside);
				_atkRangeInside = null;
			}
			ReleaseBottomArrowParent ();
			if (_selectObjectCom) 
			{
				GameObject.Destroy(_selectObjectCom);
				_selectObjectCom = null;
			}
			if (_headProcBar) 
			{
				_headProcBar.Show (false);
				_headProcBar = null;
			}

			ClearCollectEffect ();
			ClearAllTips ();
			RemoveHelpTips();
			ioo.batchManager.DelBatch (_model);
			ioo.resourceManager.DeSpawnGameObject (_model);
			_model = null;
			base.Destroy();
		}
		protected override GameObject GetModel()
		{
			return _model;
		}

		public void ClearCollectEffect()
		{
			if (_collectEff != null) {
				ioo.resourceManager.DeSpawnGameObject (_collectEff);
				_collectEff = null;
			}
		}

		/// <summary>
		/// Any previous collect effect is despawned first; the new one is not parented here and is
		/// returned for the caller to place.
		/// </summary>
		public GameObject CreateCollectEffect(string path)
		{
			ClearCollectEffect ();
			_collectEff = ioo.resourceManager.SpawnGameObject (path, INIT_POS, INIT_ROT, true);
			return _collectEff;
		}

		/// <summary>
		/// Passing true hides the mesh object found when the model was built; nothing happens if
		/// none was found.
		/// </summary>
		public void HideBase(bool flag)
		{
			if (_base) {
				_base.SetActive (!flag);
			}
		}

		public void HideNodeByName(string nodeName, bool flag)
		{
			if (_model) {
				Transform trans = Util.FindRecursivity (_model.transform, nodeName);
				if (trans != null) {
					trans.gameObject.SetActive (!flag);
				}
			}
		}

		/// <summary>
		/// Replaces any existing tips. Because SetParent keeps local values here, initPos ends up
		/// as the local position under the top UI object.
		/// </summary>
		public void InitHelpTips(Camera gameCamera, Camera uiCamera,Vector3 initPos){
			RemoveHelpTips ();
			Transform parent = GetTopUIObj ().transform;
			_legionHelpTips = ioo.resourceManager.SpawnGameObject (helpUiPath, initPos, INIT_ROT, true);
			_legionHelpTips.transform.SetParent (parent,false);
		}

		/// <summary>
		/// isDestroy takes priority and removes the tips; otherwise only visibility changes, if
		/// tips exist.
		/// </summary>
		public void ShowHelpTips(bool isShow,bool isDestroy){
			if (isDestroy) {
				RemoveHelpTips ();
			} else {
				if (_legionHelpTips != null) {
					_legionHelpTips.SetActive(isShow);
				}
			}
		}

		public GameObject GetHelpTips(){
			return _legionHelpTips;
		}

		private void RemoveHelpTips(){
			if (_legionHelpTips != null) {
				Destroy (_legionHelpTips);
				_legionHelpTips = null;
			}
		}

		private GameObject _upgradeFlag;
		/// <summary>
		/// If a flag exists, hiding releases it and showing returns without repositioning it. If
		/// none exists, showing spawns it, batches it and places it on the footprint: width 4 and
		/// height 2 give a local position of (-1.5, 0.25, 0.5).
		/// </summary>
		public void ToggleUpgradeFlag(bool isShow)
		{
			if (_upgradeFlag != null)
			{
				if (!isShow)
				{
					_upgradeFlag.transform.parent = null;
					ioo.batchManager.DelBatch (_upgradeFlag);
					ioo.resourceManager.DeSpawnGameObject(_upgradeFlag);
					_upgradeFlag = null;
				}
				return;
			}

			if (!isShow)
				return;
			if (_upgradeFlag == null)
			{
				_upgradeFlag = ioo.resourceManager.SpawnGameObject (kUpgradeFlagPrefabPath, INIT_POS, INIT_ROT, true);
				ioo.batchManager.AddBatch (_upgradeFlag, GetObjectLayer ());
			}
			_upgradeFlag.transform.parent = this.transform;
			_upgradeFlag.transform.localPosition = new Vector3 ((_width-1)*-0.5f, kBottomArrowY, (_height-1)*0.5f);
		}
	}
}
