/*
 * Keeps a private copy of the singleton post-tips map, plus a widgets grid holding a value per
 * cell that encodes which of the nine surrounding cells are empty. The map's widget callback
 * recomputes that value for the reported cell through GetEdgeNullState.
 */
using UnityEngine;

public class NewCanPostTipsArea : PostTipsArea
{
    protected override void InitPostMapData()
    {
        _mapData = new PostTipsMapData();
        PostTipsMapData mapDataOrg = PostTipsMapData.Instance();
        _mapData.InitMapData(mapDataOrg.width, mapDataOrg.height,
                mapDataOrg.initMap, mapDataOrg.lockMap);
		widgets = new int[_mapData.width, _mapData.height];
        _mapData.AddWidgetCallBack((args) =>
        {
            int w1 = (int)args[0];
            int h1 = (int)args[1];
            _edgeNullState = GetEdgeNullState(w1, h1);
            widgets[w1, h1] = _edgeNullState.widget;
        });
    }

	//update _mapData
    public virtual void UpdateMapData(int x, int y, int state)
    {
		MapData.UpdateMapData(x, y, state);
    }

    protected override EdgeNullState GetEdgeNullState(int x, int y)
    {
        EdgeNullState
            eNull = _edgeNullState;
        eNull.Clear();
        // Each of the nine offsets, the cell included, subtracts its own power of two from
        // maxWidget. Going from x-1 to x+1, row +1 gives 1, 2, 4, row 0 gives 8, 16, 32 and row -1
        // gives 64, 128, 256. If only the left neighbour and the cell itself are null, the result
        // is maxWidget - 24.
        int widget = maxWidget;
        if (CheckMapDataNull(x, y, -1, 0))
        {
            widget -= 8;
        }
        if (CheckMapDataNull(x, y, 1, 0))
        {
            widget -= 32;
        }
        if (CheckMapDataNull(x, y, 0, -1))
        {
            widget -= 128;
        }
        if (CheckMapDataNull(x, y, 0, 1))
        {
            widget -= 2;
        }
        if (CheckMapDataNull(x, y, 1, 1))
        {
            widget -= 4;
        }
        if (CheckMapDataNull(x, y, -1, -1))
        {
            widget -= 64;
        }
        if (CheckMapDataNull(x, y, -1, 1))
        {
            widget -= 1;
        }
        if (CheckMapDataNull(x, y, 1, -1))
        {
            widget -= 256;
        }
        if (CheckMapDataNull(x, y, 0, 0))
        {
            widget -= 16;
        }
        eNull.widget = widget;
        return eNull;
    }
}
