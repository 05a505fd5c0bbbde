/*
 * Gives string fields of ZoneEvent objects marked with SceneObjectIDAttribute for RegionData a
 * modal editor. The editor lists the regions of the scene being edited and returns the picked
 * region's name.
 */
using CommonAI.Zone;
using CommonAI.Zone.EventTrigger;
using CommonAI.Zone.ZoneEditor;
using CommonAIEditor.Scene;
using CommonFroms.G2D;
using CommonFroms.G2D.DataGrid;
using System;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

namespace CommonAIEditor.Properties
{
    /// <summary>Region-name fields of a scene event pick a region of the edited scene.</summary>
    public class SceneDataAdapters : IG2DPropertyAdapter
    {
        private readonly SceneEditor scene;

        public SceneDataAdapters(SceneEditor scene, SceneEventEditor events)
        {
            this.scene = scene;
        }

        public UITypeEditor GetEditor(FieldInfo field, object owner)
        {
            SceneObjectIDAttribute attr = (SceneObjectIDAttribute)Attribute.GetCustomAttribute(field, typeof(SceneObjectIDAttribute));
            // Fields of other owners, fields without the attribute, and fields naming other object
            // types get no editor from this adapter.
            if (!(owner is ZoneEvent) || attr == null || attr.ObjectType != typeof(RegionData))
            {
                return null;
            }
            return new ModalPropertyEditor(value =>
            {
                // The region whose name equals the current value, or null when none has that name.
                RegionData current = scene.Data.Regions.Find(r => r.Name == (string)value);
                G2DListSelectEditor<RegionData> dialog = new G2DListSelectEditor<RegionData>(scene.Data.Regions, current);
                // Cancelling, or confirming with nothing selected, keeps the old name.
                if (dialog.ShowDialog() == DialogResult.OK && dialog.SelectedObject != null)
                {
                    return dialog.SelectedObject.Name;
                }
                return value;
            });
        }
    }
}
