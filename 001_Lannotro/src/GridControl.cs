/*
 * Hides the contents of grid cells that scroll out of the parent ScrollRect's view, and shows them
 * again when they return, calling an optional handler for each cell that is visible. Start caches
 * the viewport corners in world space, the cell size and the scroll direction, then re-checks the
 * children on every scroll change. The cells stay active so that the GridLayoutGroup keeps their
 * slots; only their own children are toggled.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class GridControl : MonoBehaviour
{
    public enum ArrangeType
    {
        Horizontal,
        Vertical,
    }

    /// <summary>
    /// 每一个Cell更新时触发
    /// </summary>
    Util.VoidDelegateXArgs OnCellUpdateHandler;
    /// <summary>
    /// Replaces any earlier handler, which is called with the cell's 1-based sibling index and its
    /// GameObject.
    /// </summary>
    public void SetCellUpdateHandler(Util.VoidDelegateXArgs action)
    {
        OnCellUpdateHandler = action;
    }

    int ConstraintCount;
    float cell_x = 100;
    float cell_y = 100;
    private RectTransform mRTrans;
    private ScrollRect mScroll;
    private GridLayoutGroup gridLayout;
    ArrangeType arrangeType = ArrangeType.Vertical;
    /// <summary>
    /// Holds the viewport corners in the order top-left, top-right, bottom-left, bottom-right, in
    /// world space once InitValue has run.
    /// </summary>
    Vector3[] conners = new Vector3[4];
    bool mHorizontal = false;
    Vector2 startPos;

    void Start()
    {
        InitValue();
        ResetChildActive();
    }

    void InitValue()
    {
        if (ConstraintCount <= 0)
        {
            ConstraintCount = 1;
        }
        mScroll = transform.parent.GetComponent<ScrollRect>();
        // Each scroll movement re-runs the visibility pass, so the check follows the content as it
        // moves.
        mScroll.onValueChanged.AddListener(
            (Vector2 a) =>
            {
                ResetChildActive();
            }
        );
        mRTrans = transform.GetComponent<RectTransform>();

        gridLayout = transform.GetComponent<GridLayoutGroup>();

        cell_x = gridLayout.cellSize.x;
        cell_y = gridLayout.cellSize.y;
        mHorizontal = mScroll.horizontal;

        // The corners are built around the parent's local origin from its rect size, then moved
        // into world space so they stay fixed while this content moves; z is left at 0.
        Vector2 size = transform.parent.GetComponent<RectTransform>().rect.size;
        conners[0] = new Vector3(-size.x / 2f, +size.y / 2f, 0f);
        conners[1] = new Vector3(+size.x / 2f, +size.y / 2f, 0f);
        conners[2] = new Vector3(-size.x / 2f, -size.y / 2f, 0f);
        conners[3] = new Vector3(+size.x / 2f, -size.y / 2f, 0f);

        for (int i = 0; i < conners.Length; i++)
        {
            Vector3 pos = transform.parent.TransformPoint(conners[i]);
            conners[i].x = pos.x;
            conners[i].y = pos.y;
        }

        startPos = transform.localPosition;
    }

    void ResetChildActive()
    {
        if (transform == null)
        {
            return;
        }
        int count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform t = transform.GetChild(i);
            // A cell that is already inactive is skipped here and never re-shown.
            if (t != null && t.gameObject.activeSelf)
            {
                bool active = CheckVisibleByPos(t.localPosition);
                SetChildActive(active, t);
                if (active && OnCellUpdateHandler != null)
                {
                    OnCellUpdateHandler(i + 1, t.gameObject);
                }
            }
        }
    }

    public void ResetPosition()
    {
        transform.localPosition = startPos;
    }

    /// <summary>
    /// Moves the fixed world corners into this transform's current local space, then tests only the
    /// scroll axis, allowing one cell of margin on each side with exclusive bounds. For example, in
    /// vertical mode with local corner y at 200 and -200 and cell_y of 100, a cell at y 250 is
    /// visible but one at 300 is not.
    /// </summary>
    bool CheckVisibleByPos(Vector3 pos)
    {
        Vector3[] _conners = new Vector3[4];

        for (int i = 0; i < _conners.Length; i++)
        {
            _conners[i] = transform.InverseTransformPoint(this.conners[i]);
        }

        if (mHorizontal)
        {
            float minX = _conners[0].x - cell_x;
            float maxX = _conners[3].x + cell_x;

            return pos.x > minX && pos.x < maxX;
        }
        else
        {
            float minY = _conners[3].y - cell_y;
            float maxY = _conners[0].y + cell_y;

            return pos.y > minY && pos.y < maxY;
        }
    }

    /// <summary>
    /// A null cell is ignored, and a cell with no children is left unchanged.
    /// </summary>
    void SetChildActive(bool state, Transform trans)
    {
        if (trans == null)
        {
            return;
        }
        int count = trans.childCount;
        for (int i = 0; i < count; i++)
        {
            if (trans.GetChild(i) != null)
                trans.GetChild(i).gameObject.SetActive(state);
        }
    }
}
