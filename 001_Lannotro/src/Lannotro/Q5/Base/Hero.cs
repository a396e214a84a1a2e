/*
 * Hero character whose model is built from one, two or three asset paths. One path spawns a single
 * prefab, while two or three are merged through CombineMesh. ChangeModel replaces the paths and
 * rebuilds the model at its previous local pose, saving the original body materials so they can be
 * restored later. Each frame it tops up mana when auto-add is on, and movement runs through a
 * NavMeshAgent set up by InitNavMeshAgent. Size queries read the model's CapsuleCollider.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Lannotro.Q5.Battle;

namespace Lannotro.Q5.Base
{

	public class Hero : Character
	{

		private GameObject _model;
		private GameObject _attachObject;
		/// <summary>
		/// Paths are kept in the order they were added; their count decides how CreateModel builds
		/// the model.
		/// </summary>
		private List<string> _modelPaths = new List<string>();
		/// <summary>
		/// Holds a speed set before the agent exists; InitNavMeshAgent copies it onto the agent.
		/// </summary>
		private float _speed = 0;
		private CapsuleCollider _cc;

		private float _curMp = 0.0f;
		/// <summary>
		/// Defaults to 1 so mana ratios computed before SetMaxMp have a non-zero divisor.
		/// </summary>
		private float _maxMp = 1.0f;
		private float _mpSpeed = 1.0f;
		private bool _autoAddMp;
		private bool _showOutLine = false;

		protected NavMeshAgent _navMeshAgent;

		public void SetShowOutLine(bool value)
		{
			_showOutLine = value;
		}

		public override bool IsHero()
		{
			return true;
		}

		//do not use path model in same time
		public void ClearAssetPath()
		{
			this._modelPaths.Clear();
		}

		public void InitAssetPath(string path)
		{
			this._modelPaths.Add(path);
		}

		/// <summary>
		/// Paths must be added with InitAssetPath before Init, because the model is built from them
		/// here at the origin pose.
		/// </summary>
		public override void Init(int id)
		{
			base.Init(id);
			CreateModel(Vector3.zero, Quaternion.identity);
		}

		/// <summary>
		/// 序列中male.mat female.mat litth.mat
		/// 老的本地纹理替换到新的材质上
		/// 材质加入列表里
		/// </summary>
		/// <param name="matPath"></param>
		public override void ChangeMaterialsUseOldMainTexture(string matPath)
		{
			//将原来的恢复回来
			RecoverAllBodyMaterial();

			//新的材质文件
			Material newMat = ioo.resourceManager.SpawnRawResources(matPath, typeof(Material)) as Material;
			// Each of the three body slots that has a material gets its own copy of the new
			// material, carrying that slot's current main texture; empty slots are skipped. The
			// loaded template is then despawned, while the copies stay on the model.
			if (_modelPaths.Count == 3)
			{
				//需要将原来主贴图取出来然后赋值到新的mat上
				for (int i = 0; i < 3; ++i)
				{
					if (CombineMesh.GetBodyMaterial(GetModel(), i) == null)
					{
						continue;
					}
					Material copyMat = Material.Instantiate(newMat);
					copyMat.mainTexture = CombineMesh.GetBodyMaterial(GetModel(), i).mainTexture;
					CombineMesh.ChangeIndexMaterial(GetModel(), i, copyMat);
				}
			}
			else if (_modelPaths.Count == 1)
			{
				//不做任何处理
			}

			ioo.resourceManager.DespawnRawResources(newMat);
		}

		public override void ChangeBodyMaterial(int index, string matPath)
		{
			// Originals are saved before the swap so RecoverBodyMaterial can put them back.
			SaveOriginBodyMaterials();
			CombineMesh.ChangeIndexMaterial(GetModel(), index, matPath);
		}

		public override void RecoverBodyMaterial(int index)
		{
			// Restores the saved original into the slot and despawns the material that
			// ChangeIndexMaterial returns; if nothing was saved, it only logs a warning.
			if (HasSaveOriginBodyMaterial(index))
			{
				Material material = CombineMesh.ChangeIndexMaterial(GetModel(), index, GetSaveOriginBodyMaterial(index));
				ioo.resourceManager.DespawnRawResources(material);
			}
			else
			{
				Debugger.LogWarning("当前没有保存的mat恢复" + index);
			}
		}

		/// <summary>
		/// A missing or single-path model reports no materials; a combined model reads the
		/// materials of its "render_mesh" child, adding a SkinnedMeshRenderer if none is present.
		/// </summary>
		public override Material[] GetMaterials()
		{
			if (GetModel() == null)
			{
				return new Material[0];
			}

			if (_modelPaths.Count == 1)
			{
				return new Material[0];
			}

		
			Transform tran = GetModel().transform.Find("render_mesh");
			SkinnedMeshRenderer renderer = tran.GetComponent<SkinnedMeshRenderer>();
			if (renderer == null)
			{
				renderer = tran.gameObject.AddComponent<SkinnedMeshRenderer>();
			}
			return renderer.materials;
		}

		/// <summary>
		/// 加载人物模型
		/// </summary>
		protected override void CreateModel(Vector3 localPosition, Quaternion localRotation)
		{
			//malepath litthpath, femalepath,
			if (_modelPaths.Count == 1)
			{
				this._model = ioo.resourceManager.SpawnGameObject(_modelPaths[0], INIT_POS, INIT_ROT);
			}
			else if (_modelPaths.Count == 3)
			{
				// Three paths are combined in order; with two paths, an empty string fills the
				// third argument.
				this._model = CombineMesh.Create(_modelPaths[0], _modelPaths[1], _modelPaths[2], INIT_POS, INIT_ROT);
			}
			else if (_modelPaths.Count == 2)
			{
				this._model = CombineMesh.Create(_modelPaths[0], _modelPaths[1], string.Empty, INIT_POS, INIT_ROT);
			}
			else
			{
				// Any other count, including zero, leaves the model unset and skips parenting, the
				// collider lookup and base setup.
				Debugger.LogWarning("模型配置错误");
				return;
			}


			// The outline property is applied only if SetShowOutLine(true) was called before the
			// model is built.
			if (_showOutLine)
			{
				CombineMesh.ChangeCombineMeshMaterialProperty(_model);
			}

			// The model is parented under the hero and given its local pose, which ChangeModel
			// reads back before rebuilding.
			this._model.transform.SetParent(base.transform);
			this._model.transform.localScale = Vector3.one;
			this._model.transform.localPosition = localPosition;
			this._model.transform.localRotation = localRotation;

			// The first CapsuleCollider in the model's hierarchy backs GetLength, GetWidth,
			// GetHeight and the agent height.
			this._cc = this._model.GetComponentInChildren<CapsuleCollider>();

			InitGua(_model.transform);
			InitAnimationPlayer();

			base.CreateModel();
		}

		/// <summary>
		/// 合并模型
		/// </summary>
		public void ChangeModel(string p1, string p2, string p3)
		{
			// Order matters. Originals are restored and forgotten before the paths change. The old
			// pose is read before ReleaseModel clears _model. The new model's originals are saved
			// only after it is built.
			RecoverAllBodyMaterial();
			ClearSaveOriginBodyMaterials();
			ClearAssetPath();
			InitAssetPath(p1);
			InitAssetPath(p2);
			InitAssetPath(p3);

			//获取原来的位姿信息
			Vector3 pos = Vector3.zero;
			Quaternion rot = Quaternion.identity;
			if (this._model != null)
			{
				pos = this._model.transform.localPosition;
				rot = this._model.transform.localRotation;
			}

			ReleaseModel();
			CreateModel(pos, rot);
			SaveOriginBodyMaterials();
		}

		public void Metamorphose(string path)
		{
			// One path plus two empty strings gives a count of three, so the three-path
			// CombineMesh branch runs with empty second and third paths.
			ChangeModel(path, string.Empty, string.Empty);
		}


		/// <summary>
		/// 获取模型节点
		/// </summary>
		protected override Transform GetMeshTransform()
		{
			if (_model == null)
			{
				return null;
			}

			// Returns the first direct child whose name contains "render_mesh", not only an exact
			// match.
			int childCount = _model.transform.childCount;
			for (int i = 0; i < childCount; ++i)
			{
				Transform trans = _model.transform.GetChild(i);
				if (trans.name.IndexOf("render_mesh") != -1)
				{
					return trans;
				}
			}

			return null;
		}

		public void SetAutoAddMpState(bool flag)
		{
			_autoAddMp = flag;
		}

		public void SetCurMp(float curMp)
		{
			_curMp = curMp;
			// For example, a current value of 30 with a maximum of 100 sets the percent to 0.3.
			SetMpPercent(_curMp / _maxMp);
		}

		public void SetMaxMp(float maxMp)
		{
			_maxMp = maxMp;
			SetMpPercent(_curMp / _maxMp);
		}

		public void SetMpSpeed(float mpSpeed)
		{
			_mpSpeed = mpSpeed;
		}

		public float GetCurMp()
		{
			return _curMp;
		}

		private void AutoAddSpeed()
		{
			// This uses Time.deltaTime, not the fight clock. For example, current 0.5, max 1,
			// speed 2 and a 0.1 s frame give min(0.7, 1) = 0.7. The min caps any overshoot, so the
			// equality check stops further additions once mana is full.
			if (_autoAddMp && _curMp != _maxMp)
			{
				_curMp = Mathf.Min(_curMp + _mpSpeed * Time.deltaTime, _maxMp);
				SetMpPercent(_curMp / _maxMp);
			}
		}

		protected override void Update()
		{
			base.Update();

			ChackUpdateScale();

			AutoAddSpeed();

			CheckRefindPath(_navMeshAgent);
		}

		/// <summary>
		/// Length and width both return the collider radius.
		/// </summary>
		public override float GetLength()
		{
			return _cc.radius;
		}

		public override float GetWidth()
		{
			return _cc.radius;
		}

		public override float GetHeight()
		{
			return _cc.height;
		}

		public override void SetEnableNavMeshAgent(bool isEnable)
		{
			if (_navMeshAgent.enabled != isEnable)
			{
				_navMeshAgent.enabled = isEnable;
			}
		}

		public void InitNavMeshAgent(int value)
		{
			this._navMeshAgent = base.gameObject.GetComponent<NavMeshAgent>();
			if (this._navMeshAgent == null)
			{
				this._navMeshAgent = base.gameObject.AddComponent<NavMeshAgent>();
			}

			// High acceleration and angular speed make the agent reach speed and turn almost at
			// once, and avoidance is off. The height comes from the collider, so the model must
			// already exist, and the speed is the value buffered by SetSpeed.
			_navMeshAgent.acceleration = 500;
			_navMeshAgent.angularSpeed = 3600;
			_navMeshAgent.enabled = true;
			_navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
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
			if (_navMeshAgent != null)
			{
				speed = _navMeshAgent.speed;
			}
			// The run animation speed is the agent speed divided by 3, clamped to 0.2–5. For
			// example, speed 6 plays at 2, and speed 0.3 plays at 0.2 (clamped up from 0.1).
			return Mathf.Clamp(speed / 3, 0.2f, 5);
		}

		public override void SetSpeed(float speed)
		{
			// Before InitNavMeshAgent, the value is buffered in _speed; after it, the value goes
			// straight to the agent.
			if (_navMeshAgent != null)
			{
				_navMeshAgent.speed = speed;
			}
			else
			{
				_speed = speed;
			}
		}

		public void SetName(string name)
		{
			// If there is no head bar yet, the value is stored in _headBarData instead; SetLevel
			// follows the same rule.
			if (this.headInfoBar != null)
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
			if (this.headInfoBar != null)
			{
				this.headInfoBar.SetLevel(level);
			}
			else
			{
				_headBarData.Level = level;
			}
		}

		/// <summary>
		/// Enables the agent, sets it to stop within range of dest, and starts the run animation.
		/// </summary>
		public override void Goto(Vector3 dest, float range)
		{
			SetEnableNavMeshAgent(true);
			this._navMeshAgent.stoppingDistance = range;
			this._navMeshAgent.SetDestination(dest);
			PlayRunAnimation();
		}

		public override void AddAttachObject(GameObject go)
		{
			this._attachObject = go;
		}

		protected override GameObject GetModel()
		{
			return this._model;
		}

		protected void ReleaseModel()
		{
			//这里一定要置空，一帧中都有可能执行这个方法。、
			RemoveRenderAnimate();

			if (_model != null)
			{
				// Unparenting first takes the model out of the hero's hierarchy before CombineMesh
				// destroys it.
				_model.transform.SetParent(null);
				CombineMesh.Destroy(_model);
				_model = null;
			}
		}

		/// <summary>
		/// Restores body materials and destroys the attached object before the base teardown runs.
		/// </summary>
		public override void Destroy()
		{
			RecoverAllBodyMaterial();
			if (_attachObject != null)
			{
				GameObject.Destroy(_attachObject);
				_attachObject = null;
			}

			base.Destroy();
		}
	}
}
