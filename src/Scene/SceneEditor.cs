/*
 * Shows a scene editing window around a plugin's view control, with an optional property grid on
 * the right that shows whatever the plugin reports. The plugin receives the scene data, and its
 * add and reset calls are served here. New RegionData objects get a free name, go through the
 * plugin's callback and join the scene's region list. Saving only raises OnSaved with the tree
 * node, while the event editor opened from the tool strip saves its events when it is closed.
 */
using CommonAI.Zone.ZoneEditor;
using CommonFroms.G2D;
using CommonFroms.G2D.DataGrid;
using GameEditorPlugin;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommonAIEditor.Scene
{
    public class SceneEditor : Form
    {
        /// <summary>
        /// The tree node holds the SceneData; Data reads it from here each time.
        /// </summary>
        private readonly G2DTreeNode<SceneData> node;
        private readonly G2DPropertyGrid propertyGrid = new G2DPropertyGrid();

        public event Action<SceneEditor, G2DTreeNode<SceneData>> OnSaved;

        public SceneData Data
        {
            get { return node.Data; }
        }

        public SceneEditor(DataManagerPanel<SceneData> owner, G2DTreeNode<SceneData> node, ISceneEditorPlugin plugin)
        {
            this.node = node;
            this.Text = Data.ToString() + " - 场景编辑器";
            this.Font = Editor.EditorFont;
            this.Size = new Size(1000, 700);

            ToolStrip tools = new ToolStrip();
            // The form writes nothing itself; the OnSaved handler does the saving.
            tools.Items.Add("保存", null, (s, e) => { if (OnSaved != null) OnSaved(this, node); });
            tools.Items.Add("事件", null, (s, e) => OpenEventEditor());

            Control view = plugin.AsControl();
            view.Dock = DockStyle.Fill;
            if (plugin.EnableRight)
            {
                SplitContainer split = new SplitContainer();
                split.Dock = DockStyle.Fill;
                // Fixing Panel2 keeps the grid's width when the window is resized.
                split.FixedPanel = FixedPanel.Panel2;
                split.Panel1.Controls.Add(view);
                propertyGrid.Dock = DockStyle.Fill;
                // Repaints the view after a grid edit so the change shows at once.
                propertyGrid.PropertyValueChanged += (s, e) => view.Invalidate();
                split.Panel2.Controls.Add(propertyGrid);
                this.Controls.Add(split);
                split.SplitterDistance = split.Width - 300;
            }
            else
            {
                this.Controls.Add(view);
            }
            // Added last, so the tool strip docks first and the view or split fills the rest.
            this.Controls.Add(tools);

            plugin.CallAddObject += plugin_CallAddObject;
            plugin.CallResetObject += plugin_CallResetObject;
            // Objects the plugin reports are shown in the grid.
            plugin.OnGetPluginMessage += ShowObject;
            // The plugin gets the scene first, and the grid starts on the scene itself.
            plugin.SendMessage(Data);
            ShowObject(Data);
        }

        private void ShowObject(object obj)
        {
            propertyGrid.SelectedObject = new G2DPropertyDescriptor(obj);
        }

        private void OpenEventEditor()
        {
            SceneEventEditor eventEditor = new SceneEventEditor(this);
            // Closing the event editor saves its events; each click opens a new editor.
            eventEditor.FormClosed += (s, e) => eventEditor.Save();
            eventEditor.Show();
        }

        private object plugin_CallAddObject(Type type, Action<object> callback)
        {
            // Requires a parameterless constructor on the requested type.
            object obj = Activator.CreateInstance(type);
            RegionData region = obj as RegionData;
            if (region != null)
            {
                // Example: with 区域1 and 区域2 present, the new region is named 区域3.
                int i = 1;
                while (Data.Regions.Exists(r => r.Name == "区域" + i))
                {
                    i++;
                }
                region.Name = "区域" + i;
            }
            // The callback runs before the region joins the list, so it still sees the scene
            // without it.
            callback(obj);
            if (region != null)
            {
                Data.Regions.Add(region);
            }
            ShowObject(obj);
            return obj;
        }

        private object plugin_CallResetObject(string name, Action<object> callback)
        {
            // Only the first region with that name is reset; an unknown name returns null without
            // calling the callback.
            RegionData region = Data.Regions.Find(r => r.Name == name);
            if (region != null)
            {
                callback(region);
                // Redraws the grid with values the callback changed.
                propertyGrid.Refresh();
            }
            return region;
        }
    }
}
