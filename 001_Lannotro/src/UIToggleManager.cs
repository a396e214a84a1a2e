/*
 * Forwards this Toggle's value changes to every UIToggleActionBase on this object and its
 * children.
 */
using UnityEngine;

public class UIToggleManager : MonoBehaviour {
    UnityEngine.UI.Toggle m_Toggle;
    void Awake()
    {
        m_Toggle = GetComponent<UnityEngine.UI.Toggle>();
        Debug.Assert(m_Toggle);
        // The passed value is ignored; the handler reads isOn from the toggle itself.
        m_Toggle.onValueChanged.AddListener((a) =>
        {
            ToggleValueChanged(m_Toggle);
        });
    }

    void ToggleValueChanged(UnityEngine.UI.Toggle change)
    {
        // Actions are looked up again on each change, so components added later are still reached.
        UIToggleActionBase[] actions = this.gameObject.GetComponentsInChildren<UIToggleActionBase>();
        bool isOn = change.isOn;
        for(int i = 0; i < actions.Length; i++)
        {
            if(isOn)
            {
                actions[i].OnToggleOn();
            }
            else
            {
                actions[i].OnToggleOff();
            }
        }
    }

}
