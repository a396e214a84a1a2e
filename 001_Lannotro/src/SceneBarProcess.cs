/*
 * Bar-style loading view. Awake finds its bar, ratio text, tips, background and guide root under
 * Nego_Bars and sorts its canvas above the parent's canvases. The setup methods then load the
 * background sprite, an effect and a localized guide prefab, and SetProcessBar updates the fill
 * and the percent text. Begin also asks Lua to refresh the tips.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using I18nTool = I18n.I18nTool;

public class SceneBarProcess : LoadProcessBase
{
    float _lastShowTipsTime = 0.0f;

    Transform _nego_Bars;
    Image _processBar;
    Text _tipsText;
    Text _processText;
    Image _imgBg;

    Transform spineRoot;
    GameObject _topDialogCanvas;
    Transform GuideRoot;

    void Awake()
    {
        _nego_Bars = transform.Find("Nego_Bars");
        _nego_Bars.gameObject.SetActive(true);

        _processText = _nego_Bars.Find("Nego_TipsRatio/TxtC_Ratio").GetComponent<Text>();
        _processBar = _nego_Bars.Find("ProgC_Loading").GetComponent<Image>();
        _processBar.fillAmount = 0.0f;
        _tipsText = _nego_Bars.Find("Nego_TipsRatio/TxtC_Tips").GetComponent<Text>();
        _imgBg = _nego_Bars.Find("ImgC_Bg").GetComponent<Image>();
        GuideRoot = _nego_Bars.Find("Nego_CelLoadingGuide");
        spineRoot = _nego_Bars;

        Canvas thisCv = transform.GetComponent<Canvas>();
        thisCv.pixelPerfect = true;
        thisCv.overrideSorting = true;

        // 让loading层级比弹窗高
        _topDialogCanvas = transform.parent ? transform.parent.gameObject : null;
        // With no parent, the sorting order stays as the prefab sets it.
        if (_topDialogCanvas)
        {
            Canvas[] topCanvas = _topDialogCanvas.GetComponentsInChildren<Canvas>(true);
            int baseOrder = _topDialogCanvas.GetComponent<Canvas>().sortingOrder;
            // The count includes inactive canvases and this one; with a parent order of 10 and 4
            // canvases, the view gets 15.
            thisCv.sortingOrder = baseOrder + topCanvas.Length + 1;
        }

        gameObject.GetComponent<Canvas>().enabled = true;
        SetProcessBar(0.0f);
    }

    public void ShowEffect(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return;
        }

        var go = ioo.resourceManager.SpawnGameObject(path);
        go.transform.SetParent(spineRoot);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;

        if (!_topDialogCanvas)
        {
            return;
        }

        Renderer[] renderers = go.GetComponentsInChildren<Renderer>();

        Canvas[] topCanvas = _topDialogCanvas.GetComponentsInChildren<Canvas>(true);
        int baseOrder = _topDialogCanvas.GetComponent<Canvas>().sortingOrder;
        int localOrder = 1;
        foreach (Renderer render in renderers) 
        {
            // localOrder is pre-incremented from 1, so renderers start one above the view's
            // canvas: with the numbers above they get 16, 17 and so on.
            render.sortingOrder = baseOrder + topCanvas.Length + ++localOrder;
        }
    }

    void Update()
    {
    }

    public void SetBackGround(string texturePath)
    {
        Sprite sprite = ioo.resourceManager.SpawnRawResources(texturePath, typeof(Sprite)) as Sprite;
        _imgBg.sprite = sprite;
    }

    public void SetGuideBackGround(string guidePrefabsPath)
    {
        GameObject go = ioo.resourceManager.SpawnGameObject(guidePrefabsPath);
        if((GuideRoot != null) && (go !=null))
        {
            go.transform.SetParent(GuideRoot);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            Text[] uiTexts = go.GetComponentsInChildren<Text>(true);//包括关闭的
            foreach (Text uiText in uiTexts)
            {
                // Each text's current content, inactive texts included, is used as the key for its
                // translation.
                uiText.text = I18nTool.TEXT(uiText.text);
            }
        }
    }

    public override void SetProcessBar(float fillAmount)
    {
        fillAmount = Mathf.Clamp01(fillAmount);
        _processBar.fillAmount = fillAmount;
        // The fill is clamped to 0..1 and shown as a whole percent; 0.254 gives "25%".
        _processText.text = string.Format("{0:0}%", fillAmount * 100.0f);
    }

    public void UpdateTips()
    {
        ioo.gameManager.CallLuaMethod("UpdateLoadingText");
    }

    public void SetTips(string str)
    {
        _tipsText.text = str;
    }

    public void PlayLoadAnim(string path)
    {
        if (string.IsNullOrEmpty(path))
            return;
        var go = ioo.resourceManager.SpawnGameObject(path);
        // The prefab's spawned world position is reused as its local position under the spine
        // root.
        var pos = go.transform.position;
        go.transform.SetParent(spineRoot);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = pos;
    }

    public override void Begin(Action AnimEndCb)
    {
        base.Begin(AnimEndCb);
        UpdateTips();
    }

    void Destroy()
    {
        _processBar = null;
        _processText = null;
        _imgBg = null;
    }
}
