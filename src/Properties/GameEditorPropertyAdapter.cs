/*
 * Registers a global property adapter so that int fields marked with TemplateIDAttribute get a
 * modal editor in G2D property grids. That editor opens the editor's select-template dialog for
 * the attribute's template type. ModalPropertyEditor turns a value-to-value function into such an
 * editor and is reused by the scene and unit event adapters.
 */
using CommonAI.Zone;
using CommonFroms.G2D.DataGrid;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;

namespace CommonAIEditor
{
    /// <summary>
    /// Registers, once, the editor for template-ID fields: it opens the category's select dialog.
    /// </summary>
    public static class GameEditorPropertyAdapter
    {
        /// <summary>
        /// Guards against registering the adapter twice when Init is called again.
        /// </summary>
        private static bool s_inited;

        public static void Init()
        {
            if (!s_inited)
            {
                s_inited = true;
                G2DPropertyDescriptor.RegistPropertyAdapter(new TemplateIDAdapter());
            }
        }

        private class TemplateIDAdapter : IG2DPropertyAdapter
        {
            public UITypeEditor GetEditor(FieldInfo field, object owner)
            {
                TemplateIDAttribute attr = (TemplateIDAttribute)Attribute.GetCustomAttribute(field, typeof(TemplateIDAttribute));
                if (attr == null || field.FieldType != typeof(int))
                {
                    // Null means this adapter offers no editor for the field.
                    return null;
                }
                return new ModalPropertyEditor(value =>
                {
                    int id;
                    // Keeps the old value when the dialog returns false; id is used only when it
                    // returns true.
                    return Editor.Instance.ShowSelectTemplateIDDialog(value, attr.TemplateType, out id) ? id : value;
                });
            }
        }
    }

    /// <summary>A modal ("...") property editor running the given function on the current value.</summary>
    internal class ModalPropertyEditor : UITypeEditor
    {
        private readonly Func<object, object> edit;

        public ModalPropertyEditor(Func<object, object> edit)
        {
            this.edit = edit;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal style makes the grid show a "..." button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            return edit(value);
        }
    }
}
