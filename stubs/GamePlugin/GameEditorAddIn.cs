// Stand-in for the game's add-in (host code): the engine's editor add-in; scenes and runs go to the default Win32 add-in.
using System;
using System.IO;
using System.Windows.Forms;
using GameEditorPlugin;
using GameEditorPlugin.Utils;

namespace GamePlugin
{
    public class GameEditorAddIn : IGameEditorPlugin
    {
        private static readonly string[] resourceExts = { ".png", ".jpg", ".bmp", ".wav", ".ogg", ".fbx", ".prefab" };

        public string Name
        {
            get { return "GamePlugin"; }
        }
        public string PluginDLL { get; set; }
        public string DataRoot { get; set; }

        public ISceneEditorPlugin CreateScenePlugin(IGameEditorPlugin d)
        {
            return d.CreateScenePlugin(d);
        }

        public bool AcceptResource(IGameEditorPlugin d, string filename)
        {
            return Array.IndexOf(resourceExts, Path.GetExtension(filename).ToLower()) >= 0;
        }

        /// <summary>A plain viewer window listing the files, relative to the resource root.</summary>
        public void RunModelView(IGameEditorPlugin d, params string[] filepath)
        {
            Form form = new Form();
            form.Text = "Model view - " + filepath.Length + " file(s)";
            ListBox list = new ListBox();
            list.Dock = DockStyle.Fill;
            foreach (string path in filepath)
            {
                list.Items.Add(path.StartsWith(DefaultResourceLoader.Root) ? path.Substring(DefaultResourceLoader.Root.Length).TrimStart('/', '\\') : path);
            }
            form.Controls.Add(list);
            form.Show();
        }

        public void RunTest(IGameEditorPlugin d, string data_dir, int sceneID, int actorTemplateID)
        {
            d.RunTest(d, data_dir, sceneID, actorTemplateID);
        }

        public void RunLocalPlay(IGameEditorPlugin d, DirectoryInfo data_dir, int sceneID, bool recorder)
        {
            d.RunLocalPlay(d, data_dir, sceneID, recorder);
        }

        public void RunServerPlay(IGameEditorPlugin d, DirectoryInfo data_dir, int sceneID)
        {
            d.RunServerPlay(d, data_dir, sceneID);
        }
    }
}
