/*
 * Shows a progress bar and the whole seconds left over a target, using a pooled prefab placed on a
 * UI canvas. UIFollowTarget keeps the bar over the target through the two cameras. Init must run
 * before Show or SetWorkTime. OnDestroy hands the bar back to the resource manager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The work progress bar over a building (building, upgrading): a bar and the seconds left, shown on the
/// UI canvas over the building's model.
/// </summary>
public class HeadProcBar : MonoBehaviour
{
    private const string kPath = "Assets/UI/blood/prefab/ProgBarAndText.prefab";

    private GameObject _bar;

    public void Init(Transform canvas, Transform target, Camera uiCamera, Camera gameCamera)
    {
        if (_bar == null)
        {
            // The bar is spawned only once; calling Init again re-parents and retargets the same
            // bar.
            _bar = ioo.resourceManager.SpawnGameObject(kPath, Vector3.zero, Quaternion.identity);
        }
        _bar.transform.SetParent(canvas, false);
        UIFollowTarget follow = _bar.GetComponent<UIFollowTarget>();
        if (follow == null)
        {
            follow = _bar.AddComponent<UIFollowTarget>();
        }
        follow.targetTran = target;
        follow.uiCamera = uiCamera;
        follow.gameCamera = gameCamera;
        follow.dist = 30;
        // The bar stays hidden until Show(true).
        _bar.SetActive(false);
    }

    public void Show(bool flag)
    {
        if (_bar != null)
        {
            _bar.SetActive(flag);
        }
    }

    /// <summary>curTime of totalTime seconds of work are done.</summary>
    public void SetWorkTime(float curTime, float totalTime)
    {
        Transform bar = _bar.transform.Find("ProgBar");
        if (bar != null && bar.GetComponent<Image>() != null)
        {
            // For example, curTime 3 of totalTime 10 fills 0.3. A zero or negative total shows a
            // full bar.
            bar.GetComponent<Image>().fillAmount = totalTime > 0f ? Mathf.Clamp01(curTime / totalTime) : 1f;
        }
        Transform time = _bar.transform.Find("ProgTime");
        if (time != null && time.GetComponent<Text>() != null)
        {
            // The seconds are rounded up, so 6.2 s left shows 7, and the text never drops below 0.
            time.GetComponent<Text>().text = Mathf.CeilToInt(Mathf.Max(totalTime - curTime, 0f)).ToString();
        }
    }

    void OnDestroy()
    {
        if (_bar != null)
        {
            // The bar is detached from the canvas before it goes back to the resource manager, so
            // it does not stay under the UI.
            _bar.transform.SetParent(null);
            ioo.resourceManager.DeSpawnGameObject(_bar);
            _bar = null;
        }
    }
}
