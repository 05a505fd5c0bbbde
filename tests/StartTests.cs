/*
 * Checks startup, both in the test process and as a separate mono process. It covers add-in
 * loading, codec.txt, the tab order, grouping of templates by their editor path, and the auto and
 * genlanguage arguments that save and then exit.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonAI.Zone;
using Xunit;

namespace CommonAIEditor.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsAddInsWritesCodecAndShowsTreesInGroups()
        {
            Ui.Init();
            // The third argument is the template's tree path, and its middle segment is expected
            // to become the group node above the unit.
            Ui.Write("units", new UnitInfo() { ID = 1, Name = "hero" }, "单位/英雄/(1)hero");
            Editor editor = Ui.Open();
            Assert.Contains("UnitInfo", File.ReadAllText(Ui.Root + "/codec.txt"));
            Assert.Equal("GamePlugin", EditorPlugin.CurrentPlugin.Name);
            Assert.Equal(new[] { "场景", "单位", "技能", "法术", "BUFF", "物品", "单位触发器", "单位事件", "资源" },
                Ui.All<TabControl>(editor).First().TabPages.Cast<TabPage>().Select(p => p.Text).ToArray());
            TreeNode node = editor.GetTemplateManager<UnitInfo>().TreeRoot.FindNode("1");
            Assert.Equal("英雄", node.Parent.Text);
        }

        [Fact]
        public void AutoSavesEverythingAndExits()
        {
            Ui.Init();
            Ui.Write("units", new UnitInfo() { ID = 1, Name = "hero" });
            // With "auto" the program must save and exit within 60 seconds. Without "genlanguage"
            // it writes no language.csv.
            Assert.Equal("exited", Ui.RunExe(60, "auto"));
            Assert.True(File.Exists(Ui.Data + "/ver.md5"));
            Assert.True(File.Exists(Ui.Data + "/units/1.xml"));
            Assert.False(File.Exists(Ui.Root + "/language.csv"));
            // With no edit_plugin setting the program still starts, on the built-in Win32 plugin.
            File.Delete(Ui.Data + "/ver.md5");
            string config = Ui.Root + "/bin/CommonAIEditor.exe.config";
            // RunExe keeps files already in bin/, so the second run uses this edited config.
            File.WriteAllText(config, File.ReadAllText(config).Replace("key=\"edit_plugin\" value=\"GamePlugin.dll\"", "key=\"edit_plugin\" value=\"\""));
            Assert.Equal("exited", Ui.RunExe(60, "auto"));
            Assert.True(File.Exists(Ui.Data + "/ver.md5"));
        }

        [Fact]
        public void GenLanguageWritesTheTemplatesTexts()
        {
            Ui.Init();
            Ui.Write("items", new ItemTemplate() { ID = 7, Name = "长剑" });
            // Adding "genlanguage" is expected to write the templates' texts, here the item name,
            // to language.csv before exiting.
            Assert.Equal("exited", Ui.RunExe(60, "auto", "genlanguage"));
            Assert.Contains("长剑", File.ReadAllText(Ui.Root + "/language.csv"));
        }
    }
}
