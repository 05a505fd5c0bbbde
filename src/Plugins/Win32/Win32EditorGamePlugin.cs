/*
 * Hosts the scene editor inside a Win32 panel and opens the local, test and server play windows.
 * Win32ScenePlugin owns one nested panel. Data the panel sends goes out through the
 * OnGetPluginMessage event, and data from the host comes in through SendMessage. The panel asks
 * the host to create or reset scene objects by raising the plugin's CallAddObject and
 * CallResetObject events.
 */
using CommonAI.Zone.ZoneEditor;
using GameEditorPlugin;
using GameEditorPlugin.Win32;
using GameEditorPlugin.Win32.Editor;
using GameEditorPlugin.Win32.Runtime;
using GameEditorPluginServer.Server;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CommonAIEditor.Plugins.Win32
{
   public class Win32ScenePlugin : ISceneEditorPlugin
   {
      public event PluginMessageHandler OnGetPluginMessage;

      /// <summary>
      /// Created once in the constructor; AsControl returns this same instance, and SendMessage
      /// delivers to it.
      /// </summary>
      private Win32EditorPanel panel;

      public Win32ScenePlugin()
      {
         panel = new Win32EditorPanel(this);
      }
      public bool EnableRight
      {
         get { return true; }
      }
      public event CallAddSceneObject CallAddObject;
      public event CallResetSceneObject CallResetObject;

      class Win32EditorPanel : EditorDisplayPanel
      {
         readonly Win32ScenePlugin plugin;
         public Win32EditorPanel(Win32ScenePlugin plugin)
         {
            this.plugin = plugin;
         }
         public override void SendToEditor(object data)
         {
            // With no subscriber, outgoing data is dropped.
            if (plugin.OnGetPluginMessage != null)
            {
               plugin.OnGetPluginMessage(data);
            }
         }
         protected override T CallAddObjectData<T>(Action<T> callback)
         {
            if (plugin.CallAddObject != null)
            {
               // The host gets the requested type and a wrapped callback; its result is cast with
               // as, so a non-T result, like having no subscriber, gives null.
               return plugin.CallAddObject(typeof(T), t => callback(t as T)) as T;
            }
            return default(T);
         }
         protected override T CallResetObjectData<T>(string name, Action<T> callback)
         {
            if (plugin.CallResetObject != null)
            {
               // The callback runs only when the host hands back a T, and other objects are
               // skipped.
               return plugin.CallResetObject(name, t => { if (t is T) { callback(t as T); } }) as T;
            }
            return default(T);
         }
      }

      public Control AsControl()
      {
         return panel;
      }

      public void SendMessage(object dt)
      {
         panel.OnMsgReceived(dt);
      }
   }

   public class Win32EditorGamePlugin : IGameEditorPlugin
   {
      public string Name
      {
         get { return "Win32"; }
      }
      public string PluginDLL
      {
         // Both paths come from static editor state, and assigned values are discarded.
         get { return EditorPlugin.PluginDLL; }
         set { }
      }
      public string DataRoot
      {
         get { return Editor.EditorRootDir; }
         set { }
      }

      public ISceneEditorPlugin CreateScenePlugin(IGameEditorPlugin default_plugin)
      {
         return new Win32ScenePlugin();
      }

      /// <summary>
      /// Accepts every file name.
      /// </summary>
      public bool AcceptResource(IGameEditorPlugin d, string filename)
      {
         return true;
      }

      public void RunModelView(IGameEditorPlugin d, string[] filepath)
      {
      }

      [DllImport("user32.dll", SetLastError = true)]
      private static extern void SwitchToThisWindow(IntPtr hWnd, bool turnOn);

      public void RunTest(IGameEditorPlugin d, string data_dir, int sceneID, int actorTemplateID)
      {
         // Opens the local runtime with recording off; Show is modeless, so this returns at once.
         var form = new FormRuntimeGameLocal(new DirectoryInfo(data_dir), sceneID, false);
         form.Show();
      }

      public void RunLocalPlay(IGameEditorPlugin d, DirectoryInfo data_dir, int sceneID, bool recorder)
      {
         var form = new FormRuntimeGameLocal(data_dir, sceneID, recorder);
         form.Show();
      }

      public void RunServerPlay(IGameEditorPlugin d, DirectoryInfo data_dir, int sceneID)
      {
         // Opens a server window for the scene, also modeless.
         var form = new FormServer(data_dir, sceneID, null);
         form.Show();
      }
   }
}
