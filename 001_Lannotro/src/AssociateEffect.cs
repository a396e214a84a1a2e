/*
 * At Awake, clones each non-null entry of effectObjects once and attaches the copy as a child at
 * local origin with no rotation, so it follows this object; null entries are skipped.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关联的粒子特效和普通动画等
/// </summary>
public class AssociateEffect : MonoBehaviour
{
    public List<GameObject> effectObjects=new List<GameObject>();

    void Awake()
    {
        for (int i = 0; i < effectObjects.Count; i++)
        {
            if (effectObjects[i] != null)
            {
                var go=CloneEffect(effectObjects[i]);
                go.transform.SetParent(transform, false);
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;
            }
        }
    }

    GameObject CloneEffect(GameObject go)
    {
        return Instantiate(go);
    }
}
