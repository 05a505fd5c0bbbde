// Stand-in for the CommonLang library (outside code): loading add-in assemblies and their types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace CommonLang.Property
{
    public static class ReflectionUtil
    {
        private static readonly List<Assembly> loaded = new List<Assembly>();

        public static void LoadDlls(DirectoryInfo dir)
        {
            foreach (FileInfo file in dir.GetFiles())
            {
                string ext = file.Extension.ToLowerInvariant();
                if (ext != ".dll" && ext != ".exe") continue;
                try
                {
                    Assembly asm = Assembly.LoadFrom(file.FullName);
                    if (!loaded.Contains(asm)) loaded.Add(asm);
                }
                catch (Exception)
                {
                }
            }
        }

        public static Type LoadTypeFromDLL<T>(string dll)
        {
            foreach (Type type in FindAssembly(dll).GetExportedTypes())
            {
                if (!type.IsAbstract && !type.IsInterface && typeof(T).IsAssignableFrom(type))
                {
                    return type;
                }
            }
            return null;
        }

        public static T LoadInterfaceFromDLL<T>(string dll)
        {
            Type type = LoadTypeFromDLL<T>(dll);
            return type == null ? default(T) : (T)CreateInstance(type);
        }

        public static object CreateInstance(Type type)
        {
            return Activator.CreateInstance(type);
        }

        private static Assembly FindAssembly(string dll)
        {
            string name = dll.Substring(Math.Max(dll.LastIndexOf('\\'), dll.LastIndexOf('/')) + 1);
            foreach (Assembly asm in loaded)
            {
                if (string.Equals(Path.GetFileName(asm.Location), name, StringComparison.OrdinalIgnoreCase))
                {
                    return asm;
                }
            }
            return Assembly.LoadFrom(dll);
        }
    }
}
