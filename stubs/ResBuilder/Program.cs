// Stand-in for the game's resource builder (host program): zips the data folder's template files into
// ./resBuilder/out/bin/e1.bin and its config files into ex.bin.
using System;
using System.IO;
using System.IO.Compression;
using System.Xml;

namespace ResBuilder
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            DirectoryInfo data = new DirectoryInfo(args.Length > 0 ? args[0] : FindDataDir());
            Directory.CreateDirectory("resBuilder/out/bin");
            using (ZipArchive e1 = Open("resBuilder/out/bin/e1.bin"))
            {
                foreach (DirectoryInfo category in data.GetDirectories())
                {
                    foreach (FileInfo file in category.GetFiles("*.xml"))
                    {
                        e1.CreateEntryFromFile(file.FullName, category.Name + "/" + file.Name);
                    }
                }
            }
            using (ZipArchive ex = Open("resBuilder/out/bin/ex.bin"))
            {
                foreach (FileInfo file in data.GetFiles("*.xml"))
                {
                    ex.CreateEntryFromFile(file.FullName, file.Name);
                }
            }
        }

        /// <summary>
        /// The data folder of the editor's data root, found as EditorPlugin.InitDataPath finds it from the
        /// program folder: data_root of CommonAIEditor.exe.config when it holds data, else the parent's data
        /// when that exists, else ./data.
        /// </summary>
        private static string FindDataDir()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string config = Path.Combine(dir, "CommonAIEditor.exe.config");
            if (File.Exists(config))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(config);
                XmlNode root = doc.SelectSingleNode("/configuration/appSettings/add[@key='data_root']/@value");
                if (root != null && root.Value.Length > 0 && Directory.Exists(Path.Combine(dir, root.Value, "data")))
                {
                    return Path.Combine(dir, root.Value, "data");
                }
            }
            if (Directory.Exists(Path.Combine(dir, "..", "data")))
            {
                return Path.Combine(dir, "..", "data");
            }
            return "data";
        }

        private static ZipArchive Open(string path)
        {
            File.Delete(path);
            return ZipFile.Open(path, ZipArchiveMode.Create);
        }
    }
}
