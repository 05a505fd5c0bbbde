/*
 * Hosts a form that lists events as root nodes of a tree, with a property grid on the selected
 * node. The subclass supplies the events through LoadEventDataNodes when the form loads and makes
 * new ones through CreateEventDataNode. It also gives the grid its adapters through
 * CreatePropertyAdapters and receives the tree's current events, in tree order, through OnSave
 * when Save is called. SaveTreeInfo and LoadTreeInfo persist node order and expanded state as XML.
 * LoadTreeInfo only reorders nodes already in the tree, so it has to run after the data is loaded.
 */
using CommonAI.Zone.EventTrigger;
using CommonFroms.G2D.DataGrid;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace CommonAIEditor.EventEditor
{
    /// <summary>
    /// A tree of events with add and delete, and a property grid on the selected event. Subclasses
    /// supply the events and write them back.
    /// </summary>
    public abstract class EventEditor : Form
    {
        /// <summary>
        /// Only root nodes are used; every node's Tag is the IEventDataNode it shows, and
        /// GetEvents, SaveTreeInfo and LoadTreeInfo all cast that Tag back.
        /// </summary>
        private readonly TreeView treeView = new TreeView();
        private readonly G2DPropertyGrid propertyGrid = new G2DPropertyGrid();

        /// <summary>
        /// Raised after all loaded events are in the tree, so handlers see the full list.
        /// </summary>
        public event Action<EventEditor> OnDataLoaded;
        /// <summary>
        /// Raised only after OnSave returns; if OnSave throws, it is not raised.
        /// </summary>
        public event Action<EventEditor> OnDataSaved;

        public abstract List<IEventDataNode> LoadEventDataNodes();
        public abstract void OnSave(List<IEventDataNode> events);
        public abstract IEventDataNode CreateEventDataNode();
        public abstract IG2DPropertyAdapter[] CreatePropertyAdapters();

        // Controls are built here; the data is loaded on Load, after the subclass constructor ran.
        public EventEditor()
        {
            this.Font = Editor.EditorFont;
            this.Size = new Size(800, 600);

            ToolStrip tools = new ToolStrip();
            tools.Items.Add("添加", null, btn_Add_Click);
            tools.Items.Add("删除", null, btn_Delete_Click);

            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            treeView.Dock = DockStyle.Fill;
            // Keeps the selected node highlighted while focus is in the property grid, so it stays
            // clear which event is being edited.
            treeView.HideSelection = false;
            treeView.AfterSelect += treeView_AfterSelect;
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.PropertyValueChanged += propertyGrid_PropertyValueChanged;
            split.Panel1.Controls.Add(treeView);
            split.Panel2.Controls.Add(propertyGrid);
            // The split is added before the tool strip because WinForms lays out docked controls
            // starting from the last added; the Top-docked tool strip takes its strip first and
            // the Fill split gets the rest, while swapping them would put the split under the tool
            // strip.
            this.Controls.Add(split);
            this.Controls.Add(tools);
            this.Load += EventEditor_Load;
        }

        private void EventEditor_Load(object sender, EventArgs e)
        {
            // Each event becomes one root node, in the order the subclass returned.
            foreach (IEventDataNode data in LoadEventDataNodes())
            {
                treeView.Nodes.Add(CreateNode(data));
            }
            if (OnDataLoaded != null)
            {
                OnDataLoaded(this);
            }
        }

        private TreeNode CreateNode(IEventDataNode data)
        {
            // The node text is the name at this moment; only propertyGrid_PropertyValueChanged
            // refreshes it later.
            TreeNode node = new TreeNode(data.Name);
            node.Tag = data;
            return node;
        }

        private List<IEventDataNode> GetEvents()
        {
            // Reads the events from the tree, so the order follows the tree (including any
            // LoadTreeInfo reordering), deleted nodes are gone and added ones are included.
            return treeView.Nodes.Cast<TreeNode>().Select(n => (IEventDataNode)n.Tag).ToList();
        }

        public void Save()
        {
            OnSave(GetEvents());
            if (OnDataSaved != null)
            {
                OnDataSaved(this);
            }
        }

        /// <summary>Writes the tree's order (by event name) and expanded state as child elements.</summary>
        protected void SaveTreeInfo(XmlElement root)
        {
            foreach (TreeNode node in treeView.Nodes)
            {
                XmlElement e = root.OwnerDocument.CreateElement("event");
                e.SetAttribute("name", ((IEventDataNode)node.Tag).Name);
                // IsExpanded.ToString() gives "True" or "False", the same text LoadTreeInfo
                // compares with true.ToString().
                e.SetAttribute("expanded", node.IsExpanded.ToString());
                root.AppendChild(e);
            }
        }

        /// <summary>Puts the named events first, in the saved order; events not named keep their order after them.</summary>
        protected void LoadTreeInfo(XmlElement root)
        {
            List<TreeNode> rest = treeView.Nodes.Cast<TreeNode>().ToList();
            List<TreeNode> sorted = new List<TreeNode>();
            List<TreeNode> expanded = new List<TreeNode>();
            foreach (XmlElement e in root.SelectNodes("event"))
            {
                // Searches only nodes not yet placed, so with two events of the same name, two
                // saved elements with that name take them in tree order and a third is skipped.
                TreeNode node = rest.Find(n => ((IEventDataNode)n.Tag).Name == e.GetAttribute("name"));
                if (node != null)
                {
                    rest.Remove(node);
                    sorted.Add(node);
                    // Any value other than exactly "True" counts as collapsed.
                    if (e.GetAttribute("expanded") == true.ToString())
                    {
                        expanded.Add(node);
                    }
                }
            }
            // Example: a tree A, B, C with saved elements C, X, A becomes C, A, B; X matches
            // nothing and is dropped.
            sorted.AddRange(rest);
            // The same node objects, with their Tags, are put back in the new order.
            treeView.Nodes.Clear();
            treeView.Nodes.AddRange(sorted.ToArray());
            expanded.ForEach(n => n.Expand());
        }

        private void btn_Add_Click(object sender, EventArgs e)
        {
            IEventDataNode data = CreateEventDataNode();
            // A new event gets the first free name 事件1, 事件2, ...
            List<IEventDataNode> events = GetEvents();
            int i = 1;
            // Names are compared across the whole tree. Example: with 事件1 and 事件3 present, i stops
            // at 2.
            while (events.Exists(ev => ev.Name == "事件" + i))
            {
                i++;
            }
            // Sets the name through reflection on a public field named Name of the object's
            // runtime type, before the node is made, so the node text shows it.
            data.GetType().GetField("Name").SetValue(data, "事件" + i);
            TreeNode node = CreateNode(data);
            treeView.Nodes.Add(node);
            // Selecting the node raises AfterSelect, which opens it in the property grid.
            treeView.SelectedNode = node;
        }

        private void btn_Delete_Click(object sender, EventArgs e)
        {
            if (treeView.SelectedNode != null)
            {
                // Only the tree holds the events, so removing the node also removes the event from
                // what Save passes to OnSave.
                treeView.SelectedNode.Remove();
                // Clears the grid so it no longer edits the removed event.
                propertyGrid.SelectedObject = null;
            }
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Builds a new descriptor, with fresh adapters from the subclass, around the node's
            // own event object on every selection.
            propertyGrid.SelectedObject = new G2DPropertyDescriptor(e.Node.Tag, CreatePropertyAdapters());
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            if (treeView.SelectedNode != null)
            {
                // Any property change re-reads the name, so renaming an event in the grid updates
                // its node text.
                treeView.SelectedNode.Text = ((IEventDataNode)treeView.SelectedNode.Tag).Name;
            }
        }
    }
}
