// Stand-in for the game's resource builder (host program): zips the data folder's template files into
// ./resBuilder/out/bin/e1.bin and its config files into ex.bin.
using System.IO;
using System.IO.Compression;

namespace ResBuilder
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            DirectoryInfo data = new DirectoryInfo(args.Length > 0 ? args[0] : "data");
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

        private static ZipArchive Open(string path)
        {
            File.Delete(path);
            return ZipFile.Open(path, ZipArchiveMode.Create);
        }
    }
}
