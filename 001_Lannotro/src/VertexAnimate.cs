/*
 * At Start, records the object's world position and takes the materials of its
 * SkinnedMeshRenderer, or of its MeshRenderer when there is none, then pushes shader values to
 * them. UpdateMats writes the stored position and offset unchanged and draws time scale, direction
 * and time delay at random, separately for each material. Properties that a material lacks are
 * skipped.
 */
using UnityEngine;

public class VertexAnimate : MonoBehaviour {
    public Vector3 position;
    public Vector3 minDirection = Vector3.zero;
    public Vector3 maxDirection = new Vector3(1,0,0);
    /// <summary>
    /// Only the max values have initializers, so minTimeScale and minTimeDelay start at 0 and the
    /// default ranges are 0 to 1.
    /// </summary>
    public float minTimeScale, maxTimeScale = 1;
    public float minTimeDelay, maxTimeDelay = 1;
    public float offset;
    private Material[] _materials;
     

    // Use this for initialization
    void Start () {
        position = transform.position;
        SkinnedMeshRenderer sMeshRenderer = gameObject.GetComponent<SkinnedMeshRenderer>();
        if (sMeshRenderer != null)
        {
            // Renderer.materials gives this renderer its own material instances, so the values set
            // later do not change shared materials.
            _materials =  sMeshRenderer.materials;
        }
        else
        {
            MeshRenderer meshRender = gameObject.GetComponent<MeshRenderer>();
            if (meshRender != null)
            {
                _materials = meshRender.materials;
            }
        }
        
        
        UpdateMats();
    }

    // Update is called once per frame
    void Update () {
        
    }
    
    private Vector3 GetRandomData(Vector3 min, Vector3 max)
    {
        // Each axis is drawn on its own; for example, the defaults 0 to (1,0,0) give a random x in
        // 0..1 with y and z at 0.
        float targetX = GetRandomData(min.x, max.x);
        float targetY = GetRandomData(min.y, max.y);
        float targetZ = GetRandomData(min.z, max.z);
        return new Vector3(targetX, targetY, targetZ);
    }

    private float GetRandomData(float min, float max)
    {
        return Random.Range(min, max);
    }
    
    /// <summary>
    /// Public, so calling it again redraws the random values and pushes the current position field,
    /// which nothing else refreshes after Start.
    /// </summary>
    public void UpdateMats()
    {
        // Null when Start found neither renderer.
        if (_materials == null)
        {
            Debugger.Log("当前没有material");
            return;
        }
        for (int i = 0; i < _materials.Length; i++)
        {
            Material material = _materials[i];
            if (material.HasProperty("_Position"))
            {
                material.SetVector("_Position", position);
            }
            if (material.HasProperty("_TimeScale"))
            {
                material.SetFloat("_TimeScale", GetRandomData(minTimeScale,maxTimeScale));
            }
            if (material.HasProperty("_Direction"))
            {
                material.SetVector("_Direction", GetRandomData(minDirection,maxDirection));
            }
            if (material.HasProperty("_TimeDelay"))
            {
                material.SetFloat("_TimeDelay", GetRandomData(minTimeDelay,maxTimeDelay));
            }
            if (material.HasProperty("_Offset"))
            {
                material.SetFloat("_Offset", offset);
            }
        }
    }

    void Destroy()
    {
        
    }
}
