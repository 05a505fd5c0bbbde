/*
 * Shows one category of template data of type T as a tree of groups and data nodes beside a
 * property grid, and loads and saves that data through a single root node. The constructor makes
 * sure both directories exist, builds the root node and attaches the group and child context menus
 * to it. Every menu handler acts on treeView.SelectedNode, which treeView_NodeMouseClick updates
 * on each click and also mirrors into the property grid. Drag and drop moves data nodes or groups
 * into other groups. The explicit IDataManager members at the end forward to the typed public
 * methods, returning T values as object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using CommonAI.Zone;
using CommonAI.Zone.ZoneEditor;

using CommonLang;
using CommonLang.IO;
using CommonLang.Concurrent;
using CommonLang.Property.Modeling;

using CommonFroms.G2D;
using CommonFroms.G2D.DataGrid;

namespace CommonAIEditor
{
    public partial class DataManagerPanel<T> : UserControl, IDataManager where T : class, ITemplateData, new()
    {
        /// <summary>
        /// Supplies the default text for the add and duplicate dialogs; Next() never returns a
        /// negative number, so a default ID is a non-negative integer such as "1804289383".
        /// </summary>
        private Random random;

        /// <summary>
        /// Used only to build the title of the add dialog.
        /// </summary>
        private string categoryText;
        private Type dataType;
        /// <summary>
        /// Root of the tree; every load, save, ID lookup and ID-conflict check in this panel goes
        /// through it.
        /// </summary>
        private G2DTreeNodeRoot<T> rootNode;

        public G2DTreeNodeRoot<T> TreeRoot
        {
            get { return rootNode; }
        }

        /// <summary>
        /// Also used by SaveAll as the prefix for the conflict dump files.
        /// </summary>
        public string SaveDir
        {
            get { return rootNode.Dir; }
        }

        /// <summary>
        /// Directories that already exist are left as they are; either missing directory is
        /// created, including any missing parents.
        /// </summary>
        public DataManagerPanel(string category, string dir, string set_dir, ImageList imageList,
            string groupImageKey, string childImageKey)
        {
            random = new Random();

            // Must run before anything below, because treeView, the menus and their items are only
            // created inside InitializeComponent.
            InitializeComponent();

            // 创建数据目录
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            if (!Directory.Exists(set_dir))
            {
                Directory.CreateDirectory(set_dir);
            }

            // 创建描述类型数据
            dataType = typeof(T);
            categoryText = category;

            // The designer leaves this item's text empty, so the category name is filled in here,
            // e.g. "添加 Item".
            groupBtn_AddNode.Text = "添加 " + category;

            // 创建根节点
            rootNode = new G2DTreeNodeRoot<T>(category, dir, set_dir);
            rootNode.ImageKey = groupImageKey;
            rootNode.ChildsImageKey = childImageKey;

            // The root takes the group menu for itself and hands the child menu to its data nodes.
            this.rootNode.ContextMenuStrip = this.groupMenu;
            this.rootNode.ChildsContextMenuStrip = this.childMenu;

            // 为树形图指定样式
            this.treeView.SelectedImageKey = groupImageKey;
            this.treeView.ImageKey = groupImageKey;
            this.treeView.ImageList = imageList;
            // The comparer sets the order in which sibling nodes are shown.
            this.treeView.TreeViewNodeSorter = new G2DTreeNodeComparer();
            this.treeView.Nodes.Add(this.rootNode);

            // 卡满界面
            this.Dock = DockStyle.Fill;
        }

        public int GetTryLoadCount()
        {
            return rootNode.GetTryLoadCount();
        }

        // 从文件中加载现有数据
        public void LoadAll(AtomicInteger progress)
        {
            // Loads every file of the category; the Expand afterwards is passed as a delegate to
            // rootNode.Invoke instead of being called directly on the tree.
            rootNode.LoadAll(Editor.Instance.MessageFactory, progress);
            rootNode.Invoke(new Action(delegate()
            {
                rootNode.Expand();
            }));
        }

        // 各数据集维护自己的数据表编辑状态
        public void SetEnableDataGrid(bool e)
        {
            // Both Visible and Enabled are set, so a hidden item also cannot be triggered.
            groupBtn_Balance.Visible = e;
            groupBtn_EditAll.Visible = e;

            groupBtn_Balance.Enabled = e;
            groupBtn_EditAll.Enabled = e;
        }

        // 各数据集维护自己的树形视图
        public TreeView GetTreeView()
        {
            return treeView;
        }

        // 各数据集维护自己的小组菜单
        public void AddChildMenuItem(int index, ToolStripItem append)
        {
            // Positions refer to the designer items SetID, Duplicate, EditGrid and Delete at 0 to
            // 3; index 0 places the new item above SetID.
            childMenu.Items.Insert(index, append);
        }

        // 各数据集维护自己的保存时的处理(子类要调用这个)
        public void SaveEditorStatus()
        {
            rootNode.SaveState();
        }

        /// <summary>
        /// Returns null when no node has the given ID.
        /// </summary>
        public T GetNodeData(string id)
        {
            G2DTreeNode<T> ret = rootNode.FindNode(id);
            if (ret != null)
            {
                return ret.Data;
            }
            return null;
        }

        /// <summary>
        /// Keeps the order returned by GetG2DList; nodes that are groups are not included.
        /// </summary>
        public List<T> GetAllNodeData()
        {
            List<T> dataSet = new List<T>();
            foreach (G2DTreeNode<T> node in rootNode.GetG2DList())
            {
                dataSet.Add(node.Data);
            }
            return dataSet;
        }

        public List<G2DTreeNode<T>> GetAllNode()
        {
            List<G2DTreeNode<T>> dataSet = new List<G2DTreeNode<T>>();
            foreach (G2DTreeNode<T> node in rootNode.GetG2DList())
            {
                dataSet.Add(node);
            }
            return dataSet;
        }

        /// <summary>
        /// Overridable hook used by the add handler; the base version builds a fresh T and writes
        /// the ID into it, and any exception thrown here is shown as a message box by that handler.
        /// </summary>
        public virtual G2DTreeNode<T> CreateNodeData(string id)
        {
            G2DTreeNode<T> node = new G2DTreeNode<T>(new T());
            node.SetDataID(id);
            return node;
        }

        // 序列化数据存盘
        public void SaveAll(AtomicInteger progress, bool check)
        {
            // 更新数据
            foreach (G2DTreeNode<T> node in GetAllNode())
            {
                // Stores each node's current tree path in its data before writing; FullPath joins
                // node texts with the "/" separator set on the tree, so renaming or moving a group
                // changes this value at the next save.
                node.Data.EditorPath = node.FullPath;
            }

            rootNode.SaveAll(Editor.Instance.MessageFactory, progress);

            // 检查所有数据文件的序列化关系
            if (check)
            {
                // Round-trips each saved item; the first mismatch writes two comparison files and
                // throws, so later items are not checked, and all data has already been written by
                // then.
                foreach (T data in GetAllNodeData())
                {
                    String outSrc;
                    String outBin;
                    if (!EditorTemplates.ValidateBin(data, Editor.Instance.MessageFactory, out outSrc, out outBin))
                    {
                        // No separator is inserted, so with SaveDir "data/items" and TemplateID 42
                        // the file is "data/items_conflict_42.src.txt", beside the directory
                        // rather than inside it.
                        String checkSrc = SaveDir + "_conflict_" + data.TemplateID + ".src.txt";
                        String checkBin = SaveDir + "_conflict_" + data.TemplateID + ".bin.txt";

                        File.WriteAllText(checkSrc, outSrc, CUtils.UTF8);
                        File.WriteAllText(checkBin, outBin, CUtils.UTF8);
                        throw new Exception(SaveDir + "/" + data.TemplateID + ".xml : Save Load 二进制序列化不匹配 ！" + data.GetType() + "\n比较文件已存储到: " + checkBin);
                    }
                }
            }

        }

        /// <summary>
        /// Saves a single node, refreshing its EditorPath first the same way SaveAll does.
        /// </summary>
        public void SaveNode(G2DTreeNode<T> node)
        {
            T data = node.Data;
            data.EditorPath = node.FullPath;
            rootNode.SaveOne(data, Editor.Instance.MessageFactory);
        }

        // 刷新所有
        public void RefreshData()
        {
            // Refreshes the node data first, then repaints the tree.
            rootNode.Refresh();
            treeView.Refresh();
        }

        public List<FileInfo> GetSavedFiles()
        {
            return rootNode.ListSavedFiles();
        }

        public FileInfo GetListFile()
        {
            return rootNode.GetListFile();
        }

        public FileInfo GetMd5File()
        {
            return rootNode.GetMd5File();
        }

        // 右键菜单
        public T GetSelectedData()
        {
            G2DTreeNode<T> node = GetChildMenuNode();
            if (node != null)
            {
                return node.Data;
            }
            return null;
        }

        public G2DTreeNode<T> GetSelectedNode()
        {
            return GetChildMenuNode();
        }

        /// <summary>
        /// Returns null when nothing is selected or when the selection is a group.
        /// </summary>
        private G2DTreeNode<T> GetChildMenuNode()
        {
            TreeNode selected = treeView.SelectedNode;

            if (selected is G2DTreeNode<T>)
            {
                return selected as G2DTreeNode<T>;
            }
            return null;
        }

        /// <summary>
        /// Returns null when nothing is selected or when the selection is a data node.
        /// </summary>
        private G2DTreeNodeGroup GetGroupMenuNode()
        {
            TreeNode selected = treeView.SelectedNode;
            if (selected is G2DTreeNodeGroup)
            {
                return selected as G2DTreeNodeGroup;
            }
            return null;
        }

        // 从树中选取指定对象
        public T ShowSelectTemplateDialog(object obj)
        {
            // Returns null when the dialog is closed with any result other than OK.
            G2DListSelectEditor<T> form = new G2DListSelectEditor<T>(TreeRoot, treeView.ImageList, obj);
            if (form.ShowDialog() == DialogResult.OK)
            {
                return form.SelectedObject;
            }
            return null;
        }

        /// <summary>
        /// On cancel, or OK with nothing chosen, id is set to 0 and false is returned.
        /// </summary>
        public bool ShowSelectTemplateIDDialog(object obj, out int id)
        {
            G2DListSelectEditor<T> form = new G2DListSelectEditor<T>(TreeRoot, treeView.ImageList, obj);
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (form.SelectedObject != null)
                {
                    id = form.SelectedObject.TemplateID;
                    return true;
                }
            }
            id = 0;
            return false;
        }

        /// <summary>
        /// A null result from the dialog means it was cancelled; a false result from AddG2DNode is
        /// reported as "无法添加", and in that case the tree is left unchanged.
        /// </summary>
        private void groupBtn_AddNode_Click(object sender, EventArgs e)
        {
            G2DTreeNodeGroup node = GetGroupMenuNode();
            if (node != null)
            {
                string name = G2DTextDialog.Show(random.Next() + "", "添加" + categoryText);
                if (name != null)
                {
                    try
                    {
                        G2DTreeNode<T> sub = CreateNodeData(name);
                        if (rootNode.AddG2DNode(sub, node))
                        {
                            node.Expand();
                            treeView.SelectedNode = sub;
                            treeView.Refresh();
                        }
                        else
                        {
                            MessageBox.Show("无法添加");
                        }
                    }
                    catch (Exception exp)
                    {
                        MessageBox.Show(exp.Message);
                    }
                }
            }
        }

        private void groupBtn_AddGroup_Click(object sender, EventArgs e)
        {
            G2DTreeNodeGroup node = GetGroupMenuNode();
            if (node != null)
            {
                // The new group is added under the selected group and then selected.
                string name = G2DTextDialog.Show("分组");
                if (name != null)
                {
                    G2DTreeNodeGroup sub = node.AddG2DGroup(name);
                    node.Expand();
                    treeView.SelectedNode = sub;
                }
            }
        }

        private void groupBtn_Rename_Click(object sender, EventArgs e)
        {
            G2DTreeNodeGroup node = GetGroupMenuNode();
            if (node != null)
            {
                // Only the node text changes; the stored EditorPath of the items under it follows
                // at the next save.
                string name = G2DTextDialog.Show(node.Text, "重命名");
                if (name != null)
                {
                    node.Text = name;
                    treeView.Refresh();
                }
            }
        }

        /// <summary>
        /// Collects only the direct data-node children of the group, so items inside nested
        /// subgroups are not shown in the grid editor.
        /// </summary>
        private void groupBtn_EditAll_Click(object sender, EventArgs e)
        {
            G2DTreeNodeGroup group = GetGroupMenuNode();
            if (group != null)
            {
                List<object> dataList = new List<object>();
                foreach (TreeNode group_child in group.Nodes)
                {
                    if (group_child is G2DTreeNode<T>)
                    {
                        dataList.Add((group_child as G2DTreeNode<T>).Data);
                    }
                }

                try
                {
                    G2DDataGridEditor editor = new G2DDataGridEditor(dataList);
                    editor.ShowDialog();
                    if (editor.IsDataChanged)
                    {
                        RefreshData();
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message);
                }
            }
        }

        // 配平, 除ID外complex 类统一为不重kai对象, 这里把相同的对象指向同一个引用就配平了
        // 因为除ID外运行时不会发生对数据的修改，只使用到Bin和Template，不会去修改它，可以复用object
        private void groupBtn_Balance_Click(object sender, EventArgs e)
        {
            // Every ordered pair is tried, including each item with itself, so a group of 3 items
            // makes 9 StructEquationBalancer calls.
            G2DTreeNodeGroup group = GetGroupMenuNode();
            if (group != null)
            {
                StringBuilder dumpInfo = new StringBuilder();
                List<object> dataList = new List<object>();

                foreach (TreeNode group_child in group.Nodes)
                {
                    if (group_child is G2DTreeNode<T>)
                    {
                        T data = (group_child as G2DTreeNode<T>).Data;
                        dataList.Add(data);
                        dumpInfo.AppendLine("[" + data + "]");
                    }
                }

                // The confirmation lists each item that will take part, one per line.
                if (MessageBox.Show("确定要配平数据?\n" + dumpInfo.ToString(), "集合内所有数据结构将会一致！", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    // The same builder is reused to log each pair that was balanced.
                    dumpInfo.Clear();

                    int replaced = 0;
                    foreach (object data1 in dataList)
                    {
                        foreach (object data2 in dataList)
                        {
                            // An exception from one pair is shown and the loop moves on to the
                            // next pair.
                            try
                            {
                                if (UmlUtils.StructEquationBalancer(data1, data2))
                                {
                                    dumpInfo.AppendLine(data1 + " -> " + data2);
                                    replaced++;
                                }
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                        }
                    }

                    // replaced counts successful pair calls, so one item may add to it more than
                    // once; when it stays 0 no message appears.
                    if (replaced > 0)
                    {
                        MessageBox.Show(String.Format("{0}个数据已配平!\n{1}", replaced, dumpInfo.ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// SetG2DNodeID returns false on an ID conflict, and the node keeps its old ID.
        /// </summary>
        private void childBtn_SetID_Click(object sender, EventArgs e)
        {
            G2DTreeNode<T> node = GetChildMenuNode();
            if (node != null)
            {
                string newID = G2DTextDialog.Show(node.DataID, node.Text);
                if (newID != null)
                {
                    try
                    {
                        if (rootNode.SetG2DNodeID(node, newID))
                        {
                            node.Refresh();
                        }
                        else
                        {
                            MessageBox.Show("无法重设ID，有冲突！");
                        }
                    }
                    catch (Exception exp)
                    {
                        MessageBox.Show(exp.Message);
                    }
                }
            }
        }

        // 重新命名并拷贝对象
        private void childBtn_Duplicate_Click(object sender, EventArgs e)
        {
            // Prompts repeatedly: cancel ends the loop, an existing ID shows a warning and prompts
            // again with the same text, a failed clone or add prompts again, and a clone added
            // without an exception ends it.
            G2DTreeNode<T> node = GetChildMenuNode();
            if (node != null)
            {
                string newID = random.Next() + "";
                while (newID != null)
                {
                    newID = G2DTextDialog.Show(newID, "复制");
                    if (newID != null)
                    {
                        if (rootNode.ContainsG2DNodeID(newID))
                        {
                            MessageBox.Show(newID + " 已存在！");
                        }
                        else
                        {
                            try
                            {
                                G2DTreeNode<T> more = node.Clone(newID);
                                // The copy goes under the same parent as the source; the result of
                                // AddG2DNode is not checked.
                                rootNode.AddG2DNode(more, node.Parent);
                            }
                            catch (Exception exp)
                            {
                                MessageBox.Show(exp.Message);
                                continue;
                            }
                            break;
                        }
                    }
                }
            }
        }

        private void childBtn_Delete_Click(object sender, EventArgs e)
        {
            G2DTreeNode<T> node = GetChildMenuNode();
            if (node != null)
            {
                if (MessageBox.Show("确认删除: " + node.Text, "确认", MessageBoxButtons.OKCancel) == DialogResult.OK)
                {
                    // Asks for confirmation first, then removes the node from its parent in the
                    // tree.
                    node.RemoveFromParent();
                }
            }
        }

        private void childBtn_EditSingle_Click(object sender, EventArgs e)
        {
            // Same grid editor as EditAll, but with a one-item list holding the selected node's
            // data.
            G2DTreeNode<T> node = GetChildMenuNode();
            if (node != null)
            {
                List<object> dataList = new List<object>();
                dataList.Add(node.Data);

                try
                {
                    G2DDataGridEditor editor = new G2DDataGridEditor(dataList);
                    editor.ShowDialog();
                    if (editor.IsDataChanged)
                    {
                        RefreshData();
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message);
                }
            }
        }


        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Selects the clicked node for any mouse button, so the context menu handlers read the
            // node that was clicked; clicking a group clears the grid.
            treeView.SelectedNode = e.Node;
            if (e.Node is G2DTreeNode<T>)
            {
                G2DTreeNode<T> node = e.Node as G2DTreeNode<T>;
                // The data is wrapped in a G2DPropertyDescriptor instead of being assigned to the
                // grid directly.
                this.propertyGrid.SelectedObject = new G2DPropertyDescriptor(node.Data);
            }
            else
            {
                this.propertyGrid.SelectedObject = null;
            }
        }

        private void treeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // The dragged tree node itself is the drag data; DragEnter and DragDrop later ask for
            // it by type.
            treeView.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        private void treeView_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts a drag only when the data is a data node or a group of the exact requested
            // types; anything else shows the no-drop cursor.
            if (e.Data.GetDataPresent(typeof(G2DTreeNode<T>)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else if (e.Data.GetDataPresent(typeof(G2DTreeNodeGroup)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void treeView_DragOver(object sender, DragEventArgs e)
        {
            // The drag event gives screen coordinates, which must be converted to tree client
            // coordinates before a hit test.
            Point target = treeView.PointToClient(new Point(e.X, e.Y));
            TreeNode node = treeView.GetNodeAt(target);

            // Only a group under the cursor can take a drop; data nodes and empty space refuse it.
            if (node is G2DTreeNodeGroup)
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void treeView_DragDrop(object sender, DragEventArgs e)
        {
            Point target = treeView.PointToClient(new Point(e.X, e.Y));
            TreeNode node = treeView.GetNodeAt(target);

            if (node is G2DTreeNodeGroup)
            {
                // At most one of these lookups finds data, depending on whether a data node or a
                // group was dragged.
                G2DTreeNodeBase newNode = (G2DTreeNodeBase)e.Data.GetData(typeof(G2DTreeNode<T>));
                G2DTreeNodeBase newGroup = (G2DTreeNodeBase)e.Data.GetData(typeof(G2DTreeNodeGroup));

                if ((newNode == null) && (newGroup == null))
                {
                    MessageBox.Show("error");
                    return;
                }

                // A data node is detached from its old parent and added to the target group, then
                // selected.
                if (newNode != null)
                {
                    newNode.RemoveFromParent();
                    node.Nodes.Add(newNode);
                    treeView.SelectedNode = newNode;
                    return;
                }

                // Dropping a group onto itself does nothing.
                if (node == newGroup)
                {
                    return;
                }

                // The move is skipped when the target lies inside the dragged group (searched
                // recursively), since adding a group under its own descendant would make a cycle.
                if (!G2DTreeNodeBase.ContainsChild(newGroup, node, true))
                {
                    newGroup.RemoveFromParent();
                    node.Nodes.Add(newGroup);
                }
            }
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) //属性改变的处理事件
        {
            // Refreshes the edited node so the tree shows the changed values; groups are skipped
            // because the grid is cleared for them.
            G2DTreeNode<T> node = treeView.SelectedNode as G2DTreeNode<T>;
            if (node != null)
            {
                node.Refresh();
            }
        }

        /// <summary>
        /// Explicit IDataManager members forward to the typed methods above, returning T as object.
        /// </summary>
        object IDataManager.SelectedData
        {
            get { return GetSelectedData(); }
        }

        TreeNode IDataManager.TreeRoot
        {
            get { return TreeRoot; }
        }

        object IDataManager.GetNodeData(string id)
        {
            return GetNodeData(id);
        }

        object IDataManager.ShowSelectTemplateDialog(object obj)
        {
            return ShowSelectTemplateDialog(obj);
        }

        bool IDataManager.ShowSelectTemplateIDDialog(object obj, out int id)
        {
            return ShowSelectTemplateIDDialog(obj, out id);
        }
    }
}
