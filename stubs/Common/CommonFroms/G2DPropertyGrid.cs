// Stand-in for the CommonFroms control library (outside code): property grid over public fields, data grid, field editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonLang.Xml;

namespace CommonFroms.G2D.DataGrid
{
    public class G2DPropertyGrid : PropertyGrid
    {
    }

    /// <summary>Shows the public instance fields of an object as properties.</summary>
    public class G2DPropertyDescriptor : ICustomTypeDescriptor
    {
        private static readonly List<IG2DPropertyAdapter> s_adapters = new List<IG2DPropertyAdapter>();
        private readonly object data;
        private readonly IG2DPropertyAdapter[] adapters;

        public G2DPropertyDescriptor(object data, params IG2DPropertyAdapter[] adapters)
        {
            this.data = data;
            this.adapters = adapters;
        }

        public static void RegistPropertyAdapter(IG2DPropertyAdapter adapter)
        {
            s_adapters.Add(adapter);
        }

        internal static UITypeEditor FindEditor(IG2DPropertyAdapter[] adapters, FieldInfo field, object owner)
        {
            return adapters.Concat(s_adapters).Select(a => a.GetEditor(field, owner)).FirstOrDefault(e => e != null);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return new PropertyDescriptorCollection(data.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Select(f => new FieldValueDescriptor(adapters, data, f.Name, f.FieldType, f, 0)).ToArray());
        }

        public PropertyDescriptorCollection GetProperties() { return GetProperties(null); }
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }
        public AttributeCollection GetAttributes() { return AttributeCollection.Empty; }
        public string GetClassName() { return data.GetType().Name; }
        public string GetComponentName() { return null; }
        public TypeConverter GetConverter() { return new TypeConverter(); }
        public EventDescriptor GetDefaultEvent() { return null; }
        public PropertyDescriptor GetDefaultProperty() { return null; }
        public object GetEditor(Type editorBaseType) { return null; }
        public EventDescriptorCollection GetEvents() { return EventDescriptorCollection.Empty; }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return EventDescriptorCollection.Empty; }
        public override string ToString() { return Convert.ToString(data); }
    }

    /// <summary>A field of an object, or (field null) an element of a list.</summary>
    internal class FieldValueDescriptor : PropertyDescriptor
    {
        private readonly IG2DPropertyAdapter[] adapters;
        private readonly object component;
        private readonly Type type;
        private readonly FieldInfo field;
        private readonly int index;

        public FieldValueDescriptor(IG2DPropertyAdapter[] adapters, object component, string name, Type type, FieldInfo field, int index)
            : base(name, null)
        {
            this.adapters = adapters;
            this.component = component;
            this.type = type;
            this.field = field;
            this.index = index;
        }

        public override Type ComponentType { get { return component.GetType(); } }
        public override Type PropertyType { get { return type; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool CanResetValue(object c) { return false; }
        public override void ResetValue(object c) { }
        public override bool ShouldSerializeValue(object c) { return false; }

        public override object GetValue(object c)
        {
            return field != null ? field.GetValue(component) : ((IList)component)[index];
        }

        public override void SetValue(object c, object value)
        {
            if (field != null)
            {
                field.SetValue(component, value);
            }
            else
            {
                ((IList)component)[index] = value;
            }
            OnValueChanged(c, EventArgs.Empty);
        }

        public override TypeConverter Converter
        {
            get { return (type == typeof(string) || type.IsValueType) ? base.Converter : new NestedConverter(adapters); }
        }

        public override object GetEditor(Type editorBaseType)
        {
            if (editorBaseType == typeof(UITypeEditor))
            {
                UITypeEditor editor = field != null ? G2DPropertyDescriptor.FindEditor(adapters, field, component) : null;
                if (editor != null)
                {
                    return editor;
                }
                if (typeof(IList).IsAssignableFrom(type) && !type.IsArray)
                {
                    return new ListEditor(adapters);
                }
            }
            return base.GetEditor(editorBaseType);
        }

        internal static Type ElementType(Type listType)
        {
            return listType.IsArray ? listType.GetElementType() : (listType.GetGenericArguments().FirstOrDefault() ?? typeof(object));
        }
    }

    /// <summary>Expands objects into their fields and lists into their elements.</summary>
    internal class NestedConverter : TypeConverter
    {
        private readonly IG2DPropertyAdapter[] adapters;

        public NestedConverter(IG2DPropertyAdapter[] adapters) { this.adapters = adapters; }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context) { return true; }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            IList list = value as IList;
            if (value == null)
            {
                return PropertyDescriptorCollection.Empty;
            }
            if (list == null)
            {
                return new G2DPropertyDescriptor(value, adapters).GetProperties(attributes);
            }
            Type elementType = FieldValueDescriptor.ElementType(list.GetType());
            string digits = "D" + list.Count.ToString().Length;
            return new PropertyDescriptorCollection(Enumerable.Range(0, list.Count).Select(i => new FieldValueDescriptor(
                adapters, list, "[" + i.ToString(digits) + "]", list[i] != null ? list[i].GetType() : elementType, null, i)).ToArray());
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is IList && destinationType == typeof(string))
            {
                return "[" + ((IList)value).Count + "]";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>Adds and removes list elements (any concrete subtype of the element type) on a copy of the list.</summary>
    internal class ListEditor : UITypeEditor
    {
        private readonly IG2DPropertyAdapter[] adapters;

        public ListEditor(IG2DPropertyAdapter[] adapters) { this.adapters = adapters; }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) { return UITypeEditorEditStyle.Modal; }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IList copy = (IList)Activator.CreateInstance(context.PropertyDescriptor.PropertyType);
            if (value != null)
            {
                foreach (object o in (IList)value)
                {
                    copy.Add(o);
                }
            }
            Type elementType = FieldValueDescriptor.ElementType(copy.GetType());
            Type[] types = (elementType == typeof(string) || elementType.IsValueType) ? new[] { elementType } :
                elementType.Assembly.GetTypes().Where(t => elementType.IsAssignableFrom(t) && !t.IsAbstract && t.IsVisible
                    && t.GetConstructor(Type.EmptyTypes) != null).ToArray();

            Form form = new Form() { Text = context.PropertyDescriptor.Name, Size = new System.Drawing.Size(600, 400), StartPosition = FormStartPosition.CenterParent };
            ListBox listBox = new ListBox() { Dock = DockStyle.Left, Width = 200 };
            G2DPropertyGrid grid = new G2DPropertyGrid() { Dock = DockStyle.Fill };
            ComboBox typeBox = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
            Button add = new Button() { Text = "添加" };
            Button remove = new Button() { Text = "删除" };
            typeBox.Items.AddRange(types);
            if (types.Length > 0)
            {
                typeBox.SelectedIndex = 0;
            }
            foreach (object o in copy)
            {
                listBox.Items.Add(o);
            }
            add.Click += (s, e) =>
            {
                if (typeBox.SelectedItem == null) return;
                Type t = (Type)typeBox.SelectedItem;
                object item = t == typeof(string) ? "" : Activator.CreateInstance(t);
                copy.Add(item);
                listBox.Items.Add(item);
                listBox.SelectedIndex = listBox.Items.Count - 1;
            };
            remove.Click += (s, e) =>
            {
                if (listBox.SelectedIndex < 0) return;
                copy.RemoveAt(listBox.SelectedIndex);
                listBox.Items.RemoveAt(listBox.SelectedIndex);
            };
            listBox.SelectedIndexChanged += (s, e) =>
            {
                object item = listBox.SelectedItem;
                grid.SelectedObject = (item == null || item is string || item.GetType().IsValueType) ? null : new G2DPropertyDescriptor(item, adapters);
            };
            grid.PropertyValueChanged += (s, e) => listBox.Items[listBox.SelectedIndex] = listBox.SelectedItem;

            FlowLayoutPanel top = new FlowLayoutPanel() { Dock = DockStyle.Top, AutoSize = true };
            top.Controls.AddRange(new Control[] { typeBox, add, remove });
            form.Controls.Add(grid);
            form.Controls.Add(listBox);
            form.Controls.Add(top);
            G2DFieldEditor.AddOkCancel(form, true);
            using (form)
            {
                return form.ShowDialog() == DialogResult.OK ? copy : value;
            }
        }
    }

    /// <summary>A row per object, a column per simple field; edits write back into the objects.</summary>
    public class G2DDataGridEditor : Form
    {
        private readonly List<object> datas;
        private readonly FieldInfo[] fields;

        public bool IsDataChanged { get; private set; }

        public G2DDataGridEditor(List<object> datas)
        {
            this.datas = datas;
            Type type = datas.Count > 0 ? datas[0].GetType() : typeof(object);
            this.fields = type.GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string)).ToArray();
            this.Text = type.Name;
            this.Size = new System.Drawing.Size(800, 500);
            this.StartPosition = FormStartPosition.CenterParent;

            DataGridView grid = new DataGridView() { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
            foreach (FieldInfo f in fields)
            {
                grid.Columns.Add(f.Name, f.Name);
            }
            foreach (object o in datas)
            {
                grid.Rows.Add(fields.Select(f => (object)Convert.ToString(f.GetValue(o))).ToArray());
            }
            grid.CellValueChanged += Grid_CellValueChanged;
            this.Controls.Add(grid);
            G2DFieldEditor.AddOkCancel(this, false);
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewCell cell = ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex];
            object data = datas[e.RowIndex];
            FieldInfo field = fields[e.ColumnIndex];
            string text = Convert.ToString(cell.Value);
            try
            {
                field.SetValue(data, field.FieldType.IsEnum ? Enum.Parse(field.FieldType, text) : Convert.ChangeType(text, field.FieldType));
                IsDataChanged = true;
            }
            catch (Exception)
            {
            }
            string stored = Convert.ToString(field.GetValue(data));
            if (stored != text)
            {
                cell.Value = stored;
            }
        }
    }

    /// <summary>Edits a copy of an object in a property grid; EditObject is the copy after OK.</summary>
    public class G2DFieldEditor : Form
    {
        public object EditObject { get; private set; }

        public G2DFieldEditor(Type type, object obj, bool readOnly)
        {
            this.Text = type.Name;
            this.Size = new System.Drawing.Size(500, 600);
            this.StartPosition = FormStartPosition.CenterParent;
            object copy;
            using (MemoryStream ms = new MemoryStream())
            {
                XmlUtil.SaveToXML(ms, obj, false);
                ms.Position = 0;
                copy = XmlUtil.LoadFromXML(ms, obj.GetType());
            }
            this.Controls.Add(new G2DPropertyGrid() { Dock = DockStyle.Fill, Enabled = !readOnly, SelectedObject = new G2DPropertyDescriptor(copy) });
            AddOkCancel(this, true).Click += (s, e) => EditObject = copy;
        }

        /// <summary>Adds a bottom bar with 确定 (and 取消); returns the OK button.</summary>
        internal static Button AddOkCancel(Form form, bool cancel)
        {
            FlowLayoutPanel bar = new FlowLayoutPanel() { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            Button ok = new Button() { Text = "确定", DialogResult = DialogResult.OK };
            bar.Controls.Add(ok);
            form.AcceptButton = ok;
            if (cancel)
            {
                Button no = new Button() { Text = "取消", DialogResult = DialogResult.Cancel };
                bar.Controls.Add(no);
                form.CancelButton = no;
            }
            form.Controls.Add(bar);
            return ok;
        }
    }
}
