// Stand-in for the GameEditorPlugin library (outside code): the scene renderer panel, drawing regions as named rectangles.
using System;
using System.Drawing;
using System.Windows.Forms;
using CommonAI.Zone.ZoneEditor;

namespace GameEditorPlugin.Win32.Editor
{
    public abstract class EditorDisplayPanel : UserControl
    {
        private SceneData scene;
        private RegionData selected;
        private RegionData dragging;
        private PointF dragOffset;
        private PointF dragPos;

        public EditorDisplayPanel()
        {
            this.DoubleBuffered = true;
            this.BackColor = Color.White;
        }

        public abstract void SendToEditor(object data);
        protected abstract T CallAddObjectData<T>(Action<T> callback) where T : class;
        protected abstract T CallResetObjectData<T>(string name, Action<T> callback) where T : class;

        public void OnMsgReceived(object msg)
        {
            if (msg is SceneData)
            {
                scene = msg as SceneData;
                selected = null;
                Invalidate();
            }
        }

        private RegionData RegionAt(Point p)
        {
            if (scene == null) return null;
            for (int i = scene.Regions.Count - 1; i >= 0; i--)
            {
                RegionData r = scene.Regions[i];
                if (p.X >= r.X && p.Y >= r.Y && p.X < r.X + r.W && p.Y < r.Y + r.H) return r;
            }
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (scene == null) return;
            e.Graphics.DrawString(scene.ToString(), Font, Brushes.Gray, 2, 2);
            foreach (RegionData r in scene.Regions)
            {
                float x = r == dragging ? dragPos.X : r.X;
                float y = r == dragging ? dragPos.Y : r.Y;
                Pen pen = r == selected ? Pens.Red : Pens.Blue;
                e.Graphics.DrawRectangle(pen, x, y, r.W, r.H);
                e.Graphics.DrawString(r.Name, Font, pen.Brush, x + 2, y + 2);
            }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (scene != null && RegionAt(e.Location) == null)
            {
                CallAddObjectData<RegionData>(r => { r.X = e.X; r.Y = e.Y; });
                Invalidate();
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            selected = RegionAt(e.Location);
            if (selected != null)
            {
                dragging = selected;
                dragOffset = new PointF(e.X - selected.X, e.Y - selected.Y);
                dragPos = new PointF(selected.X, selected.Y);
                SendToEditor(selected);
            }
            else if (scene != null)
            {
                SendToEditor(scene);
            }
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging != null)
            {
                dragPos = new PointF(e.X - dragOffset.X, e.Y - dragOffset.Y);
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (dragging != null)
            {
                RegionData r = dragging;
                PointF pos = dragPos;
                dragging = null;
                if (pos.X != r.X || pos.Y != r.Y)
                {
                    CallResetObjectData<RegionData>(r.Name, d => { d.X = pos.X; d.Y = pos.Y; });
                }
                Invalidate();
            }
        }
    }
}
