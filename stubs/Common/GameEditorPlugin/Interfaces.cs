// Stand-in for the GameEditorPlugin library (outside code): the interfaces an editor add-in implements.
using System;
using System.IO;
using System.Windows.Forms;

namespace GameEditorPlugin
{
    public delegate void PluginMessageHandler(object msg);
    public delegate object CallAddSceneObject(Type type, Action<object> callback);
    public delegate object CallResetSceneObject(string name, Action<object> callback);

    public interface IGameEditorPlugin
    {
        string Name { get; }
        string PluginDLL { get; set; }
        string DataRoot { get; set; }
        ISceneEditorPlugin CreateScenePlugin(IGameEditorPlugin default_plugin);
        bool AcceptResource(IGameEditorPlugin d, string filename);
        void RunModelView(IGameEditorPlugin d, params string[] filepath);
        void RunTest(IGameEditorPlugin d, string data_dir, int sceneID, int actorTemplateID);
        void RunLocalPlay(IGameEditorPlugin d, DirectoryInfo data_dir, int sceneID, bool recorder);
        void RunServerPlay(IGameEditorPlugin d, DirectoryInfo data_dir, int sceneID);
    }

    public interface ISceneEditorPlugin
    {
        event PluginMessageHandler OnGetPluginMessage;
        event CallAddSceneObject CallAddObject;
        event CallResetSceneObject CallResetObject;
        bool EnableRight { get; }
        Control AsControl();
        void SendMessage(object msg);
    }
}
