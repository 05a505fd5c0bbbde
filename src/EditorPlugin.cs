/*
 * Loads the editor's plugins named in the application settings, then picks the data root folder,
 * and exposes the resulting editor plugins through two static properties. Init must load plugins
 * before setting up the data path, because the second step hands the chosen root to the plugin
 * objects created by the first. Each plugin kind is loaded in its own try block, so a failure is
 * shown in a message box and startup carries on with the other plugins.
 */
using System;
using CommonAI;
using CommonAI.Zone;
using CommonAIServer.Node;
using CommonLang.Property;
using System.Windows.Forms;
using GameEditorPlugin;
using System.Configuration;

namespace CommonAIEditor
{
    public static class EditorPlugin
    {
        /// <summary>
        /// Holds the plugin loaded from edit_plugin, or a built-in Win32 plugin when that setting
        /// is empty or loading it throws.
        /// </summary>
        private static IGameEditorPlugin mGameEditorPlugin = null;
        /// <summary>
        /// Set to a built-in Win32 plugin in both branches of InitPlugins, whatever edit_plugin
        /// names.
        /// </summary>
        private static IGameEditorPlugin mDefaultGameEditorPlugin = null;

        public static string PluginDLL { get; private set; }
        public static string ServerDLL { get; private set; }

        public static void Init()
        {
            InitPlugins();
            InitDataPath();
        }

        private static void InitPlugins()
        {
            // A missing setting becomes an empty string, which the IsNullOrEmpty checks below
            // treat as a reason to skip that plugin.
            string data_dll = ConfigurationManager.AppSettings["data_plugin"] ?? "";
            string edit_dll = ConfigurationManager.AppSettings["edit_plugin"] ?? "";
            string node_dll = ConfigurationManager.AppSettings["node_plugin"] ?? "";
            try
            {
                if(!String.IsNullOrEmpty(data_dll)) {
                    // The path is assigned before loading, so PluginDLL keeps this value even if
                    // the load below fails.
                    PluginDLL = Application.StartupPath + "\\" + data_dll;
                    // Editor mode is switched on before the factory is loaded and registered.
                    TemplateManager.IsEditor = true;
                    InstanceZoneFactory datafac = ReflectionUtil.LoadInterfaceFromDLL<InstanceZoneFactory>(PluginDLL);
                    // A DLL without an InstanceZoneFactory implementation becomes an exception
                    // carrying the file name, which the catch below shows.
                    if( datafac == null ) throw new Exception(data_dll);

                    TemplateManager.setFactory(datafac);
                }
            } catch (Exception e)
            {
                MessageBox.Show("数据插件初始化失败 : " + data_dll + "\n" + e.Message);
            }

            try
            {
                if (!String.IsNullOrEmpty(node_dll))
                {
                    // As with PluginDLL, ServerDLL is set before the load and stays set if it
                    // fails.
                    ServerDLL = Application.StartupPath + "\\" + node_dll;
                    ZoneNodeFactory nodefac = ReflectionUtil.LoadInterfaceFromDLL<ZoneNodeFactory>(ServerDLL);
                    if (nodefac == null) throw new Exception(node_dll);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("服务器插件初始化失败 : " + node_dll + "\n" + e.Message);
            }

            try
            {
                if (!String.IsNullOrEmpty(edit_dll))
                {
                    mDefaultGameEditorPlugin = new Plugins.Win32.Win32EditorGamePlugin();

                    try
                    {
                        // The editor DLL name is passed as configured, without the startup-path
                        // prefix used for the other two plugins.
                        Type pluginType = ReflectionUtil.LoadTypeFromDLL<IGameEditorPlugin>(edit_dll);
                        mGameEditorPlugin = (IGameEditorPlugin)ReflectionUtil.CreateInstance(pluginType);
                        if (mGameEditorPlugin == null) throw new Exception(pluginType.FullName);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message);
                        // On any load error, the message is shown and a built-in Win32 plugin
                        // takes over.
                        mGameEditorPlugin = new Plugins.Win32.Win32EditorGamePlugin();
                    }

                    // Both plugins receive PluginDLL, which is still null when data_plugin is
                    // empty.
                    mGameEditorPlugin.PluginDLL = PluginDLL;
                    mDefaultGameEditorPlugin.PluginDLL = PluginDLL;
                }
                else
                {
                    // With no edit_plugin setting the built-in Win32 plugin serves as both.
                    mDefaultGameEditorPlugin = new Plugins.Win32.Win32EditorGamePlugin();
                    mGameEditorPlugin = new Plugins.Win32.Win32EditorGamePlugin();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("编辑器插件初始化失败 : " + edit_dll + "\n" + e.Message);
            }
        }

        private static void InitDataPath()
        {
            string targetDataRoot = ConfigurationManager.AppSettings["data_root"];
            // The startup folder is the fallback root. It is replaced by StartupPath\data_root
            // when that folder has a data subfolder; for example, data_root "Game" needs
            // StartupPath\Game\data. Failing that, it is replaced by the parent folder when
            // StartupPath\..\data exists.
            Editor.SetDataRoot(Application.StartupPath);
            if (!String.IsNullOrEmpty(targetDataRoot) && System.IO.Directory.Exists(Application.StartupPath + "\\" + targetDataRoot + "\\data"))
            {
                Editor.SetDataRoot(System.IO.Path.GetFullPath(Application.StartupPath + "\\" + targetDataRoot));
            }
            else if (System.IO.Directory.Exists(Application.StartupPath + "\\..\\data"))
            {
                Editor.SetDataRoot(System.IO.Path.GetFullPath(Application.StartupPath + "\\.."));
            }
            // Writes the full message codec listing to codec.txt in the chosen root, replacing any
            // earlier file.
            System.IO.File.WriteAllText(Editor.EditorRootDir + "/codec.txt", TemplateManager.MessageCodec.ListAll(""));

            // Both plugins get the same root.
            mGameEditorPlugin.DataRoot = Editor.EditorRootDir;
            mDefaultGameEditorPlugin.DataRoot = Editor.EditorRootDir;
        }


        public static IGameEditorPlugin CurrentPlugin
        {
            get { return mGameEditorPlugin; }
        }

        public static IGameEditorPlugin DefaultPlugin
        {
            get { return mDefaultGameEditorPlugin; }
        }
    }
}
