/*
 * Shows a dialog that edits a copy of the editor's unit action names in a list box. The names are
 * copied into a private map, and add and delete change that copy and the list together. A name is
 * added only when it is non-empty after trimming and not already present, so adding never creates
 * a duplicate. Data gives the copy after OK and the editor's own map otherwise.
 */
using CommonAI.Zone.ZoneEditor;
using System.Drawing;
using System.Windows.Forms;

namespace CommonAIEditor
{
    /// <summary>
    /// 定义动作: 编辑 Editor.Instance.UnitActionDefinition 的副本, 确定后 Data 返回副本.
    /// </summary>
    public class FormUnitActionDefinition : Form
    {
        private readonly UnitActionDefinitionMap data = new UnitActionDefinitionMap();
        private readonly ListBox list = new ListBox();
        private readonly TextBox nameBox = new TextBox();

        public FormUnitActionDefinition()
        {
            this.Text = "定义动作";
            this.Font = Editor.EditorFont;
            this.ClientSize = new Size(460, 400);
            this.StartPosition = FormStartPosition.CenterParent;
            // Copies the strings into a new list, so removing here leaves the editor's list alone.
            data.ActionNames.AddRange(Editor.Instance.UnitActionDefinition.ActionNames);
            list.Items.AddRange(data.ActionNames.ToArray());
            list.Dock = DockStyle.Fill;

            nameBox.Width = 120;
            Button add = new Button();
            add.Text = "添加";
            add.Click += (s, e) =>
            {
                string name = nameBox.Text.Trim();
                // Example: "  run " is added as "run"; if "run" is already there, nothing happens
                // and the box keeps its text.
                if (name.Length > 0 && !data.ActionNames.Contains(name))
                {
                    data.ActionNames.Add(name);
                    list.SelectedIndex = list.Items.Add(name);
                    nameBox.Clear();
                }
            };
            Button del = new Button();
            del.Text = "删除";
            del.Click += (s, e) =>
            {
                // Removes the first equal name from the copy and the selected entry from the list.
                data.ActionNames.Remove(list.SelectedItem as string);
                list.Items.Remove(list.SelectedItem);
            };
            Button ok = new Button();
            ok.Text = "确定";
            ok.DialogResult = DialogResult.OK;
            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.DialogResult = DialogResult.Cancel;
            this.CancelButton = cancel;
            // 按钮随文字大小, 编辑器字体较高时也能显示文字
            foreach (Button button in new Button[] { add, del, ok, cancel })
            {
                button.AutoSize = true;
            }
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.AutoSize = true;
            buttons.Controls.AddRange(new Control[] { nameBox, add, del, ok, cancel });

            this.Controls.Add(list);
            this.Controls.Add(buttons);
        }

        public UnitActionDefinitionMap Data
        {
            // After Cancel this is the editor's own map, so callers can assign Data back either
            // way.
            get { return DialogResult == DialogResult.OK ? data : Editor.Instance.UnitActionDefinition; }
        }
    }
}
