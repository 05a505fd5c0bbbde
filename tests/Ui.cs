using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonAI.Zone;
using CommonLang.Property;
using CommonLang.Xml;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CommonAIEditor.Tests
{
    /// <summary>Starts the editor in the test process on a data root of its own and answers its dialogs.</summary>
    static class Ui
    {
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
        public static readonly string Root = Bin + "/root";
        public static string Data { get { return Root + "/data"; } }
        static bool inited;
        static readonly Queue<Action<Form>> answers = new Queue<Action<Form>>();
        static readonly HashSet<Form> answered = new HashSet<Form>();
        static Timer timer;

        /// <summary>Runs the program's own start (Program.Main's first two steps) with data_root pointing at Root.</summary>
        public static void Init()
        {
            Reset();
            if (inited) return;
            inited = true;
            // The test's copy of App.config gets data_root as a path relative to the program folder (the test host's).
            string config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            string root = Uri.UnescapeDataString(new Uri(Application.StartupPath + "/").MakeRelativeUri(new Uri(Root)).ToString());
            File.WriteAllText(config, File.ReadAllText(config).Replace("key=\"data_root\" value=\"\"", "key=\"data_root\" value=\"" + root + "\""));
            // Mono's RefreshSection does nothing: drop its cached configuration instead.
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            system.GetType().GetField("cfg", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(system, null);
            ReflectionUtil.LoadDlls(new DirectoryInfo(Bin));
            EditorPlugin.Init();
        }

        /// <summary>Empties the data root and closes every window left open.</summary>
        public static void Reset()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            answers.Clear();
            // codec.txt is written once, when the program starts.
            if (Directory.Exists(Root))
            {
                foreach (string d in Directory.GetDirectories(Root)) Directory.Delete(d, true);
                foreach (string f in Directory.GetFiles(Root).Where(f => !f.EndsWith("codec.txt"))) File.Delete(f);
            }
            Directory.CreateDirectory(Data);
        }

        public static Editor Open()
        {
            Editor editor = new Editor();
            editor.Show();
            Application.DoEvents();
            return editor;
        }

        public static Editor Reopen(Editor old)
        {
            old.Dispose();
            Editor editor = new Editor();
            editor.Show();
            Application.DoEvents();
            return editor;
        }

        public static void Write(string category, TemplateData data, string path = null)
        {
            data.EditorPath = path ?? category + "/" + data;
            Directory.CreateDirectory(Data + "/" + category);
            using (FileStream fs = File.Create(Data + "/" + category + "/" + data.ID + ".xml")) XmlUtil.SaveToXML(fs, data, true);
        }

        /// <summary>Each action answers the next modal window that opens, in order.</summary>
        public static void Answer(params Action<Form>[] acts)
        {
            foreach (var a in acts) answers.Enqueue(a);
            if (timer == null)
            {
                timer = new Timer() { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    Form f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Modal && x.Visible && !answered.Contains(x) && !(x is CommonFroms.G2D.G2DProgressDialog));
                    if (f != null && answers.Count > 0)
                    {
                        answered.Add(f);
                        answers.Dequeue()(f);
                    }
                };
            }
            timer.Start();
        }

        public static Action<Form> Ok = f => f.DialogResult = DialogResult.OK;
        public static Action<Form> Cancel = f => f.DialogResult = DialogResult.Cancel;
        public static Action<Form> Type(string text)
        {
            return f => { All<TextBox>(f).First().Text = text; f.DialogResult = DialogResult.OK; };
        }
        /// <summary>Closes a message box with OK after keeping its text in Said.</summary>
        public static Action<Form> Note = f => { Said.Add(Text(f)); f.DialogResult = DialogResult.OK; };
        public static readonly List<string> Said = new List<string>();

        /// <summary>The text a window shows: its title, its controls' texts and its own string fields (a message box draws its text).</summary>
        public static string Text(Form f)
        {
            var fields = f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Where(x => x.FieldType == typeof(string)).Select(x => x.GetValue(f) as string);
            return f.Text + "|" + string.Join("|", fields) + "|" + string.Join("|", All<Control>(f).Select(c => c.Text));
        }

        public static IEnumerable<T> All<T>(Control c) where T : Control
        {
            foreach (Control sub in c.Controls)
            {
                if (sub is T) yield return (T)sub;
                foreach (T t in All<T>(sub)) yield return t;
            }
        }

        public static T Open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().LastOrDefault();
        }

        /// <summary>Clicks the menu entry with this text in the given menus, or in the editor's tool bar.</summary>
        public static void Click(Control owner, string text)
        {
            IEnumerable<ToolStrip> strips = owner is ToolStrip ? new[] { (ToolStrip)owner } : All<ToolStrip>(owner);
            ToolStripItem item = strips.SelectMany(s => Items(s.Items)).First(i => i.Text == text);
            item.PerformClick();
            Application.DoEvents();
        }

        static IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            foreach (ToolStripItem i in items)
            {
                yield return i;
                if (i is ToolStripDropDownItem)
                    foreach (var sub in Items(((ToolStripDropDownItem)i).DropDownItems)) yield return sub;
            }
        }

        /// <summary>Raises a protected event method (OnDragDrop, OnNodeMouseClick...) as the control would.</summary>
        public static void Raise(Control c, string method, EventArgs e)
        {
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
            Application.DoEvents();
        }

        /// <summary>Shows the tab with this text and returns its panel's tree.</summary>
        public static TreeView Tab(Editor editor, string text)
        {
            TabControl tabs = All<TabControl>(editor).First();
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(p => p.Text == text);
            Application.DoEvents();
            return All<TreeView>(tabs.SelectedTab).FirstOrDefault();
        }

        /// <summary>Selects the node as a click does and runs an entry of its context menu.</summary>
        public static void Menu(TreeNode node, string text)
        {
            node.TreeView.SelectedNode = node;
            Click(node.ContextMenuStrip, text);
        }

        /// <summary>The row of a property grid with this label, searched through every expanded level.</summary>
        public static GridItem GridItem(PropertyGrid grid, string label)
        {
            GridItem item = grid.SelectedGridItem;
            while (item.Parent != null) item = item.Parent;
            return Find(item, label);
        }

        static GridItem Find(GridItem item, string label)
        {
            if (item.Label == label) return item;
            foreach (GridItem sub in item.GridItems)
            {
                GridItem found = Find(sub, label);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>Picks a file in an open-file dialog.</summary>
        public static Action<Form> Pick(string file)
        {
            return f =>
            {
                All<ComboBox>(f).First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                ((Button)f.AcceptButton).PerformClick();
            };
        }

        /// <summary>Chooses a folder in a folder dialog (Mono's dialog window keeps its dialog in "owner").</summary>
        public static Action<Form> Folder(string path)
        {
            return f =>
            {
                var dialog = (FolderBrowserDialog)f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
                dialog.SelectedPath = path;
                f.DialogResult = DialogResult.OK;
            };
        }

        /// <summary>Presses the dialog's buttons with these texts, in order.</summary>
        public static Action<Form> Press(params string[] texts)
        {
            return f =>
            {
                foreach (string t in texts) All<Button>(f).First(b => b.Text == t).PerformClick();
            };
        }

        /// <summary>Edits a field in the dialog's property grid and presses OK (or the button named).</summary>
        public static Action<Form> SetField(string label, object value, string button = "确定")
        {
            return f =>
            {
                PropertyGrid grid = All<PropertyGrid>(f).First();
                GridItem item = GridItem(grid, label);
                item.PropertyDescriptor.SetValue(item.Parent.Value ?? grid.SelectedObject, value);
                Press(button)(f);
            };
        }

        /// <summary>Runs the built program in a folder of its own: bin/ holds the program, the folder is its data root. Files already in bin/ are kept.</summary>
        public static string RunExe(int seconds, params string[] args)
        {
            string dir = Root + "/bin";
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(Bin).Where(f => f.EndsWith(".dll") || f.EndsWith(".exe") || f.EndsWith(".config")))
                if (!File.Exists(dir + "/" + Path.GetFileName(f))) File.Copy(f, dir + "/" + Path.GetFileName(f));
            var p = Process.Start(new ProcessStartInfo("mono", "CommonAIEditor.exe " + string.Join(" ", args)) { WorkingDirectory = dir, UseShellExecute = false });
            bool exited = p.WaitForExit(seconds * 1000);
            if (!exited) p.Kill();
            return exited ? "exited" : "running";
        }
    }
}
