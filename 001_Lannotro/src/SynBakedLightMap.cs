/*
 * Walks this GameObject's transform tree and applies a callback to each node. SynBakedData copies
 * each renderer's baked lightmap scale and offset onto its materials that use the named lightmap
 * shader. It also records that value in a static dictionary keyed by object name, and SynUpdate
 * later reapplies the recorded values. ExchangeShader swaps materials between the two assigned
 * shaders in either direction. The dictionary is shared by every instance until ClearContentList
 * empties it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SynBakedLightMap : MonoBehaviour
{
    private const string DefaultShaderName = "Q5/LightMap/Diffuse";
    public Shader _srcShader;
    public Shader _descShader;
    public Texture _lightMap;
    private delegate void TransCallback(Transform tr);
    /// <summary>
    /// Static, so all instances read and write one table; it persists until ClearContentList.
    /// </summary>
    private static Dictionary<string, Vector4> _content = new Dictionary<string, Vector4>();
    /// <summary>
    /// Direction flag read by ChangeShader; ExchangeShader sets it before walking the tree.
    /// </summary>
    private bool _isOne2Two;

    public void SynBakedData()
    {
        SynChildRecursive(gameObject.transform, Syn);
    }

    /// <summary>
    /// Pre-order: the node itself is handled before its children, so the root is included.
    /// </summary>
    private void SynChildRecursive(Transform tr, TransCallback callback)
    {
        callback(tr);
        for (int idx = 0; idx < tr.childCount;idx++)
        {
            Transform childTransform = tr.GetChild(idx);
            SynChildRecursive(childTransform, callback);
        }
    }

    private void Syn(Transform child)
    { 	
        Renderer childRender = child.GetComponent<Renderer>();
        if(childRender)
        {
            Vector4 offestVec4 = GetLightMapOffset(childRender);
            SetLightMapOffset(childRender, offestVec4);
            // Keyed by name only: two objects both named "Rock" share one entry, and the last one
            // visited wins.
            if (_content.ContainsKey(child.name))
            {
                _content[child.name] = offestVec4;
            }
            else
            {
                _content.Add(child.name, offestVec4);    
            }
            
        }
    }

    private void SetLightMapOffset(Renderer renderer, Vector4 vec4)
    {
        // Shared materials are the assets themselves, so renderers sharing a material end with
        // whichever offset was written last.
        Material[] materials = renderer.sharedMaterials;
        foreach (Material material in materials)
        {
            if (material.shader.name.Equals(DefaultShaderName) == true)
            {
                // With no texture assigned, the existing _LightMap is kept and only its scale and
                // offset change.
                if (_lightMap != null)
                {
                    material.SetTexture("_LightMap", _lightMap);
                }
                // Scale comes from xy and offset from zw. For example, (0.5, 0.5, 0.25, 0) gives
                // scale (0.5, 0.5) and offset (0.25, 0).
                material.SetTextureScale("_LightMap", new Vector2(vec4.x, vec4.y));
                material.SetTextureOffset("_LightMap", new Vector2(vec4.z, vec4.w));
                material.SetColor("_Color", Color.white);
            }
        }
    }

    private Vector4 GetLightMapOffset(Renderer renderer)
    {
        return renderer.lightmapScaleOffset;
    }

    public bool ExchangeShader(bool isOne2Two = true)
    {
        // If either shader is missing, it returns false and changes no material.
        if (_srcShader == null || _descShader == null)
        {
            return false;
        }
        _isOne2Two = isOne2Two;
        SynChildRecursive(gameObject.transform, ChangeShader);
        return true;
    }

    private void ChangeShader(Transform child)
    {
        Renderer childRender = child.GetComponent<Renderer>();
        if (childRender)
        {
            Material[] materials = childRender.sharedMaterials;
            foreach (Material material in materials)
            {
                if (_isOne2Two == true)
                {
                    // Shaders are matched by name rather than by reference.
                    if (material.shader.name.Equals(_srcShader.name) == true)
                    {
                        material.shader = _descShader;
                    }
                }
                else if (material.shader.name.Equals(_descShader.name))
                {
                    material.shader = _srcShader;
                }
            }
        }
    }

    public void SynUpdate()
    {
        SynChildRecursive(gameObject.transform, UpdateLightMapOffset);
    }

    private void UpdateLightMapOffset(Transform child)
    {
        Renderer childRender = child.GetComponent<Renderer>();
        if(childRender)
        {
            // Objects without a recorded entry are left unchanged, for example when SynBakedData
            // has not run since the last clear.
            if (_content.ContainsKey(child.name))
            {
                SetLightMapOffset(childRender, _content[child.name]);
            }
        }
    }

    public void ClearContentList()
    {
        _content.Clear();
    }
}
