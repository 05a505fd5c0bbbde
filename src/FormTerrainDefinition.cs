/*
 * Shows a dialog that edits a copy of the editor's terrain brushes. Each brush is copied field by
 * field into a private map, listed in the list box and shown in the property grid when selected.
 * Add and delete change the copy and the list together, so both keep the same objects in the same
 * order. The editor's own map is never touched here; Data decides which map the caller gets once
 * the dialog has closed.
 */
using CommonAI.Zone.ZoneEditor;
using CommonFroms.G2D.DataGrid;
using System.Drawing;
using System.Windows.Forms;

namespace CommonAIEditor
{
    /// <summary>
    /// 定义地图块: 编辑 Editor.Instance.TerrainDefinition 的副本, 确定后 Data 返回副本.
    /// </summary>
    public class FormTerrainDefinition : Form
    {
        /// <summary>
        /// The edited copy; its brushes are the same objects as the list items, so a grid edit
        /// reaches both.
        /// </summary>
        private readonly TerrainDefinitionMap data = new TerrainDefinitionMap();
        private readonly ListBox list = new ListBox();
        private readonly G2DPropertyGrid propertyGrid = new G2DPropertyGrid();

        public FormTerrainDefinition()
        {
            this.Text = "定义地图块";
            this.Font = Editor.EditorFont;
            this.ClientSize = new Size(520, 400);
            this.StartPosition = FormStartPosition.CenterParent;
            foreach (TerrainDefinitionMap.MapBlockBrush src in Editor.Instance.TerrainDefinition.Brushes)
            {
                // New brush objects, so edits here never change Editor.Instance.TerrainDefinition;
                // only Value, Name and IsBlock are copied.
                TerrainDefinitionMap.MapBlockBrush brush = new TerrainDefinitionMap.MapBlockBrush();
                brush.Value = src.Value;
                brush.Name = src.Name;
                brush.IsBlock = src.IsBlock;
                data.Brushes.Add(brush);
                list.Items.Add(brush);
            }
            list.Dock = DockStyle.Left;
            list.Width = 180;
            list.SelectedIndexChanged += (s, e) =>
            {
                propertyGrid.SelectedObject = list.SelectedItem == null ? null : new G2DPropertyDescriptor(list.SelectedItem);
            };
            propertyGrid.Dock = DockStyle.Fill;
            // 刷新列表中的名字
            propertyGrid.PropertyValueChanged += (s, e) => list.Items[list.SelectedIndex] = list.SelectedItem;

            Button add = new Button();
            add.Text = "添加";
            add.Click += (s, e) =>
            {
                TerrainDefinitionMap.MapBlockBrush brush = new TerrainDefinitionMap.MapBlockBrush();
                brush.Name = "新地图块";
                // A new brush starts white; Value holds an ARGB colour, which FormAstar also draws
                // with Color.FromArgb.
                brush.Value = Color.White.ToArgb();
                data.Brushes.Add(brush);
                // Items.Add returns the new index; selecting it shows the new brush in the grid at
                // once.
                list.SelectedIndex = list.Items.Add(brush);
            };
            Button del = new Button();
            del.Text = "删除";
            del.Click += (s, e) =>
            {
                // Removes the same object from both the copy and the list.
                data.Brushes.Remove(list.SelectedItem as TerrainDefinitionMap.MapBlockBrush);
                list.Items.Remove(list.SelectedItem);
            };
            Button ok = new Button();
            ok.Text = "确定";
            // A button with a DialogResult closes the modal dialog with that result, which Data
            // then reads.
            ok.DialogResult = DialogResult.OK;
            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.DialogResult = DialogResult.Cancel;
            // Esc acts as the cancel button.
            this.CancelButton = cancel;
            // 按钮随文字大小, 编辑器字体较高时也能显示文字
            foreach (Button button in new Button[] { add, del, ok, cancel })
            {
                button.AutoSize = true;
            }
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.AutoSize = true;
            buttons.Controls.AddRange(new Control[] { add, del, ok, cancel });

            this.Controls.Add(propertyGrid);
            this.Controls.Add(list);
            this.Controls.Add(buttons);
        }

        public int SelectedColor
        {
            // Write-only: selects the first brush whose Value equals the given colour; if none
            // matches, Find gives null and the list selection is cleared.
            set { list.SelectedItem = data.Brushes.Find(b => b.Value == value); }
        }

        public TerrainDefinitionMap Data
        {
            // Read after the dialog closes; Cancel or the window's close box gives back the
            // original map unchanged.
            get { return DialogResult == DialogResult.OK ? data : Editor.Instance.TerrainDefinition; }
        }
    }
}
