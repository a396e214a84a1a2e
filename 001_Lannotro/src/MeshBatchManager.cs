/*
 * Merges mesh objects that share one material into a single mesh per material. AddBatch files each
 * object under a MeshBatch keyed by its sharedMaterial's instance ID and attaches a
 * MeshBatchTracker, which hides the object's own renderer. Adds, pauses and removals only mark the
 * material ID dirty. LateUpdate then recombines each dirty batch once. The trackers call back
 * through ioo.batchManager: disabling an object pauses it, enabling resumes it, and destroying it
 * removes it, so its own renderer shows whenever it is out of the merged mesh.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MeshBatchManager : MonoBehaviour
{
    /// <summary>
    /// Created on the first AddBatch. CreateNewBatch parents new batches under it, so AddBatch must
    /// run before any batch exists.
    /// </summary>
    private GameObject batchRoot;
    /// <summary>
    /// One batch per material instance: two distinct Material objects with the same name and
    /// settings still get separate batches.
    /// </summary>
    private Dictionary<int, MeshBatch> batchData = new Dictionary<int, MeshBatch>();
    /// <summary>
    /// A set, so several changes to one material within a frame cause a single rebuild in
    /// LateUpdate.
    /// </summary>
    private HashSet<int> dirty = new HashSet<int>();

    /// <summary>
    /// Added to each batched object. The lifecycle callbacks are ignored until Initialize has run.
    /// </summary>
    private class MeshBatchTracker : MonoBehaviour
    {
        /// <summary>
        /// Set by DelBatchTarget just before the tracker is destroyed, so its OnDisable and
        /// OnDestroy do not call back into the manager.
        /// </summary>
        public bool isDestroy;
        private bool _initialized = false;
        /// <summary>
        /// A paused tracker is skipped by MeshBatch.Batch and shows its own renderer instead.
        /// </summary>
        public bool pause;
        public MeshFilter meshFilter;
        public MeshRenderer meshRenderer;
        public Material material;

        public void OnDisable()
        {
            // AddComponent on an active object runs OnEnable before Initialize. The tracker is not
            // yet in batchTargets then, so a lookup would throw KeyNotFoundException. A tracker that
            // DelBatchTarget destroys is disabled too, and must not pause the object's next tracker.
            if (!_initialized || isDestroy)
            {
                return;
            }

            TrackLog("object disable pause batch {0} {1}", gameObject.name, gameObject.GetInstanceID());
            var batchManager = ioo.batchManager;
            if (batchManager != null)
            {
                ioo.batchManager.PauseBatch(gameObject);
            }
        }

        /// <summary>
        /// Re-enabling the object resumes it, hiding its renderer again and marking its batch for a
        /// rebuild.
        /// </summary>
        public void OnEnable()
        {
            if (!_initialized)
            {
                return;
            }

            TrackLog("object enable continue batch {0} {1}", gameObject.name, gameObject.GetInstanceID());
            ioo.batchManager.ResumeBatch(gameObject);
        }

        /// <summary>
        /// Only a tracker removed with its GameObject reaches DelBatch. One removed by
        /// DelBatchTarget returns early.
        /// </summary>
        public void OnDestroy()
        {
            TrackLog("try destroy {0} {1} {2}", gameObject.name, _initialized, isDestroy);
            if (!_initialized || isDestroy)
            {
                return;
            }

            TrackLog("object destroy destroy batch {0} {1}", gameObject.name, gameObject.GetInstanceID());

            var batchManager = ioo.batchManager;
            if (batchManager != null)
            {
                ioo.batchManager.DelBatch(gameObject);
            }
        }

        /// <summary>
        /// Hidden because the batch's merged mesh now draws this object.
        /// </summary>
        public void Batch()
        {
            meshRenderer.enabled = false;
        }

        public void UnBatch()
        {
            meshRenderer.enabled = true;
        }

        /// <summary>
        /// Must be called right after AddComponent, before the tracker joins a batch.
        /// </summary>
        public void Initialize()
        {
            meshFilter = gameObject.GetComponent<MeshFilter>();
            meshRenderer = gameObject.GetComponent<MeshRenderer>();
            Debug.Assert(meshFilter != null, gameObject.name);
            Debug.Assert(meshRenderer != null, gameObject.name);
            material = meshRenderer.sharedMaterial;
            _initialized = true;
        }
    }

    /// <summary>
    /// Lives on a child of BatchRoot, and its own filter and renderer draw the merged mesh of every
    /// unpaused target.
    /// </summary>
    private class MeshBatch : MonoBehaviour
    {
        /// <summary>
        /// Read from material, so it is valid only after Initialize. CreateNewBatch keys batchData
        /// with it.
        /// </summary>
        public int materialId { get { return material.GetInstanceID(); } }
        public Material material;
        public MeshFilter rootMeshFilter;
        public MeshRenderer rootMeshRenderer;

        [SerializeField]
        public Dictionary<int,MeshBatchTracker> batchTargets
            = new Dictionary<int, MeshBatchTracker>();

        public void Initialize(Material mat)
        {
            material = mat;
            rootMeshFilter = gameObject.AddComponent<MeshFilter>();
            rootMeshFilter.sharedMesh = new Mesh();
            rootMeshFilter.sharedMesh.name = "MeshBatch";
            rootMeshRenderer = gameObject.AddComponent<MeshRenderer>();
            rootMeshRenderer.sharedMaterial = material;
            gameObject.name = string.Format("{0}-{1}", material.GetInstanceID(), material.name);
            TrackLog("new batch material {0} {1}", mat.name, mat.GetInstanceID());
        }

        /// <summary>
        /// go must already be a target of this batch; the lookup throws KeyNotFoundException
        /// otherwise.
        /// </summary>
        public void PauseTarget(GameObject go)
        {
            int key = go.GetInstanceID();
            var tracker = batchTargets[key];
            tracker.pause = true;
            tracker.UnBatch();
            TrackLog("pause batch {0} {1} {2}", material.name, go.name, go.GetInstanceID());
        }

        public void ContinueTarget(GameObject go)
        {
            int key = go.GetInstanceID();
            var tracker = batchTargets[key];
            tracker.pause = false;
            tracker.Batch();
            TrackLog("continue batch {0} {1} {2}", material.name, go.name, go.GetInstanceID());
        }

        /// <summary>
        /// Adding an object twice reuses its tracker instead of attaching a second one.
        /// </summary>
        public void AddBatchTarget(GameObject go)
        {
            int key = go.GetInstanceID();
            MeshBatchTracker meshBatchTracker = null;
            if (batchTargets.ContainsKey(key))
            {
                meshBatchTracker = batchTargets[key];
            }
            else
            {
                meshBatchTracker = go.AddComponent<MeshBatchTracker>();
                meshBatchTracker.Initialize();
                batchTargets.Add(key, meshBatchTracker);
            }
            meshBatchTracker.Batch();
            TrackLog("add batch target {0} {1} {2}", material.name, go.name, go.GetInstanceID());
        }

        /// <summary>
        /// Restores the renderer first, then flags isDestroy before Destroy, so the tracker's
        /// callbacks return early instead of re-entering DelBatch.
        /// </summary>
        public void DelBatchTarget(GameObject go)
        {
            int key = go.GetInstanceID();
            if (!batchTargets.ContainsKey(key))
            {
                return;
            }
            var batchItem = batchTargets[key];
            batchItem.UnBatch();
            batchItem.isDestroy = true;
            UnityEngine.Object.Destroy(batchItem);
            batchTargets.Remove(key);
            TrackLog("del batch target {0} {1} {2}", material.name, go.name, go.GetInstanceID());
        }

        /// <summary>
        /// Shows every target's renderer again and removes its tracker. Used just before the batch
        /// object is destroyed.
        /// </summary>
        public void UnBatch()
        {
            foreach(var target in batchTargets)
            {
                var tracker = target.Value;
                tracker.meshRenderer.enabled = true;
                Destroy(tracker);
            }
        }

        public void Clear()
        {
            UnBatch();
            Destroy(gameObject);
        }

        /// <summary>
        /// Two passes: the first counts unpaused targets to size the array, and the second fills
        /// it. With three targets and one paused, combine has length 2.
        /// </summary>
        public void Batch()
        {
            int batchCount = 0;
            int batchTotalCount = 0;
            foreach (var target in batchTargets)
            {
                var trackers = target.Value;
                if (trackers.pause)
                {
                    continue;
                }
                batchTotalCount++;
            }

            CombineInstance[] combine = new CombineInstance[batchTotalCount];
            foreach (var target in batchTargets)
            {
                var tracker = target.Value;
                if (tracker.pause)
                {
                    continue;
                }
                combine[batchCount].mesh = tracker.meshFilter.sharedMesh;
                // localToWorldMatrix bakes each target's position, rotation and scale into the
                // merged vertices.
                combine[batchCount].transform = tracker.transform.localToWorldMatrix;
                batchCount++;
            }

            rootMeshFilter.mesh.CombineMeshes(combine);
        }

        public bool Empty()
        {
            return batchTargets.Count == 0;
        }

        public void Destroy()
        {
            UnBatch();
            Destroy(gameObject);
        }
    }

    private static void TrackLog(String format, params object[] args)
    {
    }

    /// <summary>
    /// Rebuilds, once a frame, the merged mesh of each batch whose targets changed.
    /// </summary>
    void LateUpdate()
    {
        // A dirty ID may have no batch after ClearAll or DelBatch, so it is checked before
        // rebuilding.
        foreach (var materialId in dirty)
        {
            if (batchData.ContainsKey(materialId))
            {
                batchData[materialId].Batch();
            }
        }
        // Cleared only after the loop, because a HashSet cannot change while it is being
        // enumerated.
        dirty.Clear();
    }

    /// <summary>
    /// Objects lacking a MeshRenderer or MeshFilter are ignored. The layer is assigned only to
    /// objects that were batched.
    /// </summary>
    public void AddBatch(GameObject go,int layer)
    {
        if(batchRoot == null)
        {
            batchRoot = new GameObject("BatchRoot");
            batchRoot.transform.parent = transform;
        }
        var renderer = go.GetComponent<MeshRenderer>();
        var meshFilter = go.GetComponent<MeshFilter>();
        if(renderer == null || meshFilter == null)
        {
            TrackLog("object {0} not mesh not need batch", go.name);
            return;
        }

        // Only the renderer's sharedMaterial chooses the batch.
        var materialId = renderer.sharedMaterial.GetInstanceID();
        MeshBatch batch;
        if (!batchData.ContainsKey(materialId))
        {
            batch = CreateNewBatch(renderer.sharedMaterial);
        }
        else
        {
            batch = batchData[materialId];
        }
        batch.AddBatchTarget(go);
        dirty.Add(materialId);
        go.layer = layer;
    }

    MeshBatch CreateNewBatch(Material material)
    {
        GameObject go = new GameObject();
        go.transform.parent = batchRoot.transform;
        var meshBatch = go.AddComponent<MeshBatch>();
        meshBatch.Initialize(material);
        batchData[meshBatch.materialId] = meshBatch;
        return meshBatch;
    }

    /// <summary>
    /// The batch is found from the renderer's current sharedMaterial. An object whose material has
    /// no batch is left alone.
    /// </summary>
    public void PauseBatch(GameObject go)
    {
        var renderer = go.GetComponent<MeshRenderer>();
        if(renderer == null)
        {
            TrackLog("object {0} not mesh not need pause", go.name);
            return;
        }

        var materialId = renderer.sharedMaterial.GetInstanceID();
        if(!batchData.ContainsKey(materialId))
        {
            return;
        }
        MeshBatch meshBatch = batchData[materialId];
        meshBatch.PauseTarget(go);
        dirty.Add(materialId);
    }

    /// <summary>
    /// Mirrors PauseBatch: the target rejoins the merged mesh at the next LateUpdate.
    /// </summary>
    public void ResumeBatch(GameObject go)
    {
        var renderer = go.GetComponent<MeshRenderer>();
        if (renderer == null)
        {
            TrackLog("object {0} not mesh not need pause", go.name);
            return;
        }
        var materialId = renderer.sharedMaterial.GetInstanceID();
        if (!batchData.ContainsKey(materialId))
        {
            return;
        }
        MeshBatch meshBatch = batchData[materialId];
        meshBatch.ContinueTarget(go);
        dirty.Add(materialId);
    }

    /// <summary>
    /// Each batch restores its targets' renderers and destroys itself. BatchRoot is kept for later
    /// AddBatch calls.
    /// </summary>
    public void ClearAll()
    {
        foreach(var target in batchData)
        {
            var batch = target.Value;
            batch.Clear();
        }
        batchData.Clear();
        dirty.Clear();
    }

    /// <summary>
    /// A batch whose last target goes is destroyed and its ID dropped from dirty. Any other removal
    /// schedules a rebuild. For example, with two targets the first removal marks the batch dirty
    /// and the second destroys it.
    /// </summary>
    public void DelBatch(GameObject go)
    {
        var renderer = go.GetComponent<MeshRenderer>();
        if(renderer == null)
        {
            TrackLog("object {0} not mesh not need pause", go.name);
            return;
        }
        var materialId = renderer.sharedMaterial.GetInstanceID();
        if(!batchData.ContainsKey(materialId))
        {
            return;
        }
        MeshBatch batch = batchData[materialId];

        batch.DelBatchTarget(go);
        if (batch.Empty())
        {
            TrackLog("batch contains empty {0} {1} {2}", batch.material.name, go.name, go.GetInstanceID());
            batch.Destroy();
            batchData.Remove(materialId);
            dirty.Remove(materialId);
        }
        else
        {
            dirty.Add(materialId);
        }
    }
}
