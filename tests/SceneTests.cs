/*
 * Each test builds template or resource files under Ui's data root, opens the Editor and drives it
 * through Ui: it raises protected event methods, clicks menu entries and queues answers for modal
 * dialogs. It then checks the windows left open, the files written or the template data held by
 * the editor. Ui.Answer must be queued before the action that shows the dialog, because the timer
 * answers modal windows as they appear. The Scene helper gives several tests a scene with ID 3
 * named "s" that is already selected. The tests run one at a time, as Ui's assembly attribute
 * sets, since they share one root and the application's open forms.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonAI.Zone;
using CommonAI.Zone.EventTrigger;
using CommonAI.Zone.ZoneEditor;
using CommonAIEditor.Scene;
using CommonAIEditor.Unit;
using CommonFroms.G2D.DataGrid;
using CommonLang.Xml;
using GameEditorPlugin.Win32.Editor;
using GameEditorPlugin.Win32.Runtime;
using GameEditorPluginServer.Server;
using Xunit;

namespace CommonAIEditor.Tests
{
    /// <summary>Scenes, their runs and path test, the resource tab, the unit event editor and the template pickers.</summary>
    public class SceneTests
    {
        /// <summary>
        /// Writes scene 3, opens the editor and selects the scene's node on its tab, so that the
        /// node's context menu and double-click act on that scene. The editor is handed back
        /// through the out parameter.
        /// </summary>
        static TreeNode Scene(out Editor editor)
        {
            Ui.Init();
            Ui.Write("scenes", new SceneData() { ID = 3, Name = "s" });
            editor = Ui.Open();
            TreeNode node = editor.GetTemplateManager<SceneData>().TreeRoot.FindNode("3");
            Ui.Tab(editor, "场景").SelectedNode = node;
            return node;
        }

        /// <summary>
        /// Runs the scene with recording and closes the runtime window it opens, then returns the
        /// single .rec file in Root. Single throws if the run wrote none or several; Ui.Init clears
        /// Root's files, except codec.txt, before each test.
        /// </summary>
        static string Record(TreeNode scene)
        {
            Ui.Menu(scene, "运行并录制战报(Win32)");
            Ui.Open<FormRuntimeGameLocal>().Close();
            return Directory.GetFiles(Ui.Root, "*.rec").Single();
        }

        [Fact]
        public void ABattleRecordPlaysItsScene()
        {
            Editor editor;
            string rec = Record(Scene(out editor));
            // Ui.Pick types the record's path into the open-file dialog and presses its accept
            // button once the click below shows that dialog.
            Ui.Answer(Ui.Pick(rec));
            Ui.Click(editor, "播放战报(Win32)");
            // The replay title is expected to carry the scene as "(ID)Name", here "(3)s".
            Assert.Contains("(3)s", Ui.Open<FormRuntimeGameReplay>().Text);
        }

        [Fact]
        public void ResourceTabListsAcceptedFilesAndViewsThem()
        {
            Ui.Init();
            Directory.CreateDirectory(Ui.Root + "/res");
            // x.txt is written next to a.png so that the tree's single entry shows a file of
            // another type is left out.
            File.WriteAllText(Ui.Root + "/res/a.png", "a");
            File.WriteAllText(Ui.Root + "/res/x.txt", "x");
            Editor editor = Ui.Open();
            TreeView tree = Ui.Tab(editor, "资源");
            // The tab's first root holds exactly one child, the res folder, and that folder holds
            // only a.png.
            TreeNode res = tree.Nodes[0].Nodes.Cast<TreeNode>().Single();
            Assert.Equal("a.png", res.Nodes.Cast<TreeNode>().Single().Text);
            ListView list = Ui.All<ListView>(editor).First();
            // The same file node is dropped twice. One item is left after deleting the selected
            // first one, so each drop added an item, even for the same file.
            for (int i = 0; i < 2; i++)
                Ui.Raise(list, "OnDragDrop", new DragEventArgs(new DataObject(res.Nodes[0]), 0, 0, 0, DragDropEffects.Move, DragDropEffects.Move));
            list.Items[0].Selected = true;
            Ui.Click(editor, "删除选中的");
            Assert.Single(list.Items.Cast<ListViewItem>());
            Ui.Click(editor, "查看");
            // The window opened last, the viewer, is expected to report one file in its title,
            // matching the one item left.
            Assert.Contains("1 file", Application.OpenForms.Cast<Form>().Last().Text);
            Ui.Click(editor, "清除");
            Assert.Empty(list.Items);
        }

        [Fact]
        public void UnitEventEditorEditsEventsAndKeepsTheTreeLayout()
        {
            Ui.Init();
            var data = new UnitEventTemplate() { ID = 4 };
            data.Events.Add(new UnitEvent() { Name = "a" });
            data.Events.Add(new UnitEvent() { Name = "b" });
            Ui.Write("unit_events", data);
            Editor editor = Ui.Open();
            TreeNode node = editor.GetTemplateManager<UnitEventTemplate>().TreeRoot.FindNode("4");
            Ui.Tab(editor, "单位事件").SelectedNode = node;
            // A double-click on the node opens its UnitEventEditor, which is then taken as the
            // last one of that type open.
            Ui.Raise(node.TreeView, "OnNodeMouseDoubleClick", new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
            UnitEventEditor events = Ui.Open<UnitEventEditor>();
            // Adding appends a third event, which the saved names below show as 事件1 after a and b.
            Ui.Click(events, "添加");
            TreeView tree = Ui.All<TreeView>(events).First();
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().First(n => n.Text == "a");
            GridItem next = Ui.GridItem(Ui.All<PropertyGrid>(events).First(), "NextEvent");
            // Event a is selected first, so the value picked for NextEvent lands on it. List index
            // 1 is expected to be b, as the GetEvent("a") assertion checks.
            Ui.Answer(f => { Ui.All<ListBox>(f).First().SelectedIndex = 1; f.DialogResult = DialogResult.OK; });
            next.PropertyDescriptor.SetValue(null, ((UITypeEditor)next.PropertyDescriptor.GetEditor(typeof(UITypeEditor))).EditValue(null, null, ""));
            // The checks after Close expect the edited events to be back in the template manager,
            // and the tree layout to be saved under .setting.
            events.Close();
            var saved = editor.GetTemplateManager<UnitEventTemplate>().GetNodeData("4");
            Assert.Equal(new[] { "a", "b", "事件1" }, saved.Events.Select(e => e.Name).ToArray());
            Assert.Equal("b", saved.GetEvent("a").NextEvent);
            // The saved layout file must already name the new event, not just a and b.
            Assert.Contains("事件1", File.ReadAllText(Ui.Root + "/.setting/unit_events/4.tree"));
        }

        [Fact]
        public void SceneEditorAddsRegionsAndEventsAndSavesTheScene()
        {
            Editor editor;
            TreeNode node = Scene(out editor);
            Ui.Raise(node.TreeView, "OnNodeMouseDoubleClick", new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
            SceneEditor scene = Ui.Open<SceneEditor>();
            EditorDisplayPanel panel = Ui.All<EditorDisplayPanel>(scene).First();
            // A double-click at (30,40) on the display panel adds the first region, named 区域1.
            Ui.Raise(panel, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 30, 40, 0));
            Assert.Equal("区域1", scene.Data.Regions.Single().Name);
            // Press at (32,42), move to (52,62) and release drags the region by 20 on each axis.
            // Its X goes from the double-click's 30 to 30 + 20 = 50.
            Ui.Raise(panel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 32, 42, 0));
            Ui.Raise(panel, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 52, 62, 0));
            Ui.Raise(panel, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 52, 62, 0));
            Assert.Equal(50, scene.Data.Regions[0].X);
            PropertyGrid grid = Ui.All<PropertyGrid>(scene).First();
            // The property grid follows the drag and shows X as the float 50.
            Assert.Equal(50f, Ui.GridItem(grid, "X").Value);
            // A press at (300,300), away from the region, is expected to select the scene itself,
            // whose grid has an XCount row.
            Ui.Raise(panel, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 300, 300, 0));
            Assert.NotNull(Ui.GridItem(grid, "XCount"));
            Ui.Click(scene, "事件");
            SceneEventEditor events = Ui.Open<SceneEventEditor>();
            Ui.Click(events, "添加");
            GridItem region = Ui.GridItem(Ui.All<PropertyGrid>(events).First(), "RegionName");
            // RegionName's picker lists the scene's regions, and index 0 is its only one, 区域1.
            Ui.Answer(f => { Ui.All<ListBox>(f).First().SelectedIndex = 0; f.DialogResult = DialogResult.OK; });
            region.PropertyDescriptor.SetValue(null, ((UITypeEditor)region.PropertyDescriptor.GetEditor(typeof(UITypeEditor))).EditValue(null, null, ""));
            events.Close();
            // Saving writes data/scenes/3.xml, which must hold both the region's name and the
            // event's reference to it.
            Ui.Click(scene, "保存");
            string xml = File.ReadAllText(Ui.Data + "/scenes/3.xml");
            Assert.Contains("<RegionName>区域1</RegionName>", xml);
            Assert.Contains("<Name>区域1</Name>", xml);
        }

        [Fact]
        public void RunsOpenTheirWindowsOnTheScene()
        {
            Editor editor;
            TreeNode node = Scene(out editor);
            Ui.Menu(node, "运行(GamePlugin)");
            Assert.Contains("(3)s", Ui.Open<FormRuntimeGameLocal>().Text);
            Ui.Menu(node, "运行(Win32)");
            Ui.Menu(node, "运行(Win32)服务器");
            Assert.Contains("(3)s", Ui.Open<FormServer>().Text);
            // The GamePlugin run and the Win32 run each leave a FormRuntimeGameLocal open, hence
            // two. The server entry opens a FormServer instead.
            Assert.Equal(2, Application.OpenForms.OfType<FormRuntimeGameLocal>().Count());
            // Record opens and closes a third runtime window, and it needs only one .rec file,
            // which this test has not yet written.
            Assert.EndsWith(".rec", Record(node));
        }

        [Fact]
        public void PathTestGoesAroundBlockedCellsOrSaysThereIsNone()
        {
            Ui.Init();
            var terrain = new TerrainDefinitionMap();
            terrain.Brushes.Add(new TerrainDefinitionMap.MapBlockBrush() { Value = 1, IsBlock = true });
            // Brush value 1 is the blocking one, so in the 3 by 3 Terrain the cells at indexes 1
            // and 4 are blocked and every other cell is open.
            using (var fs = File.Create(Ui.Data + "/terrain_definition.xml")) XmlUtil.SaveToXML(fs, terrain, true);
            Ui.Write("scenes", new SceneData() { ID = 3, XCount = 3, YCount = 3, Terrain = new[] { 0, 1, 0, 0, 1, 0, 0, 0, 0 } });
            Editor editor = Ui.Open();
            var scenes = editor.GetTemplateManager<SceneData>();
            Ui.Tab(editor, "场景");
            Ui.Menu(scenes.TreeRoot.FindNode("3"), "测试寻路");
            FormAstar astar = Ui.Open<FormAstar>();
            Panel grid = Ui.All<Panel>(astar).First();
            Label status = Ui.All<Label>(astar).First();
            Ui.Raise(grid, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 8, 8, 0));
            Ui.Raise(grid, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 40, 8, 0));
            Assert.Contains("7", status.Text);
            // The scene's template data is changed in place while the path test window stays open.
            // With index 7 also blocked, the same two clicks must report that no path was found.
            scenes.GetNodeData("3").Terrain[7] = 1;
            Ui.Raise(grid, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 8, 8, 0));
            Ui.Raise(grid, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 40, 8, 0));
            Assert.Equal("没有找到路径", status.Text);
        }

        [Fact]
        public void TemplateIDFieldsPickFromTheCategory()
        {
            Ui.Init();
            Ui.Write("units", new UnitInfo() { ID = 5, Name = "u" });
            // Opening the editor loads the unit written above, which the template picker then
            // lists. The returned window is not used.
            Ui.Open();
            var start = new PlayerStartAbilityData();
            // Wrapping the ability in G2DPropertyDescriptor gives TestActorTemplateID its template
            // picker. The answer below expands the picker's tree and chooses the node "(5)u" under
            // its first root.
            PropertyDescriptor field = TypeDescriptor.GetProperties(new G2DPropertyDescriptor(start))["TestActorTemplateID"];
            Ui.Answer(f =>
            {
                TreeView tree = Ui.All<TreeView>(f).First();
                tree.ExpandAll();
                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "(5)u");
                f.DialogResult = DialogResult.OK;
            });
            field.SetValue(start, ((UITypeEditor)field.GetEditor(typeof(UITypeEditor))).EditValue(null, null, 0));
            Assert.Equal(5, start.TestActorTemplateID);
        }
    }
}
