/*
 * Gives fields of UnitEvent objects marked with EventNameAttribute, including an inherited mark, a
 * modal editor. The editor asks the unit event editor to pick an event and stores the picked
 * event's name.
 */
using CommonAI.Zone;
using CommonAI.Zone.EventTrigger;
using CommonAIEditor.Unit;
using CommonFroms.G2D.DataGrid;
using System.Drawing.Design;
using System.Reflection;

namespace CommonAIEditor.Properties
{
    /// <summary>Event-name fields of a unit event pick another event of the same template.</summary>
    public class UnitEventAdapters : IG2DPropertyAdapter
    {
        private readonly UnitEventEditor editor;

        public UnitEventAdapters(UnitEventEditor editor)
        {
            this.editor = editor;
        }

        public UITypeEditor GetEditor(FieldInfo field, object owner)
        {
            if (!(owner is UnitEvent) || !field.IsDefined(typeof(EventNameAttribute), true))
            {
                return null;
            }
            return new ModalPropertyEditor(value =>
            {
                UnitEvent picked = editor.ShowSelectEvent((string)value);
                // No pick keeps the old value.
                return picked != null ? picked.Name : value;
            });
        }
    }
}
