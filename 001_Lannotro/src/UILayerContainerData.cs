/*
 * Serializable containers that pair a UILayerContainerType with a stored child count and a list of
 * per-child entries, one holding AnimEntry items and one GoEntry items.
 */
using System;
using System.Collections.Generic;//引用协议

[Serializable]
public class UILayerContainerAnim
{
    public UILayerContainerType Type;  //这个显示类型

    public int ChildCount;  //孩子个数
    
    public List<AnimEntry> ChildList = new List<AnimEntry>();
    //这个form里面所有子物体的显示
}

[Serializable]
public class UILayerContainerGo
{
    public UILayerContainerType Type;  //这个显示类型

    public int ChildCount;  //孩子个数

    public List<GoEntry> ChildList = new List<GoEntry>();
     //这个form里面所有子物体的显示

}
