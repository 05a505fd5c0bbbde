// Stand-in for the CommonFroms control library (outside code): text prompt and template/list picker dialogs.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace CommonFroms.G2D
{
    public class G2DOkCancelForm : Form
    {
        protected void Init(Control view, int height)
        {
            Button ok = new Button();
            ok.Text = "确定";
            ok.DialogResult = DialogResult.OK;
            Button cancel = new Button();
            cancel.Text = "取消";
            cancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 32;
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            view.Dock = DockStyle.Fill;
            Controls.Add(view);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(320, height);
        }
    }

    public class G2DTextDialog : G2DOkCancelForm
    {
        private readonly TextBox box = new TextBox();

        private G2DTextDialog(string text, string title)
        {
            box.Text = text;
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            Init(box, box.Height + 32);
        }

        public static string Show(string text)
        {
            return Show(text, "");
        }

        public static string Show(string text, string title)
        {
            using (G2DTextDialog d = new G2DTextDialog(text, title))
            {
                return d.ShowDialog() == DialogResult.OK ? d.box.Text : null;
            }
        }
    }

    public class G2DListSelectEditor<T> : G2DOkCancelForm where T : class, new()
    {
        private readonly TreeView tree;
        private readonly ListBox listBox;
        private TreeNode selected;

        public G2DListSelectEditor(G2DTreeNodeRoot<T> root, ImageList images, object current)
        {
            tree = new TreeView();
            tree.ImageList = images;
            tree.HideSelection = false;
            tree.Nodes.Add(Copy(root, current));
            tree.Nodes[0].Expand();
            tree.SelectedNode = selected;
            tree.NodeMouseDoubleClick += delegate(object s, TreeNodeMouseClickEventArgs e)
            {
                if (e.Node.Tag != null)
                {
                    DialogResult = DialogResult.OK;
                }
            };
            Text = root.Text;
            Init(tree, 420);
        }

        public G2DListSelectEditor(List<T> list, T current)
        {
            listBox = new ListBox();
            listBox.Items.AddRange(list.ToArray());
            listBox.SelectedItem = current;
            listBox.DoubleClick += delegate
            {
                if (listBox.SelectedItem != null)
                {
                    DialogResult = DialogResult.OK;
                }
            };
            Init(listBox, 320);
        }

        private T picked;
        private bool closed;

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            picked = SelectedObject;
            closed = true;
            base.OnFormClosing(e);
        }

        public T SelectedObject
        {
            get
            {
                if (closed)
                {
                    return picked;
                }
                if (tree != null)
                {
                    return tree.SelectedNode == null ? null : tree.SelectedNode.Tag as T;
                }
                return listBox.SelectedItem as T;
            }
        }

        private TreeNode Copy(TreeNode src, object current)
        {
            TreeNode dst = new TreeNode(src.Text);
            dst.ImageKey = src.ImageKey;
            dst.SelectedImageKey = src.SelectedImageKey;
            G2DTreeNode<T> item = src as G2DTreeNode<T>;
            if (item != null)
            {
                dst.Tag = item.Data;
                if (item.Data == current || (current != null && item.DataID == current.ToString()))
                {
                    selected = dst;
                }
            }
            foreach (TreeNode c in src.Nodes)
            {
                dst.Nodes.Add(Copy(c, current));
            }
            return dst;
        }
    }
}
