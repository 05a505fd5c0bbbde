// Stand-in for the CommonAI engine library (outside code): A* path finder on a terrain grid.
using System;
using System.Collections.Generic;

namespace CommonAI.Zone.Helper
{
    public class GridPathFinder
    {
        private readonly int xCount;
        private readonly int yCount;
        private readonly Func<int, int, bool> isBlock;

        public GridPathFinder(int xCount, int yCount, Func<int, int, bool> isBlock)
        {
            this.xCount = xCount;
            this.yCount = yCount;
            this.isBlock = isBlock;
        }

        /// <summary>The cells from start to goal (both included), 4-connected; null when none exists.</summary>
        public List<int[]> FindPath(int sx, int sy, int gx, int gy)
        {
            if (!Walkable(sx, sy) || !Walkable(gx, gy)) return null;
            int n = xCount * yCount;
            int[] cost = new int[n];
            int[] from = new int[n];
            for (int i = 0; i < n; i++) { cost[i] = int.MaxValue; from[i] = -1; }
            var open = new SortedSet<Tuple<int, int>>();
            int start = sy * xCount + sx, goal = gy * xCount + gx;
            cost[start] = 0;
            open.Add(Tuple.Create(Math.Abs(gx - sx) + Math.Abs(gy - sy), start));
            int[] dx = { 1, -1, 0, 0 }, dy = { 0, 0, 1, -1 };
            while (open.Count > 0)
            {
                var top = open.Min;
                open.Remove(top);
                int cur = top.Item2;
                if (cur == goal) break;
                int cx = cur % xCount, cy = cur / xCount;
                for (int d = 0; d < 4; d++)
                {
                    int nx = cx + dx[d], ny = cy + dy[d];
                    if (!Walkable(nx, ny)) continue;
                    int next = ny * xCount + nx;
                    if (cost[cur] + 1 < cost[next])
                    {
                        if (cost[next] != int.MaxValue) open.Remove(Tuple.Create(cost[next] + Math.Abs(gx - nx) + Math.Abs(gy - ny), next));
                        cost[next] = cost[cur] + 1;
                        from[next] = cur;
                        open.Add(Tuple.Create(cost[next] + Math.Abs(gx - nx) + Math.Abs(gy - ny), next));
                    }
                }
            }
            if (cost[goal] == int.MaxValue) return null;
            List<int[]> path = new List<int[]>();
            for (int c = goal; c != -1; c = from[c])
            {
                path.Insert(0, new int[] { c % xCount, c / xCount });
            }
            return path;
        }

        private bool Walkable(int x, int y)
        {
            return x >= 0 && y >= 0 && x < xCount && y < yCount && !isBlock(x, y);
        }
    }
}
