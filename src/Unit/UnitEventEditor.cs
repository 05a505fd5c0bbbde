/*
 * Adapts the generic event editor to the event list of one UnitEventTemplate. Loading and saving
 * copy events between the template and the editor as in the scene variant. Handlers on the base
 * OnDataLoaded and OnDataSaved events also restore and store the tree layout in a per-template XML
 * file. ShowSelectEvent opens a dialog for picking one of the template's events.
 */
using CommonAI;
using CommonAI.Zone;
using CommonAI.Zone.EventTrigger;
using CommonAI.Zone.ZoneEditor;
using CommonAIEditor.EventEditor;
using CommonAIEditor.Properties;
using CommonFroms.G2D;
using CommonFroms.G2D.DataGrid;
using CommonLang;
using CommonLang.Xml;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace CommonAIEditor.Unit
{
    public class UnitEventEditor : EventEditor.EventEditor
    {
        FileInfo tree_setting_file;
        UnitEventTemplate mData;
        public UnitEventEditor(DataManagerPanel<UnitEventTemplate> owner, UnitEventTemplate data)
        {
            mData = data;
            OnDataLoaded += UnitEventEditor_OnDataLoaded;
            OnDataSaved += UnitEventEditor_OnDataSaved;
            // The path is fixed here from SettingDir and the template ID, so an ID of 12 gives
            // "<SettingDir>\12.tree".
            tree_setting_file = new FileInfo(owner.TreeRoot.SettingDir+"\\"+ data.ID +".tree");
        }

        private void UnitEventEditor_OnDataSaved(EventEditor.EventEditor obj)
        {
            // The empty catch means a failed write only loses the stored tree layout and never
            // interrupts saving.
            try
            {
                // The document has one "root" element, which SaveTreeInfo fills and LoadTreeInfo
                // later reads back as DocumentElement.
                XmlDocument doc = new XmlDocument();
                XmlElement root = doc.CreateElement("root");
                doc.AppendChild(root);
                SaveTreeInfo(root);
                string xml_string = XmlUtil.ToString(doc);
                File.WriteAllText(tree_setting_file.FullName, xml_string, CUtils.UTF8);
            }
            catch (Exception)
            {
            }

        }

        private void UnitEventEditor_OnDataLoaded(EventEditor.EventEditor obj)
        {
            try
            {
                // If the file is absent or unreadable, the exception is swallowed before
                // LoadTreeInfo runs, so no layout is restored.
                string xml = File.ReadAllText(tree_setting_file.FullName, CUtils.UTF8);
                XmlDocument doc = XmlUtil.FromString(xml);
                XmlElement root = doc.DocumentElement;
                LoadTreeInfo(root);
            }
            catch (Exception)
            {
            }
        }

        public override List<IEventDataNode> LoadEventDataNodes()
        {
            this.Text = mData.ToString()+" - 事件编辑器";
            List<IEventDataNode> nodes = new List<IEventDataNode>();
            nodes.AddRange(mData.Events);
            return nodes;
        }

        public override void OnSave(List<IEventDataNode> events)
        {
            mData.Events.Clear();
            // Every node must be a UnitEvent, which is the type CreateEventDataNode returns.
            foreach (UnitEvent node in events)
            {
                mData.Events.Add(node);
            }
        }

        public override IEventDataNode CreateEventDataNode()
        {
            return new UnitEvent();
        }

        public override IG2DPropertyAdapter[] CreatePropertyAdapters()
        {
            return new IG2DPropertyAdapter[] { new UnitEventAdapters(this) };
        }
        public UnitEvent ShowSelectEvent(String srcName)
        {
            // The event named srcName is looked up and passed as the dialog's initial selection
            // over a copy of the template's events.
            UnitEvent src = mData.GetEvent(srcName);
            using (G2DListSelectEditor<UnitEvent> editor = new G2DListSelectEditor<UnitEvent>(new List<UnitEvent>(mData.Events), src))
            {
                if (editor.ShowDialog() == DialogResult.OK)
                {
                    return editor.SelectedObject;
                }
            }
            // Null is returned when the dialog closes with anything other than OK.
            return null;
        }
    }
}
