/*
 * Adapts the generic event editor to one scene. It loads the scene data's events into a new list
 * and writes edited events back by clearing and re-adding them. It creates ZoneEvent nodes and
 * supplies a property adapter bound to both the scene editor and this editor.
 */
using CommonAI;
using CommonAI.Zone.EventTrigger;
using CommonAI.Zone.ZoneEditor;
using CommonAIEditor.EventEditor;
using CommonAIEditor.Properties;
using CommonFroms.G2D.DataGrid;
using System.Collections.Generic;

namespace CommonAIEditor.Scene
{
    public class SceneEventEditor : EventEditor.EventEditor
    {
        SceneEditor sceneEditor;
        public SceneEventEditor(SceneEditor scene)
        {
            this.sceneEditor = scene;
        }

        public override List<IEventDataNode> LoadEventDataNodes()
        {
            this.Text = sceneEditor.Text + " - 事件编辑器";
            // The editor works on a separate list, so edits reach Data.Events only through OnSave.
            List<IEventDataNode> nodes = new List<IEventDataNode>();
            nodes.AddRange(sceneEditor.Data.Events);
            return nodes;
        }

        public override void OnSave(List<IEventDataNode> events)
        {
            sceneEditor.Data.Events.Clear();
            // The foreach casts every node to ZoneEvent, which matches the type
            // CreateEventDataNode returns.
            foreach (ZoneEvent node in events)
            {
                sceneEditor.Data.Events.Add(node);
            }
        }

        public override IEventDataNode CreateEventDataNode()
        {
            return new ZoneEvent();
        }

        public override IG2DPropertyAdapter[] CreatePropertyAdapters()
        {
            return new IG2DPropertyAdapter[] { new SceneDataAdapters(this.sceneEditor, this)};
        }
    }
}
