/*
 * Declares two serialized flags, scale, speed and private mesh and vertex-array fields on an
 * object with a required MeshFilter.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]

public class WaterVertEffect : MonoBehaviour
{
    [SerializeField]
    private bool _useOriginal;

    [SerializeField]
    private bool _updateMeshCollider;

    [SerializeField]
    private float scale = 1f;

    [SerializeField]
    private float speed = 1f;

    private Mesh _mesh;

    private Vector3[] _orgVertices;

    private Vector3[] _vertices;

    private Vector3 _value = Vector3.one;
}
