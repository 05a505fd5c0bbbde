// Stand-in for the game's add-in (host code): the game's zone factory, config, save hooks and server node factory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CommonAI.Zone;
using CommonAI.Zone.ZoneEditor;
using CommonAIServer.Node;
using CommonLang;
using CommonLang.Concurrent;
using CommonLang.XCSV;

namespace GamePlugin
{
    [Serializable]
    public class GameConfig : ICommonConfig
    {
        public int StartGold = 100;
        public float ExpRate = 1f;
    }

    public class GameZoneFactory : InstanceZoneFactory
    {
        private readonly GameFormula formula = new GameFormula();

        public override ICommonConfig CreateCommonCFG()
        {
            return new GameConfig();
        }

        public override IEditorFormula Formula
        {
            get { return formula; }
        }
    }

    /// <summary>Converts the game's XLS tables in data/ into .xcsv text files (a sheet header line, then tab-separated rows).</summary>
    public class GameFormula : IEditorFormula
    {
        private DirectoryInfo dataDir;

        public void ListXCSVFiles(DirectoryInfo dataDir, List<FileInfo> files)
        {
            files.AddRange(dataDir.GetFiles("*.xls"));
        }

        public void OnEditorSaving(EditorTemplatesData datas, DirectoryInfo dataDir, List<FileInfo> md5Files, AtomicFloat progress)
        {
            this.dataDir = dataDir;
            progress.Value = 1;
        }

        public void OnEditorPluginSaved(EditorTemplatesData datas, List<XCSVMeta> metas, List<FileInfo> md5Files, AtomicFloat progress)
        {
            foreach (XCSVMeta meta in metas)
            {
                StringBuilder sb = new StringBuilder();
                foreach (var sheet in meta.Sheets)
                {
                    sb.AppendLine("[" + sheet.Name + "]");
                    foreach (string[] row in sheet.Rows)
                    {
                        sb.AppendLine(string.Join("\t", row));
                    }
                }
                FileInfo file = new FileInfo(Path.Combine(dataDir.FullName, Path.GetFileNameWithoutExtension(meta.FileName) + ".xcsv"));
                File.WriteAllText(file.FullName, sb.ToString(), CUtils.UTF8);
                md5Files.Add(file);
                progress.Value += 1;
            }
        }
    }

    public class GameZoneNodeFactory : ZoneNodeFactory { }
}
