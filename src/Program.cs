/*
 * Provides two entry points for the editor. Each loads DLLs from the startup folder, initialises
 * plugins, reads command-line flags and runs the Editor form.
 */
using System;
using System.Windows.Forms;
using CommonLang.Property;
using System.IO;

namespace CommonAIEditor
{
    static class Program
    {
        /// <summary>
        /// Stays true unless Program.Main receives the "genlanguage" argument.
        /// </summary>
        public static bool g_SimpleGen = true;

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // DLLs in the startup folder are loaded before EditorPlugin.Init, which looks up
            // plugin types by reflection.
            ReflectionUtil.LoadDlls(new DirectoryInfo(System.Windows.Forms.Application.StartupPath));

            EditorPlugin.Init();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            bool autoRun = false;

            // Arguments are matched exactly and case-sensitively: "auto" turns on auto-run and
            // "genlanguage" clears g_SimpleGen.
            foreach(string arg in args)
            {
                if (arg.Equals("auto"))
                {
                    autoRun = true;
                }
                else if (arg.Equals("genlanguage"))
                {
                    g_SimpleGen = false;
                }
            }

            Application.Run(new Editor(autoRun));
        }
    }

    /// <summary>
    /// Starts up like Program.Main, but honours only the "auto" argument, so g_SimpleGen keeps its
    /// default of true.
    /// </summary>
    public static class Launcher
    {
        [STAThread]
        public static void Main(string[] args)
        {
            ReflectionUtil.LoadDlls(new DirectoryInfo(System.Windows.Forms.Application.StartupPath));

            EditorPlugin.Init();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            bool autoRun = false;
            foreach (string arg in args)
                if (arg.Equals("auto")) autoRun = true;
            Application.Run(new Editor(autoRun));
        }
    }
}
