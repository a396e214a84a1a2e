/*
 * A serializable pair linking a tab GameObject to its panel, both set by the constructor.
 */
using UnityEngine;

[System.Serializable]  
public class UITabControlEntry  
{  
    //tab对应立面板  
    public GameObject Panel;  
  
    //tab  
    public GameObject Tab;  
  
    public UITabControlEntry(GameObject tab, GameObject panel) 
	{ 
		Tab = tab; 
		Panel = panel;  
	}  
} 
