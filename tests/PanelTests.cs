/*
 * Checks the template trees through their context menus and tree events, with Units giving each
 * test a new editor that holds only the units it names. Menu items are run by caption with Ui.Menu
 * on a chosen node, and dialog replies are passed to Ui.Answer first. A refused action is checked
 * through the last entry of Ui.Said and by the tree keeping its old state. Where no menu exists,
 * the tests pass the names of protected WinForms handlers, such as OnNodeMouseClick or OnDragDrop,
 * to Ui.Raise together with the event arguments a real click or drop would carry.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonAI.Zone;
using CommonFroms.G2D;
using Xunit;

namespace CommonAIEditor.Tests
{
    /// <summary>The template trees: add, groups, IDs, copies, deletes, edits, balance and drag and drop.</summary>
    public class PanelTests
    {
        /// <summary>
        /// Writes the given units, opens the editor and returns its units panel. The editor is
        /// handed back through out because some tests need it for the save menu or a reopen.
        /// </summary>
        static DataManagerPanel<UnitInfo> Units(out Editor editor, params UnitInfo[] units)
        {
            Ui.Init();
            foreach (UnitInfo u in units) Ui.Write("units", u);
            editor = Ui.Open();
            Ui.Tab(editor, "单位");
            return editor.GetTemplateManager<UnitInfo>();
        }

        [Fact]
        public void AddTemplateRefusesAUsedID()
        {
            Editor editor;
            var units = Units(out editor);
            Ui.Answer(Ui.Type("1001"));
            Ui.Menu(units.TreeRoot, "添加 单位");
            Assert.NotNull(units.TreeRoot.FindNode("1001"));
            // A second add with the same ID 1001 must bring a message containing 无法添加 and leave a
            // single node.
            Ui.Answer(Ui.Type("1001"), Ui.Note);
            Ui.Menu(units.TreeRoot, "添加 单位");
            Assert.Contains("无法添加", Ui.Said.Last());
            Assert.Single(units.GetAllNode());
        }

        [Fact]
        public void GroupsAreKeptAfterSaveAndRestart()
        {
            Editor editor;
            var units = Units(out editor);
            Ui.Answer(Ui.Type("组1"));
            Ui.Menu(units.TreeRoot, "添加过滤器");
            // The new group is the root's only child, so Single picks it out.
            TreeNode group = units.TreeRoot.Nodes.Cast<TreeNode>().Single();
            Ui.Answer(Ui.Type("5"));
            Ui.Menu(group, "添加 单位");
            Ui.Answer(Ui.Type("组2"));
            Ui.Menu(group, "重命名");
            Ui.Click(editor, "保存所有");
            // After saving and reopening, unit 5's parent must carry the new name 组2, so both the
            // group and its rename are stored, not only the template.
            editor = Ui.Reopen(editor);
            Assert.Equal("组2", editor.GetTemplateManager<UnitInfo>().TreeRoot.FindNode("5").Parent.Text);
        }

        [Fact]
        public void SetIDRefusesAConflict()
        {
            Editor editor;
            var units = Units(out editor, new UnitInfo() { ID = 1 }, new UnitInfo() { ID = 3 });
            Ui.Answer(Ui.Type("2"));
            // Unit 1 moves to the free ID 2. Unit 3 then asks for 2, which is now taken, and must
            // be refused and keep its own node.
            Ui.Menu(units.TreeRoot.FindNode("1"), "设置ID");
            Assert.Equal(2, units.GetNodeData("2").ID);
            Ui.Answer(Ui.Type("2"), Ui.Note);
            Ui.Menu(units.TreeRoot.FindNode("3"), "设置ID");
            Assert.Contains("无法重设ID，有冲突！", Ui.Said.Last());
            Assert.NotNull(units.TreeRoot.FindNode("3"));
        }

        [Fact]
        public void DuplicateCopiesBesideTheOriginal()
        {
            Editor editor;
            var units = Units(out editor, new UnitInfo() { ID = 1, Name = "a" }, new UnitInfo() { ID = 2 });
            // One copy takes three replies. ID 2 already exists, so a note containing 2 已存在！
            // appears, and 9 is then accepted as the copy's ID.
            Ui.Answer(Ui.Type("2"), Ui.Note, Ui.Type("9"));
            Ui.Menu(units.TreeRoot.FindNode("1"), "复制");
            Assert.Contains("2 已存在！", Ui.Said.Last());
            var copy = units.TreeRoot.FindNode("9");
            Assert.Equal("a", copy.Data.Name);
            // NotSame on Attack shows the copy owns its own sub-object, so editing one unit's
            // attack cannot change the other.
            Assert.NotSame(units.GetNodeData("1").Attack, copy.Data.Attack);
            // The copy must land in the same parent as the original, not at the root.
            Assert.Same(units.TreeRoot.FindNode("1").Parent, copy.Parent);
        }

        [Fact]
        public void DeleteRemovesTheFileOnSave()
        {
            Editor editor;
            var units = Units(out editor, new UnitInfo() { ID = 1 });
            Ui.Answer(Ui.Ok);
            Ui.Menu(units.TreeRoot.FindNode("1"), "删除");
            // The node leaves the tree right away, and the file is checked only after 保存所有.
            Assert.Null(units.TreeRoot.FindNode("1"));
            Ui.Click(editor, "保存所有");
            Assert.False(File.Exists(Ui.Data + "/units/1.xml"));
        }

        [Fact]
        public void ClickShowsFieldsAndAnEditRefreshesTheTree()
        {
            Editor editor;
            var units = Units(out editor, new UnitInfo() { ID = 1, Name = "a" });
            var node = units.TreeRoot.FindNode("1");
            Ui.Raise(node.TreeView, "OnNodeMouseClick", new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
            PropertyGrid grid = Ui.All<PropertyGrid>(units).First();
            GridItem name = Ui.GridItem(grid, "Name");
            Assert.Equal("a", name.Value);
            // The value is set through the property descriptor and the change event is then raised
            // by hand, as the grid would do after an edit, and the node text must follow as (1)b.
            name.PropertyDescriptor.SetValue(node.Data, "b");
            Ui.Raise(grid, "OnPropertyValueChanged", new PropertyValueChangedEventArgs(name, "a"));
            Assert.Equal("(1)b", node.Text);
            // Damage belongs to the unit's AttackProp, so its row shows that nested fields are
            // listed in the grid as well.
            Assert.NotNull(Ui.GridItem(grid, "Damage"));
            grid.Refresh();
            Assert.Equal("b", Ui.GridItem(grid, "Name").Value);
        }

        [Fact]
        public void DataGridEditsMarkTheDataChanged()
        {
            Editor editor;
            var units = Units(out editor, new UnitInfo() { ID = 1, Name = "a" });
            Ui.Answer(f =>
            {
                // The reply edits the Name cell of the first row in the dialog's first grid and
                // closes the form without pressing any button. The change must still reach the
                // data and the node text.
                DataGridView grid = Ui.All<DataGridView>(f).First();
                grid.Rows[0].Cells["Name"].Value = "b";
                f.Close();
            });
            Ui.Menu(units.TreeRoot.FindNode("1"), "编辑");
            Assert.Equal("b", units.GetNodeData("1").Name);
            Assert.Equal("(1)b", units.TreeRoot.FindNode("1").Text);
        }

        [Fact]
        public void BalanceSharesEqualSubObjects()
        {
            Editor editor;
            // Units 1 and 2 have equal attacks (Damage 5) held in separate objects, and unit 3 has
            // a different one (Damage 6).
            var units = Units(out editor, new UnitInfo() { ID = 1, Attack = new AttackProp() { Damage = 5 } },
                new UnitInfo() { ID = 2, Attack = new AttackProp() { Damage = 5 } }, new UnitInfo() { ID = 3, Attack = new AttackProp() { Damage = 6 } });
            // With Cancel, nothing is shared yet.
            Ui.Answer(Ui.Press("Cancel"));
            Ui.Menu(units.TreeRoot, "配平数据");
            Assert.NotSame(units.GetNodeData("1").Attack, units.GetNodeData("2").Attack);
            // With OK, units 1 and 2 end up holding one and the same AttackProp, unit 3 keeps its
            // own, and the message reports 1 for that pair.
            Ui.Answer(Ui.Ok, Ui.Note);
            Ui.Menu(units.TreeRoot, "配平数据");
            Assert.Same(units.GetNodeData("1").Attack, units.GetNodeData("2").Attack);
            Assert.NotSame(units.GetNodeData("1").Attack, units.GetNodeData("3").Attack);
            Assert.Contains("1个数据已配平", Ui.Said.Last());
        }

        [Fact]
        public void DragMovesIntoGroupsButNeverIntoItsOwnDescendant()
        {
            Editor editor;
            var units = Units(out editor, new UnitInfo() { ID = 1 });
            var outer = units.TreeRoot.AddG2DGroup("outer");
            var inner = outer.AddG2DGroup("inner");
            // Expanding makes every node visible, so each group has on-screen Bounds for Drop to
            // aim at.
            units.TreeRoot.ExpandAll();
            Drop(units.TreeRoot.FindNode("1"), inner);
            Assert.Same(inner, units.TreeRoot.FindNode("1").Parent);
            // Dropping outer onto inner, its own child, must be refused, and outer stays under the
            // root.
            Drop(outer, inner);
            Assert.Same(units.TreeRoot, outer.Parent);
            // Moving inner up to the root is allowed.
            Drop(inner, units.TreeRoot);
            Assert.Same(units.TreeRoot, inner.Parent);
        }

        /// <summary>
        /// Aims 2 pixels inside the target's top-left corner and converts that point to screen
        /// coordinates, since DragEventArgs carries screen X and Y. The dragged node travels in a
        /// DataObject, with Move as both the allowed and the chosen effect.
        /// </summary>
        static void Drop(TreeNode dragged, TreeNode target)
        {
            TreeView tree = target.TreeView;
            Point p = tree.PointToScreen(new Point(target.Bounds.X + 2, target.Bounds.Y + 2));
            Ui.Raise(tree, "OnDragDrop", new DragEventArgs(new DataObject(dragged), 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.Move));
        }
    }
}
