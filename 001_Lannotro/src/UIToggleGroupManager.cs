/*
 * On start, sets up every active child Toggle. It gives each one a UIToggleManager, and gives its
 * Text and Image children toggle-driven colour and sprite components where their base components
 * exist. It then flips the first toggle off and back on so its visuals match its current state.
 */
using UnityEngine;

public class UIToggleGroupManager : MonoBehaviour {

    public bool isAddSpriteToggleChange = true;
    public bool isAddTextToggleChange = true;
    public bool firstToggleIsChange = true;

    void Start()
    {
        AddChildToggleManager();
    }

    void AddChildToggleManager()
    {

        UnityEngine.UI.Toggle[] toggles = this.gameObject.GetComponentsInChildren<UnityEngine.UI.Toggle>();
        for (int i = 0; i < toggles.Length; i++)
        {

            GameObject go = toggles[i].gameObject;
            // The manager is added before the action components and the flip, so its listener is
            // registered when the flip fires.
            if (go.GetComponent<UIToggleManager>() == null)
            {
                go.AddComponent<UIToggleManager>();
            }
            if (isAddSpriteToggleChange)
            {
                AddChildSpriteToggle(go);
            }
            if (isAddTextToggleChange)
            {
                AddChildTextToggle(go);
            }

            // Setting isOn to the opposite value and back raises onValueChanged twice and leaves
            // the value unchanged. The last call applies the real state: for example, true goes to
            // false, then back to true, which ends in OnToggleOn.
            if (firstToggleIsChange && i == 0)
            {
                bool temp = toggles[i].isOn;
                toggles[i].isOn = !temp;
                toggles[i].isOn = temp;
            }
        }

    }

    void AddChildTextToggle(GameObject go)
    {
        UnityEngine.UI.Text[] images = go.GetComponentsInChildren<UnityEngine.UI.Text>();

        for (int i = 0; i < images.Length; i++)
        {
            // Only Text that already has UITextColorChange is wired, and an existing
            // UIToggleTextColorChange is not added a second time.
            if (images[i].GetComponent<UITextColorChange>() == null)
            {
                continue;
            }
            if (images[i].GetComponent<UIToggleTextColorChange>() != null)
            {
                continue;
            }
            images[i].gameObject.AddComponent<UIToggleTextColorChange>();
        }
    }
    void AddChildSpriteToggle(GameObject go)
    {
        UnityEngine.UI.Image[] images = go.GetComponentsInChildren<UnityEngine.UI.Image>();

        for (int i = 0; i < images.Length; i++)
        {
            // Same rule for Image: UISpriteChange is required, and no duplicate
            // UIToggleSpriteChange is added.
            if (images[i].GetComponent<UISpriteChange>() == null)
            {
                continue;
            }
            if (images[i].GetComponent<UIToggleSpriteChange>() != null)
            {
                continue;
            }
            images[i].gameObject.AddComponent<UIToggleSpriteChange>();
          
        }
    }

}
