using System;
using System.Collections.Generic;
using Lannotro.Q5.Base;
using Xunit;

public class AStarTests
{
    // Open ground: every cell of the rectangle exists with weight 1; cells never set are impassable.
    static SceneMap Ground(int w, int h, Func<int, int, bool> skip = null)
    {
        var map = new SceneMap();
        for (int x = 0; x < w; x++)
            for (int y = 0; y < h; y++)
                if (skip == null || !skip(x, y))
                    map.Set(x, y, MapColor.white, 1, 0, 0, 0, 1.0);
        return map;
    }

    static List<(int x, int y)> Cells(int[] result)
    {
        var cells = new List<(int, int)>();
        for (int i = 2; i < result.Length; i += 2) cells.Add((result[i], result[i + 1]));
        return cells;
    }

    static void AssertWalkable(SceneMap map, List<(int x, int y)> cells)
    {
        for (int i = 0; i < cells.Count; i++)
        {
            Assert.NotNull(map.Get(cells[i].x, cells[i].y));
            if (i > 0) Assert.True(Math.Abs(cells[i].x - cells[i - 1].x) <= 1 && Math.Abs(cells[i].y - cells[i - 1].y) <= 1);
        }
    }

    [Fact]
    public void PathGoesRoundTheWallToTheTargetAndAgainAfterClear()
    {
        // A wall at x = 5 with one gap at y = 9; the unit stands at (0, 0), the target building at (8, 0).
        SceneMap map = Ground(10, 10, (x, y) => x == 5 && y < 9);
        var astar = new AStar(4); // a small queue, so it has to grow
        int[] first = null;
        for (int round = 0; round < 2; round++)
        {
            astar.SetMap(map);
            astar.SetGoal(0, 0);
            astar.SetAreaWeightCoeff(0.5, 1, 0.2);
            astar.SetAttackRange(1);
            astar.AddStart(7, 0, 9, 1, 0, 42, 8, 0, 8, 0);
            int[] result = astar.Search();
            astar.Clear();

            Assert.True(result[0] > 0);
            Assert.Equal(42, result[1]);
            var cells = Cells(result);
            Assert.Equal((0, 0), cells[0]);
            var end = cells[cells.Count - 1];
            Assert.True(Math.Abs(end.x - 8) + Math.Abs(end.y) <= 1);
            Assert.Contains((5, 9), cells);
            AssertWalkable(map, cells);
            if (first == null) first = result; else Assert.Equal(first, result);
        }
    }

    [Fact]
    public void ShutInGoalHasNoPath()
    {
        // The goal (2, 2) exists, but no cell around it does.
        SceneMap map = Ground(8, 8, (x, y) => Math.Abs(x - 2) <= 1 && Math.Abs(y - 2) <= 1 && !(x == 2 && y == 2));
        var astar = new AStar(64);
        astar.SetMap(map);
        astar.SetGoal(2, 2);
        astar.AddStartPath(7, 7, 0, 0, 3);
        int[] result = astar.Search();
        Assert.Equal(2, result.Length);
        Assert.True(result[0] > 0);
        Assert.Equal(0, result[1]);
    }

    [Fact]
    public void StartAtTheMapEdge()
    {
        // Starts around the corner cell (0, 0), so the search and the start radius look past the edge.
        SceneMap map = Ground(4, 4);
        Assert.Null(map.Get(-1, 0));
        Assert.Null(map.Get(0, SceneMap.kWidth));
        var astar = new AStar(16);
        astar.SetMap(map);
        astar.SetGoal(3, 3);
        astar.AddStartRadius(0, 0, 1, 0, 7);
        int[] result = astar.Search();
        var cells = Cells(result);
        Assert.Equal((3, 3), cells[0]);
        Assert.True(cells[cells.Count - 1].x <= 1 && cells[cells.Count - 1].y <= 1);
        AssertWalkable(map, cells);
    }

    [Fact]
    public void WallCellsCostByLevelAndHealth()
    {
        // A full wall of level-1 wall cells: the path has to cross it, where the wall is weakest.
        SceneMap map = Ground(7, 3);
        for (int y = 0; y < 3; y++) map.Set(3, y, MapColor.white, 20, 9, 0, 1, y == 2 ? 0.1 : 1.0);
        var astar = new AStar(16);
        astar.SetMap(map);
        astar.SetGoal(0, 0);
        astar.SetWallFixedValue(new double[] { 2.0 });
        astar.AddStartPath(6, 0, 0, 0, 1);
        var cells = Cells(astar.Search());
        Assert.Contains((3, 2), cells);
        Assert.DoesNotContain((3, 0), cells);
    }
}
