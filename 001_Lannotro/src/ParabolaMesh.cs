/*
 * Builds a line-topology wireframe of a thin box swept along a parabolic arc on local Z, running
 * from 0 to Length and peaking at Height halfway along. LateUpdate reallocates the buffers and
 * index list only when PolygonNum changes. It recomputes vertices only when Width, Height,
 * Thickness or Length differ from the values used last time. Setting targetPosition turns the
 * object toward the target and sets Length to its distance, which triggers the next rebuild. Start
 * must run before LateUpdate, since it creates the Mesh that the other methods write to.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof (MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
public class ParabolaMesh : MonoBehaviour {
	private Mesh mesh;
	private float _last_width;
	private float _last_height;
	private float _last_thickness;
	private float _last_length;
	private Vector3[] vertices;
	private int[] indices;
	private Vector2[] uvs;

    [Range(4f,1000f)]
    public int PolygonNum = 30;
	[Range(0.1f,100f)]
	public float Width = 1f;
	[Range(0f,100f)]
	public float Height = 1f;
	[Range(0f,10f)]
	public float Thickness = 1f;
    /// <summary>
    /// -1 never matches a PolygonNum in range, so the first LateUpdate always allocates.
    /// </summary>
    private int _last_PolygonNum = -1;
    private Vector3 _target_position = Vector3.zero;

    public float Length { get; set; }

	// Use this for initialization
	void Start () {
		MeshFilter meshFilter = this.gameObject.GetComponent<MeshFilter> ();
		mesh = meshFilter.mesh = new Mesh ();
        mesh.name = "ParabolaMesh";
		// Marks the mesh as one whose data is rewritten often.
		mesh.MarkDynamic ();
	}
	
	// Update is called once per frame
	void LateUpdate () {
        bool mark = false;
        if (_last_PolygonNum != PolygonNum) {
            AllocMesh ();
			mark = true;
			_last_PolygonNum = PolygonNum;
		}
        mark = mark || Width != _last_width || Height != _last_height || Thickness != _last_thickness || Length != _last_length;
        if (mark) {
			CalcMesh ();
			_last_width = Width;
			_last_height = Height;
			_last_thickness = Thickness;
            _last_length = Length;
		}
	}

    private void AllocMesh () {
		// Each of the PolygonNum + 1 rings holds five vertices: four cross-section corners plus a
		// fifth at the first corner's position.
		vertices = new Vector3 [(PolygonNum + 1) * 5];
		uvs = new Vector2 [(PolygonNum + 1) * 5];
		// Lines topology reads indices in pairs: 4 draw two edges of the first ring, 16 per
		// segment join neighbouring rings, and 4 draw two edges of the last ring; for example,
		// PolygonNum 30 gives 488.
		indices = new int [PolygonNum * 16 + 8];
		int vertexCount = PolygonNum * 5;
		int i = 0;
		int j = 0;
		indices [j++] = i;
		indices [j++] = i + 1;
		indices [j++] = i + 2;
		indices [j++] = i + 3;
		for (; i < vertexCount; i += 5) {
			// Each pair links a corner of one ring to the same corner of the next ring, five
			// vertices on, so the lines run along the length; corners 1 to 3 are each listed
			// twice.
			indices [j++] = i;
			indices [j++] = i + 5;
			indices [j++] = i + 6;
			indices [j++] = i + 1;
			indices [j++] = i + 1;
			indices [j++] = i + 6;
			indices [j++] = i + 7;
			indices [j++] = i + 2;
			indices [j++] = i + 2;
			indices [j++] = i + 7;
			indices [j++] = i + 8;
			indices [j++] = i + 3;
			indices [j++] = i + 3;
			indices [j++] = i + 8;
			indices [j++] = i + 9;
			indices [j++] = i + 4;
		}
		// Here i equals PolygonNum * 5, the first vertex of the last ring, so these pairs draw
		// that ring's edges 3-2 and 1-0.
		indices [j++] = i + 3;
		indices [j++] = i + 2;
		indices [j++] = i + 1;
		indices [j++] = i;
		this.mesh.SetIndices (null, MeshTopology.Lines, 0, false);
	}

    private void CalcMesh() {
        float halfWidth = this.Width * 0.5f;
        int step = PolygonNum + 1;
        float uv_step = 1f / PolygonNum;
        float uv_t = 0;
        float gap = 0;
        float halfThick = Thickness * 0.5f;
        // Seeds the previous sample so that the first ring's slope also comes from a two-step
        // difference.
        float height_pre = -(uv_step * uv_step * 4) - 4 * uv_step * this.Height;
        float height_n = 0;
		float height = 0;
        for (int i = 0; i < step; i++) {
			height_n = height;
			gap = uv_t + uv_step;
			// Evaluates the parabola (4x - 4x²)·Height, which is 0 at x = 0 and 1 and equals
			// Height at 0.5, one step ahead; height_n keeps the value at uv_t.
			height = ((float)-( gap * gap * 4)+ 4 * gap)* this.Height;
			// The slope uses samples one step behind and one step ahead, spanning 2·uv_step·Length
			// along Z; crossing it with X gives the direction across the curve used to offset top
			// and bottom by half the thickness.
			Vector3 normal = new Vector3(0, height - height_pre, 2 * uv_step * Length). normalized;
			Vector3 forward=Vector3.Cross(normal, Vector3.right);
			Vector3 offsetTop = halfThick*forward;
			Vector3 offsetBottom = -halfThick*forward;

			int offset = i * 5;
			// X spans ±Width/2, so Width 1 puts corners at ±0.5, while Z = Length·uv_t runs from 0
			// to Length.
			vertices[offset].Set(-halfWidth, height_n + offsetTop.y, Length* uv_t + offsetTop.z);
			vertices[offset+1].Set(halfWidth, height_n + offsetTop.y, Length* uv_t + offsetTop.z);
			vertices[offset+2].Set(halfWidth, height_n + offsetBottom.y, Length* uv_t + offsetBottom.z);
			vertices[offset+3].Set(-halfWidth, height_n + offsetBottom.y, Length* uv_t + offsetBottom.z);
			vertices [offset+4].Set (-halfWidth, height_n + offsetTop.y, Length * uv_t + offsetTop.z);
            // U goes from 0 to 1 along the arc, and V steps 1, 0.75, 0.5, 0.25, 0 around the ring.
            uvs[offset].Set(uv_t, 1);
			uvs[offset+1].Set(uv_t, 0.75f);
			uvs[offset+2].Set(uv_t, 0.5f);
			uvs[offset+3].Set(uv_t, 0.25f);
			uvs [offset+4].Set (uv_t, 0);
			height_pre = height_n;

            uv_t += uv_step;
		}
        this.mesh.vertices = vertices;
        this.mesh.uv = uvs;
        this.mesh.SetIndices (indices, MeshTopology.Lines, 0, false);
        this.mesh.RecalculateBounds ();
    }

    private void SetTarget(Vector3 target) {
        Vector3 fw = target - this.transform.position;
        Length = fw.magnitude;
        // The target must differ from the object's position, since fw is divided by its own
        // length.
        this.transform.forward = fw / Length;
    }

    public Vector3 targetPosition {
        get
        {
            return this._target_position;
        }
        set
        {
            // Changes Length through SetTarget, so the next LateUpdate sees a new length and
            // rebuilds.
            SetTarget(value);
            this._target_position = value;
        }
    }
}
