/*
 * Checks the editor's main window from the outside. Each test calls Ui.Init, puts template files
 * in place with Ui.Write or a file copy, and only then opens an Editor, so those templates are
 * already there when the window starts. Menu items are triggered through Ui.Click by their Chinese
 * captions, and any dialog replies are passed to Ui.Answer before the click that needs them, in
 * the order the dialogs come. Results are read from files under Ui.Data and Ui.Root, from the last
 * entry of Ui.Said, and from the template managers that GetTemplateManager returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonAI.Zone;
using CommonAI.Zone.EventTrigger;
using CommonAI.Zone.ZoneEditor;
using CommonLang.Concurrent;
using Xunit;

namespace CommonAIEditor.Tests
{
    /// <summary>The main window's menus: saving, checks, exports, language, resources, settings and closing.</summary>
    public class MenuTests
    {
        [Fact]
        public void SaveAllWritesDataConfigsTablesAndVersion()
        {
            Ui.Init();
            // GameFormula in the stubs lists every *.xls file of the data folder and writes a
            // .xcsv file beside it when saving, so this copy is what produces the data.xcsv
            // checked below.
            File.Copy(Ui.Bin + "/data.xls", Ui.Data + "/data.xls");
            var ev = new UnitEventTemplate() { ID = 4 };
            // Both events carry SerialNumber 3 on purpose: the last assertion expects the save to
            // leave them with different numbers.
            ev.Events.Add(new UnitEvent() { Name = "a", SerialNumber = 3 });
            ev.Events.Add(new UnitEvent() { Name = "b", SerialNumber = 3 });
            Ui.Write("unit_events", ev);
            Ui.Write("units", new UnitInfo() { ID = 1 });
            Editor editor = Ui.Open();
            Ui.Click(editor, "保存所有");
            // Each path is relative to the data folder, and f is passed as the message so a
            // failure names the file that is missing.
            foreach (string f in new[] { "config.xml", "config_ext.xml", "terrain_definition.xml", "unit_action_definition.xml", "units/1.xml", "units/list.txt", "units/md5.txt", "data.xcsv" })
                Assert.True(File.Exists(Ui.Data + "/" + f), f);
            string ver = File.ReadAllText(Ui.Data + "/ver.md5");
            // Backslashes are turned into slashes first, so the check holds whichever separator
            // the version file uses for the units folder.
            Assert.Contains("units/md5.txt", ver.Replace('\\', '/'));
            Assert.Contains("data.xcsv", ver);
            // The events are read back from the editor's template manager, not from disk, so the
            // renumbering must show in the data held in memory.
            var saved = editor.GetTemplateManager<UnitEventTemplate>().GetNodeData("4").Events;
            Assert.NotEqual(saved[0].SerialNumber, saved[1].SerialNumber);
        }

        /// <summary>
        /// Lost has an initializer of 5 but is marked NonSerialized. XmlSerializer ignores that
        /// attribute and writes 5, while a binary round trip skips the field and leaves 0, which is
        /// exactly the mismatch the next test expects.
        /// </summary>
        [Serializable]
        public class Drops : TemplateData
        {
            [NonSerialized]
            public int Lost = 5;
        }

        [Fact]
        public void SaveAndCheckPassesRoundTripsAndWritesConflictFilesOnAMismatch()
        {
            Ui.Init();
            Ui.Write("skills", new SkillTemplate() { ID = 2, Name = "s" });
            Editor editor = Ui.Open();
            Ui.Click(editor, "保存并检测");
            Assert.True(File.Exists(Ui.Data + "/ver.md5"));
            // A template with nothing unusual must save and check without writing any file named
            // *_conflict_*.
            Assert.Empty(Directory.GetFiles(Ui.Data, "*_conflict_*"));

            // Drops is registered with the shared message codec before a panel for it is built and
            // saved.
            TemplateManager.MessageCodec.RegistType(typeof(Drops));
            var panel = new DataManagerPanel<Drops>("drops", Ui.Data + "/drops", Ui.Root + "/.setting/drops", editor.Icons, "", "");
            // The node is added straight to the panel's root, bypassing the add menu, so the save
            // meets a Drops with ID 6.
            panel.TreeRoot.AddG2DNode(new CommonFroms.G2D.G2DTreeNode<Drops>(new Drops() { ID = 6 }), panel.TreeRoot);
            // The save is expected to throw with the binary mismatch text and to write two files
            // named from the folder and the ID. drops_conflict_6.src.txt holds the source value 5,
            // and drops_conflict_6.bin.txt holds the value read back, 0.
            Exception error = Assert.ThrowsAny<Exception>(() => panel.SaveAll(new AtomicInteger(0), true));
            Assert.Contains("二进制序列化不匹配", error.Message);
            Assert.Contains("<Lost>5</Lost>", File.ReadAllText(Ui.Data + "/drops_conflict_6.src.txt"));
            Assert.Contains("<Lost>0</Lost>", File.ReadAllText(Ui.Data + "/drops_conflict_6.bin.txt"));
        }

        [Fact]
        public void ExportAllPacksTheParentsDataAndCopiesItToTheRememberedFolder()
        {
            Ui.Init();
            Ui.Write("units", new UnitInfo() { ID = 1 });
            // The program folder is root/bin, so the data root is its parent; ResBuilder.exe runs in the working folder.
            string bin = Ui.Root + "/bin", target = Ui.Root + "/export", cwd = Environment.CurrentDirectory;
            Directory.CreateDirectory(bin);
            Directory.CreateDirectory(target);
            File.Copy(Ui.Bin + "/ResBuilder.exe", bin + "/ResBuilder.exe");
            // lastSave.cfg beside the program names the folder that the packed files end up in,
            // which is why e1.bin and ex.bin are looked for in target.
            File.WriteAllText(bin + "/lastSave.cfg", target);
            // The working folder is changed only around the click and restored in finally, so a
            // failing click cannot leave the process running in bin.
            Environment.CurrentDirectory = bin;
            try
            {
                Ui.Click(Ui.Open(), "导出所有配置");
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
            // e1.bin is a zip, and zip entry names are stored as plain text, so the entry
            // units/1.xml (category/file, as ResBuilder names it) can be found by reading the file
            // as text.
            Assert.Contains("units/1.xml", File.ReadAllText(target + "/e1.bin"));
            // ex.bin holds only the top-level xml files of the data folder, and only its existence
            // is checked.
            Assert.True(File.Exists(target + "/ex.bin"));
        }

        [Fact]
        public void LanguageFileReplacesTextsAndSkipsUnknownTemplates()
        {
            Ui.Init();
            Ui.Write("items", new ItemTemplate() { ID = 7, Name = "sword" });
            // The header is Type,ID,Field,Text. The first row renames item 7; the second names
            // item 8, which has no template and is expected to be skipped rather than created.
            File.WriteAllText(Ui.Root + "/lang.csv", "Type,ID,Field,Text\nItemTemplate,7,Name,长剑\nItemTemplate,8,Name,盾\n");
            Editor editor = Ui.Open();
            Ui.Answer(Ui.Pick(Ui.Root + "/lang.csv"));
            Ui.Click(editor, "载入语言文件");
            var items = editor.GetTemplateManager<ItemTemplate>();
            Assert.Equal("长剑", items.GetNodeData("7").Name);
            // The tree text takes the form (ID)Name, here (7)长剑, so loading the language must also
            // relabel the node.
            Assert.Equal("(7)长剑", items.TreeRoot.FindNode("7").Text);
            // A single template shows that the row for item 8 did not add one.
            Assert.Single(items.GetAllNode());
        }

        /// <summary>
        /// Sets up two files on disk and two units. Unit 1 uses res/a.png, unit 2 names res/c.png,
        /// which does not exist, and no unit refers to b.png, which gives one used, one unused and
        /// one missing file for the two tests below.
        /// </summary>
        static Editor WithResources()
        {
            Ui.Init();
            Directory.CreateDirectory(Ui.Root + "/res");
            File.WriteAllText(Ui.Root + "/res/a.png", "a");
            File.WriteAllText(Ui.Root + "/res/b.png", "b");
            Ui.Write("units", new UnitInfo() { ID = 1, FileName = "res/a.png" });
            Ui.Write("units", new UnitInfo() { ID = 2, FileName = "res/c.png" });
            return Ui.Open();
        }

        [Fact]
        public void UnusedResourcesReportCountsUsedUnusedAndMissing()
        {
            Editor editor = WithResources();
            Ui.Answer(Ui.Note);
            Ui.Click(editor, "检测无用资源");
            string said = Ui.Said.Last();
            Assert.Contains("已使用文件：1", said);
            Assert.Contains("未使用文件：1", said);
            Assert.Contains("缺失文件数：1", said);
            string report = File.ReadAllText(Ui.Root + "/resource_info.csv");
            // Files found on disk are listed with a leading slash, relative to the root, while the
            // missing file keeps the path written in the template, res/c.png, with no slash.
            Assert.Contains("已使用文件:,/res/a.png", report);
            Assert.Contains("未使用文件:,/res/b.png", report);
            Assert.Contains("缺失文件:,res/c.png", report);
        }

        [Fact]
        public void ExportResourcesCopiesDataAndUsedFilesButNeverIntoTheDataFolder()
        {
            Editor editor = WithResources();
            Directory.CreateDirectory(Ui.Root + "/export");
            // The first export gets only an OK reply and no folder choice, and nothing may end up
            // in a data folder nested inside the data folder.
            Ui.Answer(Ui.Ok);
            Ui.Click(editor, "导出资源");
            Assert.False(File.Exists(Ui.Data + "/data/units/1.xml"));
            // The second export picks the export folder. The data and the used res/a.png must be
            // copied there, but b.png, which no unit uses, must not be.
            Ui.Answer(Ui.Folder(Ui.Root + "/export"), Ui.Note);
            Ui.Click(editor, "导出资源");
            Assert.True(File.Exists(Ui.Root + "/export/data/units/1.xml"));
            Assert.True(File.Exists(Ui.Root + "/export/res/a.png"));
            Assert.False(File.Exists(Ui.Root + "/export/res/b.png"));
        }

        [Fact]
        public void CopyAsTextPutsTheSelectedIDOnTheClipboard()
        {
            Ui.Init();
            Ui.Write("units", new UnitInfo() { ID = 12 });
            Editor editor = Ui.Open();
            var units = editor.GetTemplateManager<UnitInfo>();
            Ui.Tab(editor, "单位").SelectedNode = units.TreeRoot.FindNode("12");
            Ui.Click(editor, "拷贝为文本");
            // Only the selected node's ID, 12, is expected on the clipboard, as plain text.
            Assert.Equal("12", Clipboard.GetText());
        }

        [Fact]
        public void GameAndExtendedParametersAreWrittenOnOK()
        {
            Ui.Init();
            Editor editor = Ui.Open();
            Ui.Answer(Ui.SetField("MaxPlayers", 3));
            Ui.Click(editor, "游戏参数");
            // The game parameters go to config.xml, and the extended parameters (the GameConfig
            // fields such as StartGold) go to config_ext.xml.
            Assert.Contains("<MaxPlayers>3</MaxPlayers>", File.ReadAllText(Ui.Data + "/config.xml"));
            Ui.Answer(Ui.SetField("StartGold", 77));
            Ui.Click(editor, "扩展参数");
            Assert.Contains("<StartGold>77</StartGold>", File.ReadAllText(Ui.Data + "/config_ext.xml"));
            // There is one reply for each of the next two clicks. The first sets StartGold to 999
            // and closes with 取消, and the second closes with 确定 and changes nothing. The file must
            // still hold 77, so the cancelled value is not saved by the later OK.
            Ui.Answer(Ui.SetField("StartGold", 999, "取消"), Ui.Press("确定"));
            Ui.Click(editor, "扩展参数");
            Ui.Click(editor, "扩展参数");
            Assert.Contains("<StartGold>77</StartGold>", File.ReadAllText(Ui.Data + "/config_ext.xml"));
        }

        [Fact]
        public void DefinitionsAreWrittenAndCancelKeepsThem()
        {
            Ui.Init();
            Editor editor = Ui.Open();
            Ui.Answer(Ui.Press("添加", "确定"));
            Ui.Click(editor, "定义地图块");
            Assert.Single(editor.TerrainDefinition.Brushes);
            Assert.Contains("<MapBlockBrush>", File.ReadAllText(Ui.Data + "/terrain_definition.xml"));
            // Adding a brush and then cancelling must leave the count at the one brush already
            // confirmed.
            Ui.Answer(Ui.Press("添加", "取消"));
            Ui.Click(editor, "定义地图块");
            Assert.Single(editor.TerrainDefinition.Brushes);
            // The reply fills the action dialog's first text box with run, then adds and confirms.
            Ui.Answer(f => { Ui.All<TextBox>(f).First().Text = "run"; Ui.Press("添加", "确定")(f); });
            Ui.Click(editor, "定义动作");
            Assert.Contains("<string>run</string>", File.ReadAllText(Ui.Data + "/unit_action_definition.xml"));
            // Reopening proves the action name is read back from unit_action_definition.xml and
            // not only kept in memory.
            editor = Ui.Reopen(editor);
            Assert.Equal("run", editor.UnitActionDefinition.ActionNames.Single());
        }

        [Fact]
        public void CloseAsksAndStoresTheTreeState()
        {
            Ui.Init();
            // The third argument places unit 1 in the group g under the 单位 tree, so it has a
            // parent group to expand.
            Ui.Write("units", new UnitInfo() { ID = 1 }, "单位/g/(1)");
            Editor editor = Ui.Open();
            editor.GetTemplateManager<UnitInfo>().TreeRoot.FindNode("1").Parent.Expand();
            // The first close is answered with Cancel and the window must stay open. The second,
            // answered with OK, closes it and must store the expanded group path 单位/g in the units
            // settings folder.
            Ui.Answer(Ui.Cancel);
            editor.Close();
            Assert.True(editor.Visible);
            Ui.Answer(Ui.Ok);
            editor.Close();
            Assert.False(editor.Visible);
            Assert.Contains("单位/g", File.ReadAllText(Ui.Root + "/.setting/units/tree_state.txt"));
        }
    }
}
