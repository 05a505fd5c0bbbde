// Stand-in for the CommonAI engine library (outside code): loads the saved template files, checks
// the binary codec and reads/writes the localization CSV.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using CommonLang;
using CommonLang.Concurrent;
using CommonLang.IO;
using CommonLang.Property;
using CommonLang.Protocol;
using CommonLang.Xml;

namespace CommonAI.Zone.ZoneEditor
{
    public class EditorTemplates
    {
        private readonly string dataDir;
        private readonly MessageFactoryGenerator codec;
        private List<UnitInfo> units = new List<UnitInfo>();
        private List<SkillTemplate> skills = new List<SkillTemplate>();
        private List<SpellTemplate> spells = new List<SpellTemplate>();
        private List<BuffTemplate> buffs = new List<BuffTemplate>();
        private List<ItemTemplate> items = new List<ItemTemplate>();
        private List<UnitTriggerTemplate> unitTriggers = new List<UnitTriggerTemplate>();
        private List<UnitEventTemplate> unitEvents = new List<UnitEventTemplate>();

        public EditorTemplates(string dataDir, MessageFactoryGenerator codec, bool editor)
        {
            this.dataDir = dataDir;
            this.codec = codec;
        }

        /// <summary>Loads every template except scenes, which load one by one through LoadScene.</summary>
        public void LoadAllTemplates(bool a, bool b)
        {
            units = LoadDir<UnitInfo>("units");
            skills = LoadDir<SkillTemplate>("skills");
            spells = LoadDir<SpellTemplate>("spells");
            buffs = LoadDir<BuffTemplate>("buffs");
            items = LoadDir<ItemTemplate>("items");
            unitTriggers = LoadDir<UnitTriggerTemplate>("unit_triggers");
            unitEvents = LoadDir<UnitEventTemplate>("unit_events");
        }

        public EditorTemplatesData AllTemplatesExcludeScenes
        {
            get { return new EditorTemplatesData(null, null, units, skills, spells, buffs, items, unitTriggers, unitEvents, new List<SceneData>()); }
        }

        public List<int> ListScenes()
        {
            List<int> ids = new List<int>();
            foreach (FileInfo file in ListIDFiles("scenes"))
            {
                ids.Add(int.Parse(Path.GetFileNameWithoutExtension(file.Name)));
            }
            ids.Sort();
            return ids;
        }

        public SceneData LoadScene(int id, bool a, bool b, bool c)
        {
            string path = Path.Combine(Path.Combine(dataDir, "scenes"), id + ".xml");
            return System.IO.File.Exists(path) ? (SceneData)LoadXml(path, typeof(SceneData)) : null;
        }

        /// <summary>Every non-empty [ResourceID] string in data's object graph, keyed by its value.</summary>
        public HashMap<string, FieldAttributeValue> SelectTemplatesAsMap(object data)
        {
            HashMap<string, FieldAttributeValue> map = new HashMap<string, FieldAttributeValue>();
            PropertyUtil.VisitFields(data, (owner, field, value, path) =>
            {
                Attribute attr = field == null ? null : Attribute.GetCustomAttribute(field, typeof(ResourceIDAttribute));
                if (attr != null && !string.IsNullOrEmpty(value as string))
                {
                    map.Put((string)value, new FieldAttributeValue(field, attr, owner));
                }
            });
            return map;
        }

        private List<T> LoadDir<T>(string category)
        {
            List<T> list = new List<T>();
            foreach (FileInfo file in ListIDFiles(category))
            {
                list.Add((T)LoadXml(file.FullName, typeof(T)));
            }
            return list;
        }

        private List<FileInfo> ListIDFiles(string category)
        {
            List<FileInfo> files = new List<FileInfo>();
            DirectoryInfo dir = new DirectoryInfo(Path.Combine(dataDir, category));
            if (dir.Exists)
            {
                int id;
                foreach (FileInfo file in dir.GetFiles("*.xml"))
                {
                    if (int.TryParse(Path.GetFileNameWithoutExtension(file.Name), out id)) files.Add(file);
                }
            }
            return files;
        }

        private static object LoadXml(string path, Type type)
        {
            using (FileStream fs = System.IO.File.OpenRead(path))
            {
                return XmlUtil.LoadFromXML(fs, type);
            }
        }

        public static T LoadXmlAs<T>(string path, T defaultValue)
        {
            return System.IO.File.Exists(path) ? (T)LoadXml(path, defaultValue.GetType()) : defaultValue;
        }

        public static bool ValidateBin(object data, MessageFactoryGenerator codec, out string src, out string bin)
        {
            src = XmlUtil.ToXmlString(data);
            bin = XmlUtil.ToXmlString(codec.FromBinary(codec.ToBinary(data)));
            return src == bin;
        }

        /// <summary>Header line, then "type,ID,field path,text" for each non-empty [LocalizationText] string.</summary>
        public static string GenLocalizationCsv(EditorTemplatesData datas, AtomicFloat progress)
        {
            StringBuilder sb = new StringBuilder("Type,ID,Field,Text\r\n");
            int count = datas.FileCount, done = 0;
            foreach (ITemplateData t in datas.AllTemplates())
            {
                PropertyUtil.VisitFields(t, (owner, field, value, path) =>
                {
                    if (field != null && !string.IsNullOrEmpty(value as string) && Attribute.IsDefined(field, typeof(LocalizationTextAttribute)))
                    {
                        sb.Append(t.GetType().Name).Append(',').Append(t.TemplateID).Append(',')
                            .Append(CsvCell(path)).Append(',').Append(CsvCell((string)value)).Append("\r\n");
                    }
                });
                progress.Value = (float)++done / count;
            }
            progress.Value = 1;
            return sb.ToString();
        }

        /// <summary>Row 0 is the header; progress +1 for every row of the table.</summary>
        public static void LoadLocalizationCsv(EditorTemplatesData datas, CsvTable table, AtomicInteger progress)
        {
            Dictionary<string, ITemplateData> map = new Dictionary<string, ITemplateData>();
            foreach (ITemplateData t in datas.AllTemplates())
            {
                map[t.GetType().Name + "," + t.TemplateID] = t;
            }
            for (int r = 0; r < table.MaxRow; r++, progress.IncrementAndGet())
            {
                string[] row = table.GetRow(r);
                ITemplateData t;
                if (r > 0 && row.Length >= 4 && map.TryGetValue(row[0] + "," + row[1], out t))
                {
                    SetText(t, row[2], row[3]);
                }
            }
        }

        private static void SetText(object obj, string path, string text)
        {
            string[] parts = path.Split('.');
            for (int i = 0; i < parts.Length && obj != null; i++)
            {
                string[] seg = parts[i].Split('[');
                FieldInfo field = PropertyUtil.GetAllFields(obj.GetType()).Find(f => f.Name == seg[0]);
                if (field == null) return;
                if (i == parts.Length - 1 && seg.Length == 1)
                {
                    if (field.FieldType == typeof(string)) field.SetValue(obj, text);
                    return;
                }
                obj = field.GetValue(obj);
                for (int k = 1; k < seg.Length && obj != null; k++)
                {
                    IList list = obj as IList;
                    int index;
                    obj = (list != null && int.TryParse(seg[k].TrimEnd(']'), out index) && index >= 0 && index < list.Count) ? list[index] : null;
                }
            }
        }

        private static string CsvCell(string s)
        {
            return s.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0 ? s : "\"" + s.Replace("\"", "\"\"") + "\"";
        }
    }
}
