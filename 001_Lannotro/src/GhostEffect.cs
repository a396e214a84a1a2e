/*
 * Leaves a trail of ghost copies behind an animated model by baking each child SkinnedMeshRenderer
 * into a new mesh and placing it on a copy of _ghostModel at that renderer's position and
 * rotation. Each Update measures time from the last Start or OnEnable and picks a phase: ghosts
 * are created until outOfCreateTime, an end effect is enabled on them once at outOfCreateTime +
 * endCycle, and everything is cleared at effectDestroyTime. The clear sets isFinish, which stops
 * Update until OnEnable resets the timeline. Separately, the direct children of this object are
 * switched off after activeTime.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 残影特效，根据模型skinedMesherenderer生成一系列鬼影
/// </summary>
public class GhostEffect : MonoBehaviour
{
    /// <summary>
    /// 首次残影生成时间
    /// </summary>
    public float firstGhostTime = 10f;

    /// <summary>
    /// 残影距离
    /// </summary>
    public float interval = 0.3f;

    /// <summary>
    /// 残影生命周期
    /// </summary>
    public float lifeCycle = 1;

    /// <summary>
    /// 超出这个时间，切换到鬼影特效表演阶段
    /// </summary>
    public float outOfCreateTime = 5f;

    /// <summary>
    /// 周期，等于ncEffect的lengthOfLoop or animator的周期
    /// </summary>
    public float endCycle = 0;

    public EndAnimationType endEffectType = EndAnimationType.None;

    /// <summary>
    /// 残影特效结束后，过这个时间周期才会删除自己
    /// </summary>
    public float effectDestroyTime = 10f;

    /// <summary>
    /// 过这个时间关闭child物体，设置<=0，一直活着
    /// </summary>
    [Tooltip("less than 0 is not use.")]
    public float activeTime = 10f;

    public enum EndAnimationType
    {
        None,
        NcEffect,
        AnimatorEffect,
        NcEffectAndAnimatorEffect,
    }

    [SerializeField]
    Transform _ghostModel;

    public float delay2RunTime;

    bool isEnded = false;
    private float runningTime;
    private float lastCombinedTime;
    private bool firstGhostCreated = false;
    private bool isFinish = false;
    private bool isActiveChild = false;

    public enum CopyType
    {
        None,
        MainTex,
        Material
    }

    MeshFilter[] meshFilters;
    MeshRenderer[] meshRenderers;

    SkinnedMeshRenderer[] skinedMeshRenderers;

    public CopyType copyMode = CopyType.MainTex;


    /// <summary>
    /// 是否自动删除  参与残影的模型
    /// </summary>
    public bool controlDestroy = true;

    /// <summary>
    /// The skinned renderers are cached once here, so renderers added under this object later are
    /// never baked.
    /// </summary>
    void Start()
    {
        _InitRunTime();
        meshFilters = gameObject.GetComponentsInChildren<MeshFilter>();
        skinedMeshRenderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
    }

    void Update()
    {
        if (isFinish)
            return;

        // Elapsed seconds of the current run, e.g. enabled at Time.time 3 and now 8.5 gives 5.5.
        var runtime = Time.time - runningTime;

        if (_ghostModel == null)
        {
            // Disabling raises OnDisable, which clears any ghosts already made.
            enabled = false;
            return;
        }

        if (runtime >= effectDestroyTime)
        {
            _ClearGhost();
        }
        else
        {
            // isActiveChild records that the switch-off has happened, or is never needed when
            // activeTime <= 0, so it runs once.
            if (!isActiveChild && activeTime > 0f && runtime >= activeTime)
            {
                _ChildrenActive(false);
                isActiveChild = true;
            }


            //残影结束，播放特效
            if (!isEnded && runtime >= (outOfCreateTime + endCycle))
            {
                _PlayEffect();

                isEnded = true;

            }
            else
            {
                // The first ghost ignores interval and delay2RunTime. With the defaults of 10 for
                // both firstGhostTime and effectDestroyTime the clear branch is reached first, so
                // it only appears when firstGhostTime is below both end times.
                if (!firstGhostCreated && runtime >= firstGhostTime)
                {
                    firstGhostCreated = true;
                    CreateGhost();
                }

                if (runtime < delay2RunTime)
                    return;

                // The comparison is strict and checked per frame, so with interval 0.3 a round of
                // ghosts appears on the first frame more than 0.3 s after the previous one, as
                // long as runtime is still within outOfCreateTime.
                if ((Time.time - lastCombinedTime) > interval && runtime <= outOfCreateTime)
                {
                    lastCombinedTime = Time.time;
                    CreateGhost();
                }
            }
        }
    }

    /// <summary>
    /// Only direct children are toggled; this object itself stays active.
    /// </summary>
    void _ChildrenActive(bool isActive)
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            var child = transform.GetChild(i);
            child.gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// Ghosts already destroyed by their lifeCycle timer compare equal to null and are skipped.
    /// </summary>
    void _PlayEffect()
    {
        if (isFinish || endEffectType.Equals(EndAnimationType.None))
            return;

        for (int i = 0; i < _ghosts.Count; i++)
        {
            var ghost = _ghosts[i];
            if (ghost != null)
            {
                switch (endEffectType)
                {
                    case EndAnimationType.NcEffectAndAnimatorEffect:
                        _PlayBehaviourByGameObject<NcCurveAnimation>(ref ghost);
                        _PlayBehaviourByGameObject<Animator>(ref ghost);
                        break;
                    case EndAnimationType.NcEffect:
                        _PlayBehaviourByGameObject<NcCurveAnimation>(ref ghost);
                        break;
                    case EndAnimationType.AnimatorEffect:
                        _PlayBehaviourByGameObject<Animator>(ref ghost);
                        break;
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Enables every T on the ghost and its descendants; the array cast needs T to derive from
    /// Behaviour.
    /// </summary>
    void _PlayBehaviourByGameObject<T>(ref GameObject obj)
    {
        var anims = (object)obj.GetComponentsInChildren<T>() as Behaviour[];
        for (int i = 0; i < anims.Length; i++)
        {
            anims[i].enabled = true;
        }
    }

    /// <summary>
    /// Every created ghost is kept here until _ClearGhost, including ghosts that their timer has
    /// already destroyed.
    /// </summary>
    List<GameObject> _ghosts = new List<GameObject>();

    /// <summary>
    /// Baked meshes and material instances of the ghosts that live until _ClearGhost.
    /// </summary>
    List<Object> _ghostAssets = new List<Object>();

    /// <summary>
    /// Each call makes one ghost per live skinned renderer. If the model copy lacks a MeshFilter or
    /// Renderer, the component disables itself and stops the loop.
    /// </summary>
    void CreateGhost()
    {
        for (int i = 0; skinedMeshRenderers != null && i < skinedMeshRenderers.Length; i++)
        {
            if (skinedMeshRenderers[i] == null)
            {
                Debugger.LogWarning("GhostEffect用到的skinedMeshRenderer被销毁");
                continue;
            }

            Mesh currentMesh = new Mesh() { name = "GhostEffect" };
            Material ghostMaterial = null;
            // BakeMesh takes a snapshot of the current skinned pose into a fresh mesh, so each
            // ghost keeps its own frozen shape.
            skinedMeshRenderers[i].BakeMesh(currentMesh);
            var parGo = Object.Instantiate(_ghostModel);
            var ghost = parGo.gameObject;
            // These flags keep the ghost out of the hierarchy and saved data, and
            // DontUnloadUnusedAsset stops an unused-asset unload from removing it.
            ghost.hideFlags = (HideFlags.DontSaveInEditor | HideFlags.DontSaveInBuild | HideFlags.HideInHierarchy | HideFlags.NotEditable | HideFlags.DontUnloadUnusedAsset);
            MeshFilter meshFilter = ghost.GetComponent<MeshFilter>();
            if (meshFilter == null)
            {
                Debugger.LogWarning("检查放置的预制件资源 MeshFilter");
                enabled = false;
                return;
            }
            meshFilter.mesh = currentMesh;
            switch (copyMode)
            {
                case CopyType.MainTex:
                    var render = ghost.GetComponent<Renderer>();
                    if (render == null)
                    {
                        Debugger.LogWarning("检查放置的预制件资源 Renderer");
                        enabled = false;
                        return;
                    }

                    // Reading material gives this renderer its own instance, so the texture swap
                    // leaves the model's shared material untouched; that instance is destroyed or
                    // kept below.
                    ghostMaterial = render.material;
                    ghostMaterial.mainTexture = skinedMeshRenderers[i].material.mainTexture;
                    break;
                case CopyType.Material:
                    var render2 = ghost.GetComponent<Renderer>();
                    if (render2 == null)
                    {
                        Debugger.LogWarning("检查放置的预制件资源 Renderer");
                        enabled = false;
                        return;
                    }

                    // In this mode ghostMaterial stays null, so no material is scheduled for
                    // destruction or kept for this ghost.
                    render2.material = skinedMeshRenderers[i].material;
                    break;
                default:
                    break;
            }
            ghost.transform.position = skinedMeshRenderers[i].transform.position;
            ghost.transform.rotation = skinedMeshRenderers[i].transform.rotation;
            _ghosts.Add(ghost);

            // When controlDestroy is true, the ghost, its mesh and its material all expire after
            // lifeCycle seconds. Otherwise the mesh and material wait in _ghostAssets until
            // _ClearGhost, where null entries are skipped.
            if (controlDestroy)
            {
                Destroy(ghost, lifeCycle);
                Destroy(currentMesh, lifeCycle);
                if (ghostMaterial != null)
                    Destroy(ghostMaterial, lifeCycle);
            }
            else
            {
                _ghostAssets.Add(currentMesh);
                _ghostAssets.Add(ghostMaterial);
            }
        }
    }

    void _InitRunTime()
    {
        // Children are reactivated only when activeTime > 0, which matches the later switch-off in
        // Update.
        isActiveChild = activeTime <= 0f;
        if (!isActiveChild)
        {
            _ChildrenActive(true);
        }

        // Clearing isFinish lets a re-enabled component replay the whole timeline from zero.
        isFinish = false;
        isEnded = false;
        firstGhostCreated = false;
        runningTime = Time.time;
        lastCombinedTime = Time.time;
    }

    void _ClearGhost()
    {
        // Ghost objects are removed at once, while the meshes and materials are destroyed at the
        // end of the frame. A repeat call from OnDisable and then OnDestroy finds both lists
        // empty.
        foreach (var ghost in _ghosts)
            DestroyImmediate(ghost);
        _ghosts.Clear();
        foreach (var asset in _ghostAssets)
        {
            if (asset != null)
                Destroy(asset);
        }
        _ghostAssets.Clear();
        isFinish = true;
    }

    void OnEnable()
    {
        _InitRunTime();
    }
    void OnDisable()
    {
        _ClearGhost();
    }

    void OnDestroy()
    {
        _ClearGhost();
    }
}
