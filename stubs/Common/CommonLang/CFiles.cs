// Stand-in for the CommonLang library (outside code): file listing and folder copy.
using System.Collections.Generic;
using System.IO;
using CommonLang.Concurrent;

namespace CommonLang.File
{
    public static class CFiles
    {
        public delegate void CopyFilter(FileInfo src, out bool ignore);

        public static List<FileInfo> listAllFiles(DirectoryInfo dir)
        {
            List<FileInfo> list = new List<FileInfo>();
            listAllFiles(list, dir);
            return list;
        }

        public static void listAllFiles(List<FileInfo> list, DirectoryInfo dir)
        {
            if (dir.Exists)
            {
                list.AddRange(dir.GetFiles("*", SearchOption.AllDirectories));
            }
        }

        public static void DirectoryCopy(string src, string dst, bool recursive, CopyFilter filter, AtomicInteger progress)
        {
            Directory.CreateDirectory(dst);
            foreach (FileInfo file in new DirectoryInfo(src).GetFiles())
            {
                bool ignore;
                filter(file, out ignore);
                if (!ignore)
                {
                    file.CopyTo(Path.Combine(dst, file.Name), true);
                }
                progress.IncrementAndGet();
            }
            if (recursive)
            {
                foreach (DirectoryInfo sub in new DirectoryInfo(src).GetDirectories())
                {
                    DirectoryCopy(sub.FullName, Path.Combine(dst, sub.Name), true, filter, progress);
                }
            }
        }
    }
}
