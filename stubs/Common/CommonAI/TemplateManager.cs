// Stand-in for the CommonAI engine library (outside code): the template manager, the game factory
// the data add-in provides, and the server node factory.
using System;
using System.Collections.Generic;
using System.IO;
using CommonAI.Zone.ZoneEditor;
using CommonLang.Concurrent;
using CommonLang.Protocol;
using CommonLang.XCSV;

namespace CommonAI.Zone
{
    public static class TemplateManager
    {
        public static bool IsEditor { get; set; }
        public static InstanceZoneFactory Factory { get; private set; }
        public static MessageFactoryGenerator MessageCodec { get; private set; }

        static TemplateManager()
        {
            MessageCodec = new MessageFactoryGenerator();
            foreach (Type type in new Type[] { typeof(UnitInfo), typeof(SkillTemplate), typeof(SpellTemplate),
                typeof(BuffTemplate), typeof(ItemTemplate), typeof(UnitTriggerTemplate), typeof(UnitEventTemplate), typeof(SceneData) })
            {
                MessageCodec.RegistType(type);
            }
        }

        public static void setFactory(InstanceZoneFactory factory)
        {
            Factory = factory;
        }
    }

    public abstract class InstanceZoneFactory
    {
        public abstract ICommonConfig CreateCommonCFG();
        public abstract IEditorFormula Formula { get; }
    }

    /// <summary>The game add-in's hooks into the editor's save.</summary>
    public interface IEditorFormula
    {
        void ListXCSVFiles(DirectoryInfo dataDir, List<FileInfo> files);
        void OnEditorSaving(EditorTemplatesData datas, DirectoryInfo dataDir, List<FileInfo> md5Files, AtomicFloat progress);
        void OnEditorPluginSaved(EditorTemplatesData datas, List<XCSVMeta> metas, List<FileInfo> md5Files, AtomicFloat progress);
    }
}

namespace CommonAIServer.Node
{
    /// <summary>The game server's node factory; the server add-in provides one.</summary>
    public abstract class ZoneNodeFactory { }
}
