/*
 * Stretches and rotates a UI graphic into a line from mSrcTran to mDestTran. Awake finds the
 * camera tagged UICamera and the CanvasScaler on main_canvas, then fills a ten-vertex list in
 * Init. Update waits until both transforms and the camera exist. It projects both ends to the
 * screen, divides by the canvas scale, and sets the line's length and z rotation. SetColor marks
 * the vertex list for a rebuild and dirties the graphic.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGeometryGraphic : Graphic
{
    private Camera mUICamera;
    private CanvasScaler mCanvasScaler;
    /// <summary>
    /// Cleared by SetColor, so the next Update rebuilds the vertices with the new color.
    /// </summary>
    private bool mIsInit = false;
    public RectTransform mSrcTran;
    public RectTransform mDestTran;
    private List<UIVertex> mUiVertexs = new List<UIVertex>();

    private void Awake()
    {
        // Needs an object tagged UICamera and one named main_canvas in the scene when Awake runs;
        // otherwise this line throws.
        mUICamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        mCanvasScaler = GameObject.Find("main_canvas").gameObject.GetComponent<CanvasScaler>();
        Init();
    }

    private void Init()
    {
        float w = 0f;
        float h = 1;
        float linew = 0f;
        float lineh = 1;
        mUiVertexs.Clear();
        UIVertex pos1 = UIVertex.simpleVert;
        pos1.position = new Vector3(-0f - w, h, 0);
        pos1.color = color;
        mUiVertexs.Add(pos1);

        UIVertex pos2 = UIVertex.simpleVert;
        pos2.position = new Vector3(1 - w, h, 0);
        pos2.color = color;
        mUiVertexs.Add(pos2);

        UIVertex pos3 = UIVertex.simpleVert;
        pos3.position = new Vector3(1 + w, -h, 0);
        pos3.color = color;
        mUiVertexs.Add(pos3);

        UIVertex pos4 = UIVertex.simpleVert;
        pos4.position = new Vector3(w, -h, 0);
        pos4.color = color;
        mUiVertexs.Add(pos4);



        UIVertex pos5 = UIVertex.simpleVert;
        pos5.position = new Vector3(0.85f - linew, 8f + lineh, 0);
        pos5.color = color;
        mUiVertexs.Add(pos5);

        UIVertex pos6 = UIVertex.simpleVert;
        pos6.position = new Vector3(1f - linew, lineh, 0);
        pos6.color = color;
        mUiVertexs.Add(pos6);

        UIVertex pos7 = UIVertex.simpleVert;
        pos7.position = new Vector3(1f + linew, -lineh, 0);
        pos7.color = color;
        mUiVertexs.Add(pos7);

        UIVertex pos8 = UIVertex.simpleVert;
        pos8.position = new Vector3(0.85f + linew, 8f - lineh, 0);
        pos8.color = color;
        mUiVertexs.Add(pos8);

        UIVertex pos9 = UIVertex.simpleVert;
        pos9.position = new Vector3(0.85f - linew, -8f + lineh, 0);
        pos9.color = color;
        mUiVertexs.Add(pos9);

        UIVertex pos10 = UIVertex.simpleVert;
        pos10.position = new Vector3(0.85f + linew, -8f - lineh, 0);
        mUiVertexs.Add(pos10);

        mIsInit = true;
    }
    void Update()
    {
        if (mDestTran == null || mSrcTran == null)
        {
            return;
        }

        if (mUICamera == null)
        {
            return;
        }

        if (!mIsInit)
        {
            Init();
        }

        //计算适配系数
        float uiWidth = mCanvasScaler.referenceResolution.x;
        float uiHeigth = mCanvasScaler.referenceResolution.y;
        // Blends the width and height ratios linearly by matchWidthOrHeight. With a reference of
        // 1920x1080, a screen of 960x540 and a match of 0.5, adaptScale is 0.5·0.5 + 0.5·0.5 =
        // 0.5, so screen distances are doubled into canvas units.
        float adaptScale = Screen.width / uiWidth * (1 - mCanvasScaler.matchWidthOrHeight) + Screen.height / uiHeigth * mCanvasScaler.matchWidthOrHeight;

        Vector2 dsSrc = RectTransformUtility.WorldToScreenPoint(mUICamera, mDestTran.position);
        Vector2 SrcPos = RectTransformUtility.WorldToScreenPoint(mUICamera, mSrcTran.position);
        Vector2 adaptVec = new Vector2(1 / adaptScale, 1 / adaptScale);
        dsSrc.Scale(adaptVec);
        SrcPos.Scale(adaptVec);
        // The length is measured between the scaled screen points, while the angle below uses the
        // raw world positions.
        float length = Vector3.Distance(dsSrc, SrcPos);
        Vector3 scale = new Vector3(length, 1, 1);
        transform.localScale = scale;

        // Atan2 of the world dy and dx gives degrees counter-clockwise from +x; a destination
        // straight above the source gives 90.
        float d = Mathf.Atan2(mDestTran.position.y - mSrcTran.position.y, mDestTran.position.x - mSrcTran.position.x) * Mathf.Rad2Deg;
        Vector3 _rotation = new Vector3(0, 0, d);
        transform.localEulerAngles = _rotation;

        RectTransform rt = transform as RectTransform;
        // The length is applied both as the localScale x and as the sizeDelta width; the height
        // stays fixed at 20.
        rt.sizeDelta = new Vector2(length, 20);
    }
    /// <summary>
    /// Sets Graphic.color, makes the next Update rebuild the vertex list, and SetAllDirty asks the
    /// canvas to redraw.
    /// </summary>
    public void SetColor(Color c)
    {
        color = c;
        mIsInit = false;
        SetAllDirty();
    }
    public RectTransform SrcTran
    {
        get { return mSrcTran; }
        set { mSrcTran = value; }
    }
    public RectTransform DestTran
    {
        get { return mDestTran; }
        set { mDestTran = value; }
    }
}
