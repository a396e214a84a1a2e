using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds one character model out of up to three part models (body parts sharing one skeleton): the
/// first part is the base, and a new child "render_mesh" draws the parts' meshes as one skinned mesh, one
/// sub-mesh and one material per part. The part renderers are hidden, the other part models go back to
/// the pool.
/// </summary>
public static class CombineMesh
{
    public const string kRenderMeshName = "render_mesh";

    public static GameObject Create(string p1, string p2, string p3, Vector3 pos, Quaternion rot)
    {
        GameObject model = ioo.resourceManager.SpawnGameObject(p1, pos, rot);
        List<CombineInstance> combine = new List<CombineInstance>();
        List<Material> materials = new List<Material>();
        Matrix4x4 toModel = model.transform.worldToLocalMatrix;
        Transform[] bones = new Transform[0];
        foreach (string path in new string[] { p1, p2, p3 })
        {
            if (string.IsNullOrEmpty(path))
            {
                continue;
            }
            GameObject part = path == p1 && combine.Count == 0 ? model : ioo.resourceManager.SpawnGameObject(path, pos, rot);
            SkinnedMeshRenderer smr = part.GetComponentInChildren<SkinnedMeshRenderer>();
            if (smr != null)
            {
                CombineInstance ci = new CombineInstance();
                ci.mesh = smr.sharedMesh != null ? smr.sharedMesh : new Mesh();
                ci.transform = toModel * smr.transform.localToWorldMatrix;
                combine.Add(ci);
                materials.Add(smr.sharedMaterial);
                if (part == model)
                {
                    bones = smr.bones;
                    smr.enabled = false;
                }
            }
            if (part != model)
            {
                ioo.resourceManager.DeSpawnGameObject(part);
            }
        }

        GameObject render = new GameObject(kRenderMeshName);
        render.transform.SetParent(model.transform, false);
        SkinnedMeshRenderer combined = render.AddComponent<SkinnedMeshRenderer>();
        Mesh mesh = new Mesh();
        mesh.name = kRenderMeshName;
        mesh.CombineMeshes(combine.ToArray(), false);
        combined.sharedMesh = mesh;
        combined.bones = bones;
        combined.sharedMaterials = materials.ToArray();
        return model;
    }

    /// <summary>
    /// Takes the combined mesh off the model and gives the model back to the pool with its own renderer.
    /// A model that was never combined just goes back to the pool.
    /// </summary>
    public static void Destroy(GameObject model)
    {
        Transform render = model.transform.Find(kRenderMeshName);
        if (render != null)
        {
            render.SetParent(null);
            Object.Destroy(render.gameObject);
            foreach (SkinnedMeshRenderer smr in model.GetComponentsInChildren<SkinnedMeshRenderer>(true))
            {
                smr.enabled = true;
            }
        }
        ioo.resourceManager.DeSpawnGameObject(model);
    }

    private static SkinnedMeshRenderer GetRender(GameObject model)
    {
        Transform render = model.transform.Find(kRenderMeshName);
        return render != null ? render.GetComponent<SkinnedMeshRenderer>() : null;
    }

    /// <summary>The material of part index; null when the model has no such part.</summary>
    public static Material GetBodyMaterial(GameObject model, int index)
    {
        SkinnedMeshRenderer render = GetRender(model);
        if (render == null)
        {
            return null;
        }
        Material[] materials = render.sharedMaterials;
        return index < materials.Length ? materials[index] : null;
    }

    /// <summary>Gives part index the material and returns the one it had.</summary>
    public static Material ChangeIndexMaterial(GameObject model, int index, Material mat)
    {
        SkinnedMeshRenderer render = GetRender(model);
        if (render == null)
        {
            return null;
        }
        Material[] materials = render.sharedMaterials;
        if (index >= materials.Length)
        {
            return null;
        }
        Material old = materials[index];
        materials[index] = mat;
        render.sharedMaterials = materials;
        return old;
    }

    public static Material ChangeIndexMaterial(GameObject model, int index, string matPath)
    {
        Material mat = ioo.resourceManager.SpawnRawResources(matPath, typeof(Material)) as Material;
        return ChangeIndexMaterial(model, index, mat);
    }

    /// <summary>Turns on the outline of every part's material.</summary>
    public static void ChangeCombineMeshMaterialProperty(GameObject model)
    {
        SkinnedMeshRenderer render = GetRender(model);
        if (render == null)
        {
            return;
        }
        foreach (Material mat in render.materials)
        {
            mat.SetFloat("_Outline", 1f);
        }
    }
}
