// Stand-in for the game engine and server windows of the GameEditorPlugin library (outside code): plain windows showing a scene, no network.
using System;
using System.IO;
using System.Windows.Forms;
using CommonAI.Zone;
using CommonAI.Zone.ZoneEditor;
using GameEditorPlugin.Win32.Runtime;

namespace GameEditorPlugin.Win32.Runtime
{
    /// <summary>Shows a scene loaded from the data folder: its regions in a list.</summary>
    public abstract class FormRuntimeScene : Form
    {
        private readonly ListBox list = new ListBox();

        protected FormRuntimeScene()
        {
            list.Dock = DockStyle.Fill;
            Controls.Add(list);
            Width = 480;
            Height = 360;
        }

        protected void ShowScene(string dataDir, int sceneID, string kind)
        {
            SceneData scene = new EditorTemplates(dataDir, TemplateManager.MessageCodec, false).LoadScene(sceneID, true, false, true);
            list.Items.Clear();
            if (scene == null)
            {
                Text = kind + " - scene " + sceneID + " not found";
                return;
            }
            Text = kind + " - scene " + scene;
            foreach (RegionData r in scene.Regions)
            {
                string line = string.Format("{0} ({1}, {2}, {3}, {4})", r.Name, r.X, r.Y, r.W, r.H);
                foreach (AbilityData a in r.Abilities)
                {
                    PlayerStartAbilityData p = a as PlayerStartAbilityData;
                    if (p != null) line += " [force " + p.START_Force + ", test actor " + p.TestActorTemplateID + "]";
                }
                list.Items.Add(line);
            }
        }
    }

    public class FormRuntimeGameLocal : FormRuntimeScene
    {
        public FormRuntimeGameLocal(DirectoryInfo dataDir, int sceneID, bool recorder)
        {
            ShowScene(dataDir.FullName, sceneID, recorder ? "Local game (recording)" : "Local game");
            if (recorder)
            {
                FormClosed += (s, e) => File.WriteAllText(Path.Combine(dataDir.Parent.FullName,
                    sceneID + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".rec"), sceneID.ToString());
            }
        }
    }

    public class FormRuntimeGameReplay : FormRuntimeScene
    {
        /// <summary>The record holds the ID of the scene that ran, as text.</summary>
        public void StartPlay(string dataDir, Stream rec)
        {
            int sceneID;
            using (StreamReader reader = new StreamReader(rec))
            {
                sceneID = int.Parse(reader.ReadToEnd().Trim());
            }
            ShowScene(dataDir, sceneID, "Replay");
        }
    }
}

namespace GameEditorPluginServer.Server
{
    public class FormServer : FormRuntimeScene
    {
        public FormServer(DirectoryInfo dataDir, int sceneID, object cfg)
        {
            ShowScene(dataDir.FullName, sceneID, "Server");
        }
    }
}
