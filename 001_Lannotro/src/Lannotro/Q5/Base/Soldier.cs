/*
 * Handles a battle soldier's model, materials and movement. CreateModel spawns the model from the
 * path stored by InitAssetPath and keeps its capsule collider, which gives the size queries and
 * the nav agent height; movement goes through a NavMeshAgent set up by InitNavMeshAgent.
 * ChangeModel keeps the old model's local pose across a swap. On death the model is hidden, and
 * once ShowTomb has run, material swaps, restores and reads target the tomb's MeshRenderer instead
 * of the model's SkinnedMeshRenderer. Destroy restores saved materials, then despawns the model
 * and tomb and destroys the attachment.
 */
using System.Collections.Generic;
using UnityEngine;
using Lannotro.Q5.Battle;
using UnityEngine.AI;

namespace Lannotro.Q5.Base
{
    public class Soldier : Character
    {
        /// <summary>
        /// Read by CreateModel, so it must be set before Init runs.
        /// </summary>
        private string _modelPath;
        private GameObject _model;
        private GameObject _attachObject;
        /// <summary>
        /// Holds a speed only until InitNavMeshAgent copies it into the agent.
        /// </summary>
        private float _speed;
        /// <summary>
        /// Null until CreateModel finds it; InitNavMeshAgent reads its height, so that call must
        /// come after Init.
        /// </summary>
        private CapsuleCollider _cc;
        /// <summary>
        /// Set by ShowTomb; while it is non-null, the material methods act on the first
        /// MeshRenderer under this object.
        /// </summary>
        private GameObject _tomb;

        protected NavMeshAgent _navMeshAgent;

        public void InitAssetPath(string path)
        {
            _modelPath = path;
        }

        public override bool IsSoldier()
        {
            return true;
        }

        public override void Init(int id)
        {
            base.Init(id);
            CreateModel(Vector3.zero, Quaternion.identity);
        }

        /// <summary>
        /// With no current model, the new one starts at local zero with identity rotation.
        /// </summary>
        public void ChangeModel(string path)
        {
            InitAssetPath(path);
            Vector3 position = Vector3.zero;
            Quaternion quaternion = Quaternion.identity;
            if (_model != null)
            {
                position = _model.transform.localPosition;
                quaternion = _model.transform.localRotation;
            }           
            
            ReleaseModel();
            
            CreateModel(position, quaternion);
        }
        
        public void Metamorphose(string path)
        {
            ChangeModel(path);
        }

        /// <summary>
        /// Spawns at INIT_POS and INIT_ROT, then parents the model here and overwrites its local
        /// scale, position and rotation, so the pose passed in is the one that sticks.
        /// </summary>
        protected override void CreateModel(Vector3 localPosition, Quaternion localRotation)
        {
            _model = ioo.resourceManager.SpawnGameObject(_modelPath, INIT_POS, INIT_ROT);
            _model.transform.SetParent(transform);
            _model.transform.localScale = Vector3.one;
            _model.transform.localPosition = localPosition;
            _model.transform.localRotation = localRotation;
            _cc = _model.GetComponentInChildren<CapsuleCollider>();
            
            InitGua(_model.transform);
            InitAnimationPlayer();
            base.CreateModel();
        }

        protected override void Update()
        {
            base.Update();
            ChackUpdateScale();
            CheckRefindPath(_navMeshAgent);
        }

        /// <summary>
        /// Puts the single given material on the tomb mesh, with the texture of its current first
        /// material; does nothing when no MeshRenderer exists under this object.
        /// </summary>
        private void ChangeTombMaterialsUserOldMainTextuer(Material mat)
        {
            var meshRenderer = transform.GetComponentInChildren<MeshRenderer>();
            if (meshRenderer == null)
            {
                return;
            }

            var materials = new List<Material>();
            mat.mainTexture = meshRenderer.sharedMaterials[0].mainTexture;
            materials.Add(mat);
            meshRenderer.sharedMaterials = materials.ToArray();
        }

        /// <summary>
        /// Restores any saved materials first, so the texture below is taken from the original
        /// first material rather than from an earlier swap.
        /// </summary>
        public override void ChangeMaterialsUseOldMainTexture(string matPath)
        {
            SaveOriginBodyMaterials();
            RecoverAllBodyMaterial();
            
            var tmpMat = ioo.resourceManager.SpawnRawResources(matPath, typeof(Material)) as Material;
            // Works on a copy, so the loaded material itself is never edited, and the loaded
            // resource is handed back at once.
            var mat = Object.Instantiate(tmpMat) as Material;
            ioo.resourceManager.DespawnRawResources(tmpMat);
            
            if (_tomb != null)
            {
                ChangeTombMaterialsUserOldMainTextuer(mat);
                return;
            }

            // Replaces every slot with the one material, so a mesh with several materials ends up
            // with one.
            var mr = GetModel().GetComponentInChildren<SkinnedMeshRenderer>();
            var materials = new List<Material>();
            mat.mainTexture = mr.sharedMaterials[0].mainTexture;
            materials.Add(mat);
            mr.sharedMaterials = materials.ToArray();
        }

        /// <summary>
        /// Reading .materials gives per-renderer material instances in Unity; the method returns an
        /// empty array when there is neither a tomb nor a model.
        /// </summary>
        public override Material[] GetMaterials()
        {
            var model = GetModel();
            if (_tomb == null && model)
            {
                var smr = model.GetComponentInChildren<SkinnedMeshRenderer>();
                return smr.materials;
            }
            else if(_tomb != null)
            {
                var mr = transform.GetComponentInChildren<MeshRenderer>();
                return mr.materials;
            }
            return new Material[]{};
        }

        /// <summary>
        /// Does nothing until some materials have been saved; otherwise it writes the saved array
        /// back to the renderer chosen by the tomb state.
        /// </summary>
        public override void RecoverAllBodyMaterial()
        {
            if (GetSaveOriginBodyMaterialsCount() == 0)
            {
                return;
            }
            
            var model = GetModel();
            if (_tomb == null && model)
            {
                var smr = model.GetComponentInChildren<SkinnedMeshRenderer>();
                smr.sharedMaterials = GetSaveOriginBodyMaterialsArray();
            }
            else if (_tomb != null)
            {
                var mr = transform.GetComponentInChildren<MeshRenderer>();
                mr.sharedMaterials = GetSaveOriginBodyMaterialsArray();
            }
        }
        
        /// <summary>
        /// Length and width both report the capsule radius, not its diameter.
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

        /// <summary>
        /// Drops any current path before setting the new target. range becomes the stopping
        /// distance, so the soldier halts that far short of dest.
        /// </summary>
        public override void Goto(Vector3 dest,float range)
        {
            SetEnableNavMeshAgent(true);
            _navMeshAgent.ResetPath();
            _navMeshAgent.stoppingDistance = range;            
            _navMeshAgent.SetDestination(dest);
            PlayRunAnimation();
        }

        public override void SetEnableNavMeshAgent(bool isEnable)
        {
            if (_navMeshAgent.enabled != isEnable)
            {
                _navMeshAgent.enabled = isEnable;
            }            
        }

        /// <summary>
        /// Finds or adds the agent and configures it: acceleration 500, a turn rate of 3600 degrees
        /// per second, avoidance off, and an area mask taken from value cast to ObjectLocationType.
        /// </summary>
        public void InitNavMeshAgent(int value)
        {
            _navMeshAgent = gameObject.GetComponent<NavMeshAgent>();
            if (_navMeshAgent == null)
            {
                _navMeshAgent = gameObject.AddComponent<NavMeshAgent>();
            }
            _navMeshAgent.acceleration = 500;
            _navMeshAgent.angularSpeed = 3600.0f;
            _navMeshAgent.enabled = true;
            _navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
            _navMeshAgent.radius = 0.4f;
            _navMeshAgent.height = _cc.height;
            _navMeshAgent.avoidancePriority = 99;
            _navMeshAgent.baseOffset = 0;
            _navMeshAgent.speed = _speed;
            _navMeshAgent.areaMask = BattleUtil.GetAreaMaskByLocationType((ObjectLocationType) value);
            // With automatic traversal off, the agent does not cross off-mesh links on its own.
            _navMeshAgent.autoTraverseOffMeshLink = false;
            _navMeshAgent.autoRepath = true;
        }

        /// <summary>
        /// Plays the run animation at the agent speed divided by 3, clamped to 0.2 to 5. For
        /// example, speed 6 plays at 2x, and with no agent the rate is 1/3.
        /// </summary>
        protected override float GetRunAnimationSpeed()
        {
            float speed = 1f;
            if(_navMeshAgent != null)
            {
                speed = _navMeshAgent.speed;
            }
            return Mathf.Clamp(speed / 3, 0.2f, 5f);
        }
       
        /// <summary>
        /// Before InitNavMeshAgent the value is only stored; after it, the value goes straight to
        /// the agent and _speed is left as it was.
        /// </summary>
        public override void SetSpeed(float speed)
        {
            if (_navMeshAgent != null)
            {
                _navMeshAgent.speed = speed;
            }
            else
            {
                _speed = speed;
            }
        }

        /// <summary>
        /// The model is only deactivated here; ReleaseModel, through Destroy or ChangeModel,
        /// despawns it later.
        /// </summary>
        protected override void OnDead()
        {
            DestroyHpBar();
            DestroyShadow();
            HideModel();
        }

        private void HideModel()
        {
            if(_model != null)
            {
                _model.SetActive(false);
            }
        }

        /// <summary>
        /// Puts the tomb at this object's x and z at height y, parented here, with its world
        /// rotation reset.
        /// </summary>
        public void ShowTomb(float y,string path)
        {
            Vector3 tombPosition = new Vector3(transform.position.x, y, transform.position.z);
            var clone = ioo.resourceManager.SpawnGameObject(path, INIT_POS, INIT_ROT);
            clone.transform.SetParent(transform);

            clone.transform.position = tombPosition;
            clone.transform.rotation = Quaternion.identity;
            _tomb = clone as GameObject;
        }

        /// <summary>
        /// Detaches the model before despawning it, so it no longer sits under this transform.
        /// </summary>
        protected void ReleaseModel()
        {
            RemoveRenderAnimate();
            if (_model != null)
            {
                _model.transform.SetParent(null);
                ioo.resourceManager.DeSpawnGameObject(_model);
                _model = null;
            }
        }

        public override void Destroy()
        {
            // Runs before ReleaseModel, while the model still exists to take the restored
            // materials.
            RecoverAllBodyMaterial();
            ReleaseModel();
            if (_attachObject != null)
            {
                Object.Destroy(_attachObject);
                _attachObject = null;
            }
            if (_tomb)
            {
                _tomb.transform.SetParent(null);
                ioo.resourceManager.DeSpawnGameObject(_tomb);
                _tomb = null;
            }
            
            base.Destroy();
        }

        public override void AddAttachObject(GameObject go)
        {
            _attachObject = go;
        }

        protected override GameObject GetModel()
        {
            return _model;
        }
    }
}
