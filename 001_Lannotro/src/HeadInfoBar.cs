using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar over a unit's head: a UI prefab holding the health and mana fills, the name, level and health
/// text, and the node UI effects hang on. Named parts are found anywhere under the bar.
/// </summary>
public class HeadInfoBar : MonoBehaviour
{
    public const string kHpRoot = "ImgC_Blood";
    public const string kMpRoot = "ImgC_Mp";
    public const string kNameText = "TxtC_Name";
    public const string kLevelText = "TxtC_Level";
    public const string kBloodText = "TxtC_BloodText";
    public const string kNegoOrder = "Nego_Order";

    private GameObject _bar;

    public void Init(Transform parent, string path)
    {
        transform.SetParent(parent, false);
        _bar = ioo.resourceManager.SpawnGameObject(path, Vector3.zero, Quaternion.identity);
        _bar.transform.SetParent(transform, false);
        _bar.SetActive(true);
    }

    private T Part<T>(string name) where T : Component
    {
        if (_bar == null)
        {
            return null;
        }
        Transform t = Util.FindRecursivity(_bar.transform, name);
        return t != null ? t.GetComponent<T>() : null;
    }

    private void SetText(string name, string text)
    {
        Text t = Part<Text>(name);
        if (t != null)
        {
            t.text = text ?? string.Empty;
        }
    }

    public void SetName(string name) { SetText(kNameText, name); }
    public void SetLevel(string level) { SetText(kLevelText, level); }
    public void SetBloodText(string text) { SetText(kBloodText, text); }

    public void ShowHeadBar(bool flag)
    {
        if (_bar != null)
        {
            _bar.SetActive(flag);
        }
    }

    public void SetHpPrecent(float percent) { SetHpPrecent(kHpRoot, percent); }

    public void SetHpPrecent(string root, float percent)
    {
        Image fill = Part<Image>(root);
        if (fill != null)
        {
            fill.fillAmount = Mathf.Clamp01(percent);
        }
    }

    public void SetMpPercent(float percent) { SetHpPrecent(kMpRoot, percent); }

    public void SetMpShowState(bool state)
    {
        Image fill = Part<Image>(kMpRoot);
        if (fill != null)
        {
            fill.gameObject.SetActive(state);
        }
    }

    public void ChangeHpSprite(UISpriteState state) { ChangeHpSprite(kHpRoot, state); }

    /// <summary>Picks the colour scheme (sprite state) of the fill under root, through its UISpriteChange.</summary>
    public void ChangeHpSprite(string root, UISpriteState state)
    {
        UISpriteChange change = Part<UISpriteChange>(root);
        if (change != null)
        {
            change.SetSprite(state);
        }
    }

    public Transform GetNego_Order()
    {
        Transform t = _bar != null ? Util.FindRecursivity(_bar.transform, kNegoOrder) : null;
        return t != null ? t : transform;
    }

    /// <summary>Gives the bar back to the pool.</summary>
    public void Destroy()
    {
        if (_bar != null)
        {
            _bar.transform.SetParent(null);
            ioo.resourceManager.DeSpawnGameObject(_bar);
            _bar = null;
        }
    }
}
