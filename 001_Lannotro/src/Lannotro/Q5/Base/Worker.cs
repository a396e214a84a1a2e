/*
 * A worker character built from a pooled model, whose path must be set before Init. Init spawns
 * the model under this object and builds its animation player. It also sets up a NavMeshAgent that
 * stays disabled until Goto or SetEnableNavMeshAgent turns it on. Goto sends the agent to a
 * destination and plays the run animation, whose speed follows the agent's speed. Destroy returns
 * the model to the resource manager and destroys any attached object before the base cleanup.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace Lannotro.Q5.Base
{
	public class Worker : Character
	{
		private GameObject _model;

		private GameObject _attachObject;

		private string _modelPath;

		protected NavMeshAgent _navMeshAgent;

		public void InitAssetPath(string path)
		{
			this._modelPath = path;
		}

		public override void Init(int id)
		{
			base.Init(id);
			this._model = ioo.resourceManager.SpawnGameObject(this._modelPath, ObjectBase.INIT_POS, ObjectBase.INIT_ROT);
			this._model.transform.SetParent(base.transform);
			this._model.transform.localPosition = Vector3.zero;
			this._model.transform.localRotation = Quaternion.identity;
			this._animationPlayer = base.CreateAnimationPlayer(this._model);
			this._animationPlayer.Init();
			this.InitNavMeshAgent();
		}

		public override Material[] GetMaterials()
		{
			// The model must contain a SkinnedMeshRenderer; the first one found under it supplies
			// the materials.
			SkinnedMeshRenderer skinnedMeshRenderer = this.GetModel().GetComponentInChildren<SkinnedMeshRenderer>();
			return skinnedMeshRenderer.materials;
		}

		public override void AddAttachObject(GameObject go)
		{
			this._attachObject = go;
		}

		protected override float GetRunAnimationSpeed()
		{
			float num = 1f;
			if (this._navMeshAgent != null)
			{
				num = this._navMeshAgent.speed;
			}
			// Agent speed divided by 3, kept within 0.2 to 5. Speed 3 plays at 1, speed 0.3 gives
			// 0.1 and is raised to 0.2, and with no agent the default 1 gives about 0.33.
			return Mathf.Clamp(num / 3f, 0.2f, 5f);
		}

		protected void InitNavMeshAgent()
		{
			this._navMeshAgent = base.gameObject.GetComponent<NavMeshAgent>();
			if (this._navMeshAgent == null)
			{
				this._navMeshAgent = base.gameObject.AddComponent<NavMeshAgent>();
			}
			// Very high acceleration and a turn rate of 3600 degrees per second make starts and
			// turns almost instant. Avoidance is off, and priority 99 is the least important in
			// Unity's 0 to 99 range.
			this._navMeshAgent.acceleration = 500f;
			this._navMeshAgent.angularSpeed = 3600f;
			// Left disabled so the agent does nothing until movement is requested.
			this._navMeshAgent.enabled = false;
			this._navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
			this._navMeshAgent.radius = 0.4f;
			this._navMeshAgent.avoidancePriority = 99;
			this._navMeshAgent.height = 2f;
			this._navMeshAgent.baseOffset = 0f;
		}

	    public override void Goto(Vector3 dest, float range)
	    {
			// The agent is switched on first, as a disabled one is never on the mesh. Off the
			// navigation mesh nothing more is done, so no run animation plays either.
			this._navMeshAgent.enabled = true;
	        if (!this._navMeshAgent.isOnNavMesh)
	        {
	            return;
	        }
			// The agent stops once it is within range of dest rather than exactly on it.
			this._navMeshAgent.stoppingDistance = range;
			this._navMeshAgent.SetDestination(dest);
			base.PlayRunAnimation();
		}

		/// <summary>
		/// Turns the whole object, not just the model.
		/// </summary>
		public override void Rotateto(Quaternion rot)
		{
			base.transform.rotation = rot;
		}

		public override void SetEnableNavMeshAgent(bool isEnable)
		{
			// Assigns only when the state actually changes.
			if (this._navMeshAgent.enabled != isEnable)
			{
				_navMeshAgent.enabled = isEnable;
			}
		}

		public override void Destroy()
		{
			if (this._model != null)
			{
				// Detached before despawning, so it no longer hangs under this object.
				this._model.transform.SetParent(null);
				ioo.resourceManager.DeSpawnGameObject(this._model);
				this._model = null;
			}
			if (this._attachObject != null)
			{
				UnityEngine.Object.Destroy(this._attachObject);
				this._attachObject = null;
			}
			base.Destroy();
		}
	}
}
