/*
 * Runs a grid path search over a scene's terrain for testing. The panel draws every cell in its
 * brush colour. Clicks set the start and then the goal, which runs GridPathFinder with a function
 * that is true for cells whose brush has IsBlock. The path, start and goal are kept in fields and
 * drawn over the terrain on the next paint, and each click invalidates the panel. Cells with no
 * brush matching their terrain value are drawn white and are not marked as blocked.
 */
using CommonAI.Zone.Helper;
using CommonAI.Zone.ZoneEditor;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CommonAIEditor.Scene
{
    /// <summary>
    /// 寻路测试: 点击选择起点和终点, 第三次点击重新开始.
    /// </summary>
    public class FormAstar : Form
    {
        /// <summary>
        /// Pixel size of one cell; clicks divide by it and drawing multiplies by it.
        /// </summary>
        private const int CellSize = 16;

        private readonly TerrainDefinitionMap terrain;
        private readonly SceneData data;
        private readonly GridPanel panel = new GridPanel();
        private readonly Label status = new Label();
        /// <summary>
        /// Start and goal together hold the click state: no start, start only, or both.
        /// </summary>
        private Point? start;
        private Point? goal;
        /// <summary>
        /// Cells of the last search as {x, y} pairs, or null before a search or when none was
        /// found.
        /// </summary>
        private List<int[]> path;

        public FormAstar(string scenesDir, TerrainDefinitionMap terrain, SceneData data)
        {
            this.terrain = terrain;
            this.data = data;
            this.Text = data.ToString() + " - 测试寻路";
            this.Font = Editor.EditorFont;
            this.AutoScroll = true;

            // One extra pixel keeps the right and bottom grid lines inside the panel. Example: 40
            // by 30 cells give 641 by 481, and the last line at 640 fits.
            panel.Size = new Size(data.XCount * CellSize + 1, data.YCount * CellSize + 1);
            panel.Paint += panel_Paint;
            panel.MouseClick += panel_MouseClick;
            status.Dock = DockStyle.Bottom;
            status.Text = "点击选择起点";
            this.Controls.Add(panel);
            this.Controls.Add(status);
            // 窗口至少能显示整行状态文字
            int statusWidth = TextRenderer.MeasureText("路径长度: " + data.XCount * data.YCount + " (点击重新开始)", this.Font).Width;
            // Width is the wider of the grid and that text plus 20, and height is the grid plus
            // the status line plus 20, capped at 800 by 600; AutoScroll covers the rest. Example:
            // a 641-wide grid and 300-wide text give 661.
            this.ClientSize = new Size(Math.Min(Math.Max(panel.Width, statusWidth) + 20, 800), Math.Min(panel.Height + status.Height + 20, 600));
        }

        private TerrainDefinitionMap.MapBlockBrush GetBrush(int x, int y)
        {
            int value = data.GetTerrain(x, y);
            // The first brush whose Value equals the cell's terrain value, or null.
            return terrain.Brushes.Find(b => b.Value == value);
        }

        private void panel_MouseClick(object sender, MouseEventArgs e)
        {
            // Integer division maps pixels to cells; a click at (37, 20) is cell (2, 1).
            Point cell = new Point(e.X / CellSize, e.Y / CellSize);
            // A click on the extra pixel, such as x 640 with 40 columns, gives cell 40 and is
            // ignored.
            if (cell.X >= data.XCount || cell.Y >= data.YCount)
            {
                return;
            }
            // A first click, or any click after a search, starts over with this cell as the start.
            if (start == null || goal != null)
            {
                start = cell;
                goal = null;
                path = null;
                status.Text = "点击选择终点";
            }
            else
            {
                goal = cell;
                GridPathFinder finder = new GridPathFinder(data.XCount, data.YCount, (x, y) =>
                {
                    TerrainDefinitionMap.MapBlockBrush brush = GetBrush(x, y);
                    return brush != null && brush.IsBlock;
                });
                path = finder.FindPath(start.Value.X, start.Value.Y, cell.X, cell.Y);
                // A null result is reported as no path found.
                status.Text = path == null ? "没有找到路径" : "路径长度: " + path.Count + " (点击重新开始)";
            }
            panel.Invalidate();
        }

        private void panel_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Cells are drawn first, then path dots, then the start and goal squares, so the
            // markers end up on top.
            for (int y = 0; y < data.YCount; y++)
            {
                for (int x = 0; x < data.XCount; x++)
                {
                    TerrainDefinitionMap.MapBlockBrush brush = GetBrush(x, y);
                    // A fresh SolidBrush per cell, disposed right after use.
                    using (SolidBrush fill = new SolidBrush(brush != null ? Color.FromArgb(brush.Value) : Color.White))
                    {
                        g.FillRectangle(fill, x * CellSize, y * CellSize, CellSize, CellSize);
                    }
                    g.DrawRectangle(Pens.LightGray, x * CellSize, y * CellSize, CellSize, CellSize);
                }
            }
            if (path != null)
            {
                foreach (int[] p in path)
                {
                    // Dots are inset 4 pixels on each side, so each is 8 across inside its
                    // 16-pixel cell.
                    g.FillEllipse(Brushes.Blue, p[0] * CellSize + 4, p[1] * CellSize + 4, CellSize - 8, CellSize - 8);
                }
            }
            if (start != null)
            {
                g.FillRectangle(Brushes.Green, start.Value.X * CellSize + 2, start.Value.Y * CellSize + 2, CellSize - 4, CellSize - 4);
            }
            if (goal != null)
            {
                g.FillRectangle(Brushes.Red, goal.Value.X * CellSize + 2, goal.Value.Y * CellSize + 2, CellSize - 4, CellSize - 4);
            }
        }

        private class GridPanel : Panel
        {
            public GridPanel()
            {
                // DoubleBuffered is protected, so this subclass exists to turn it on and avoid
                // flicker when the whole grid repaints after a click.
                this.DoubleBuffered = true;
            }
        }
    }
}
