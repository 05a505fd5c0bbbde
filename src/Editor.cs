/*
 * Hosts the main editor window. It binds one tree-and-grid panel per template kind (units, skills,
 * spells, buffs, items, unit triggers, unit events, scenes) to a tab page, loads them and four XML
 * configs from a data root, and offers save, resource audit, export and launch actions.
 * SetDataRoot must fix the static directories before the constructor runs; the constructor then
 * records itself as Instance, which the nested progress tasks read back. On load the configs are
 * read, the resource tree is built, and the panels are created and filled through a modal progress
 * dialog. Saving runs a task that renumbers duplicate serials, writes every panel, runs the game
 * plugin's export hooks and writes a checksum manifest.
 */
using CommonAI.Zone;
using CommonAI.Zone.ZoneEditor;
using CommonAIEditor.Scene;
using CommonFroms.G2D;
using CommonFroms.G2D.DataGrid;
using CommonLang;
using CommonLang.Concurrent;
using CommonLang.File;
using CommonLang.IO;
using CommonLang.Property;
using CommonLang.Protocol;
using CommonLang.XCSV;
using CommonLang.Xml;
using GameEditorPlugin;
using GameEditorPlugin.Utils;
using GameEditorPlugin.Win32.Runtime;
using GameEditorPluginServer;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace CommonAIEditor
{
    public class Editor : Form
    {
        /// <summary>
        /// Public static font with the same face, size and charset the designer code gives the
        /// form, so other code can draw with the form's font.
        /// </summary>
        public static Font EditorFont = new Font("微软雅黑", 9, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));

        /// <summary>
        /// Overwritten by every constructor call. LoadDataTask reads it in a field initializer, so
        /// a load task must not be built before an Editor exists.
        /// </summary>
        private static Editor s_instance;
        /// <summary>
        /// All four roots stay null until SetDataRoot runs. Every path property below dereferences
        /// them and would throw before that.
        /// </summary>
        private static DirectoryInfo s_editroot;
        private static DirectoryInfo s_proj_setting_root;
        private static DirectoryInfo s_datadir;
        private static DirectoryInfo s_resdir;

        /// <summary>
        /// One panel per template kind, created in InitAllTemplates during Load. They are null
        /// before that, so GetEditorTemplatesData, RefreshAll and the save task all need Load to
        /// have run.
        /// </summary>
        private DataManagerPanel<UnitInfo> units;
        private DataManagerPanel<SkillTemplate> skills;
        private DataManagerPanel<SpellTemplate> spells;
        private DataManagerPanel<BuffTemplate> buffs;
        private DataManagerPanel<ItemTemplate> items;
        private DataManagerPanel<UnitTriggerTemplate> unit_triggers;
        private DataManagerPanel<UnitEventTemplate> unit_events;
        private DataManagerPanel<SceneData> scenes;

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageUnits;
        private System.Windows.Forms.TabPage tabPageScene;
        private System.Windows.Forms.ToolStripMenuItem btn_saveALL;
        private System.Windows.Forms.TabPage tabPageSkills;
        private System.Windows.Forms.TabPage tabPageSpells;
        private System.Windows.Forms.TabPage tabPageItems;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.TabPage tabPageBuffs;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton2;
        private System.Windows.Forms.ToolStripMenuItem btn_SetTemplateConfig;
        private System.Windows.Forms.TabPage tabPageResource;
        private System.Windows.Forms.TreeView treeViewRes;
        private System.IO.FileSystemWatcher fileSystemWatcher1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ListView listViewRes;
        private System.Windows.Forms.ToolStripButton btnRunRes;
        private System.Windows.Forms.ToolStripButton btnRefreshRes;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ToolStripButton btnRemoveRes;
        private System.Windows.Forms.ToolStripDropDownButton toolStripPlugins;
        private System.Windows.Forms.ToolStripMenuItem btn_ScriptEdit;
        private System.Windows.Forms.ToolStripMenuItem btn_CleanRes;
        private System.Windows.Forms.TabPage tabPageUnitTriggers;
        private System.Windows.Forms.ToolStripMenuItem btn_saveALLCheck;
        private System.Windows.Forms.ToolStripMenuItem btn_SetTemplateExtConfig;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem btn_LoadLanguageCsv;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem btn_PlayBattleRecord;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem btn_OutputRes;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton3;
        private System.Windows.Forms.ToolStripMenuItem btn_CopyText;
        private System.Windows.Forms.TabPage tabPageUnitEvents;
        private System.Windows.Forms.ToolStripMenuItem btn_DefineTerrain;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem btn_UnitActionDefinition;
        private System.Windows.Forms.ToolStripMenuItem btn_exportAll;

        private System.ComponentModel.IContainer components = null;

        public static string EditorRootDir
        {
            get { return s_editroot.FullName; }
        }
        public static string EditorSettingDir
        {
            get { return s_proj_setting_root.FullName; }
        }
        public static string DataDir
        {
            get { return s_datadir.FullName; }
        }
        /// <summary>
        /// These sub-paths join with a forward slash while SetDataRoot uses backslashes. Windows
        /// path APIs accept both, so they name the same folders that InitAllTemplates passes to the
        /// panels.
        /// </summary>
        public static string DataDir_units
        {
            get { return DataDir + "/units"; }
        }
        public static string DataDir_skills
        {
            get { return DataDir + "/skills"; }
        }
        public static string DataDir_spells
        {
            get { return DataDir + "/spells"; }
        }
        public static string DataDir_buffs
        {
            get { return DataDir + "/buffs"; }
        }
        public static string DataDir_items
        {
            get { return DataDir + "/items"; }
        }
        public static string DataDir_unit_triggers
        {
            get { return DataDir + "/unit_triggers"; }
        }
        public static string DataDir_unit_events
        {
            get { return DataDir + "/unit_events"; }
        }
        public static string DataDir_scenes
        {
            get { return DataDir + "/scenes"; }
        }
        public static string ResDir
        {
            get { return s_resdir.FullName; }
        }

        public static Editor Instance
        {
            get { return Editor.s_instance; }
        }

        /// <summary>
        /// Must run before the constructor, which checks the settings folder. Given root X, the
        /// settings, data and resource roots become X\.setting, X\data and X\res. Building a
        /// DirectoryInfo does not create a folder, and only the settings folder is created, by the
        /// constructor. The resource loader is pointed at the same root.
        /// </summary>
        internal static void SetDataRoot(string root)
        {
            Editor.s_editroot = new DirectoryInfo(root);
            Editor.s_proj_setting_root = new DirectoryInfo(root + "\\.setting");
            Editor.s_datadir = new DirectoryInfo(root + "\\data");
            Editor.s_resdir = new DirectoryInfo(root + "\\res");
            DefaultResourceLoader.SetRoot(root);
        }

        /// <summary>
        /// When true, Load saves everything and disposes the window with no user interaction.
        /// </summary>
        private bool autoSave = false;
        public Editor(bool autoSave = false)
        {
            // Controls must exist first, because InitAllTemplates later reads the tab pages'
            // ImageKey values that are set in InitializeComponent.
            InitializeComponent();

            // Recorded before any panel or task is built, since LoadDataTask finds the editor only
            // through Instance.
            Editor.s_instance = this;
            if (!s_proj_setting_root.Exists)
            {
                s_proj_setting_root.Create();
            }
            GameEditorPropertyAdapter.Init();
            this.autoSave = autoSave;
        }

        public MessageFactoryGenerator MessageFactory { get { return TemplateManager.MessageCodec; } }
        public Config CFG { get; private set; }
        public ICommonConfig ExtCFG { get; private set; }
        public TerrainDefinitionMap TerrainDefinition { get; private set; }
        public UnitActionDefinitionMap UnitActionDefinition { get; private set; }

        /// <summary>
        /// Each of these properties builds a fresh FileInfo on every read, so a size or existence
        /// check made after a save sees the file as it was just written.
        /// </summary>
        public FileInfo SaveCfgFile
        {
            get { return new FileInfo(Editor.DataDir + "/config.xml"); }
        }
        public FileInfo SaveCfgExtFile
        {
            get { return new FileInfo(Editor.DataDir + "/config_ext.xml"); }
        }
        public FileInfo SaveTerrainDefinitionFile
        {
            get { return new FileInfo(Editor.DataDir + "/terrain_definition.xml"); }
        }
        public FileInfo SaveUnitActionDefinition
        {
            get { return new FileInfo(Editor.DataDir + "/unit_action_definition.xml"); }
        }
        /// <summary>
        /// Scans Brushes in list order and returns the first brush marked IsBlock. With no such
        /// brush, or an empty list, the result is null.
        /// </summary>
        public TerrainDefinitionMap.MapBlockBrush DefaultTerrainBrush
        {
            get
            {
                foreach (TerrainDefinitionMap.MapBlockBrush brush in TerrainDefinition.Brushes)
                {
                    if (brush.IsBlock)
                    {
                        return brush;
                    }
                }
                return null;
            }
        }
        public ImageList Icons { get { return imageList1; } }

        /// <summary>
        /// Keyed by template type. Filled in InitAllTemplates and used by the generic lookups, the
        /// selection dialogs, and SaveEditorStatus to reach every panel.
        /// </summary>
        HashMap<Type, IDataManager> template_panels = new HashMap<Type, IDataManager>();
        /// <summary>
        /// Keyed by tab page so the current tab resolves to its panel. The resource tab gets no
        /// entry.
        /// </summary>
        HashMap<TabPage, IDataManager> page_panels = new HashMap<TabPage, IDataManager>();

        /// <summary>
        /// Each panel gets a display name, a data folder under DataDir, a settings folder under
        /// EditorSettingDir, and its tab's icon key. Only the scene panel has its data grid turned
        /// off. Context menus and double-click handlers are attached before loading. The load comes
        /// last because LoadDataTask reads the panel fields in its constructor.
        /// </summary>
        private void InitAllTemplates()
        {
            units = new DataManagerPanel<UnitInfo>("单位", Editor.DataDir + "/units", Editor.EditorSettingDir + "/units", imageList1, "icons_tool_bar2.png", tabPageUnits.ImageKey);
            skills = new DataManagerPanel<SkillTemplate>("技能", Editor.DataDir + "/skills", Editor.EditorSettingDir + "/skills", imageList1, "icons_tool_bar2.png", this.tabPageSkills.ImageKey);
            spells = new DataManagerPanel<SpellTemplate>("法术", Editor.DataDir + "/spells", Editor.EditorSettingDir + "/spells", imageList1, "icons_tool_bar2.png", this.tabPageSpells.ImageKey);
            buffs = new DataManagerPanel<BuffTemplate>("BUFF", Editor.DataDir + "/buffs", Editor.EditorSettingDir + "/buffs", imageList1, "icons_tool_bar2.png", this.tabPageBuffs.ImageKey);
            items = new DataManagerPanel<ItemTemplate>("物品", Editor.DataDir + "/items", Editor.EditorSettingDir + "/items", imageList1, "icons_tool_bar2.png", this.tabPageItems.ImageKey);
            unit_triggers = new DataManagerPanel<UnitTriggerTemplate>("单位触发器", Editor.DataDir + "/unit_triggers", Editor.EditorSettingDir + "/unit_triggers", imageList1, "icons_tool_bar2.png", this.tabPageUnitTriggers.ImageKey);
            unit_events = new DataManagerPanel<UnitEventTemplate>("单位事件", Editor.DataDir + "/unit_events", Editor.EditorSettingDir + "/unit_events", imageList1, "icons_tool_bar2.png", this.tabPageUnitEvents.ImageKey);
            scenes = new DataManagerPanel<SceneData>("场景", Editor.DataDir + "/scenes", Editor.EditorSettingDir + "/scenes", imageList1, "icons_tool_bar2.png", this.tabPageScene.ImageKey);
            scenes.SetEnableDataGrid(false);

            tabPageUnits.Controls.Add(units);
            tabPageSkills.Controls.Add(skills);
            tabPageSpells.Controls.Add(spells);
            tabPageBuffs.Controls.Add(buffs);
            tabPageItems.Controls.Add(items);
            tabPageUnitTriggers.Controls.Add(unit_triggers);
            tabPageUnitEvents.Controls.Add(unit_events);
            tabPageScene.Controls.Add(scenes);

            template_panels.Put(typeof(UnitInfo), units);
            template_panels.Put(typeof(SkillTemplate), skills);
            template_panels.Put(typeof(SpellTemplate), spells);
            template_panels.Put(typeof(BuffTemplate), buffs);
            template_panels.Put(typeof(ItemTemplate), items);
            template_panels.Put(typeof(UnitTriggerTemplate), unit_triggers);
            template_panels.Put(typeof(UnitEventTemplate), unit_events);
            template_panels.Put(typeof(SceneData), scenes);

            page_panels.Put(tabPageUnits, units);
            page_panels.Put(tabPageSkills, skills);
            page_panels.Put(tabPageSpells, spells);
            page_panels.Put(tabPageBuffs, buffs);
            page_panels.Put(tabPageItems, items);
            page_panels.Put(tabPageUnitTriggers, unit_triggers);
            page_panels.Put(tabPageUnitEvents, unit_events);
            page_panels.Put(tabPageScene, scenes);

            {
                ToolStripMenuItem btn_openUnitEvent = new ToolStripMenuItem("单位事件编辑器");
                btn_openUnitEvent.Size = new System.Drawing.Size(136, 22);
                btn_openUnitEvent.Click += new System.EventHandler(this.openUnitEvent_Click);

                unit_events.AddChildMenuItem(0, btn_openUnitEvent);
                unit_events.AddChildMenuItem(1, new ToolStripSeparator());
                // openUnitEvent_Click takes EventArgs, yet the method group still binds to the
                // tree's handler type because TreeNodeMouseClickEventArgs derives from EventArgs.
                unit_events.GetTreeView().NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(openUnitEvent_Click);
            }
            {
                ToolStripMenuItem btn_sceneItemOpen = new ToolStripMenuItem("场景编辑器");
                btn_sceneItemOpen.Size = new System.Drawing.Size(136, 22);
                {
                    // The label embeds the active plugin's name, so EditorPlugin.CurrentPlugin
                    // must already be set when the editor loads.
                    ToolStripMenuItem btn_sceneOpenNode = new ToolStripMenuItem("打开(" + EditorPlugin.CurrentPlugin.Name + ")");
                    btn_sceneOpenNode.Size = new System.Drawing.Size(136, 22);
                    btn_sceneOpenNode.Click += new System.EventHandler(this.sceneBtn_OpenNode_Click);
                    btn_sceneItemOpen.DropDownItems.Add(btn_sceneOpenNode);

                    ToolStripMenuItem btn_sceneOpenNodeWin32 = new ToolStripMenuItem("打开(Win32)");
                    btn_sceneOpenNodeWin32.Size = new System.Drawing.Size(136, 22);
                    btn_sceneOpenNodeWin32.Click += new System.EventHandler(this.sceneBtn_OpenNodeWin32_Click);
                    btn_sceneItemOpen.DropDownItems.Add(btn_sceneOpenNodeWin32);
                }
                ToolStripMenuItem btn_sceneRun = new ToolStripMenuItem("运行");
                btn_sceneRun.Size = new System.Drawing.Size(136, 22);
                {
                    ToolStripMenuItem btn_sceneRunGame = new ToolStripMenuItem("运行(" + EditorPlugin.CurrentPlugin.Name + ")");
                    btn_sceneRunGame.Size = new System.Drawing.Size(136, 22);
                    btn_sceneRunGame.Click += new System.EventHandler(this.sceneBtn_RunGAME_Click);
                    btn_sceneRun.DropDownItems.Add(btn_sceneRunGame);

                    ToolStripMenuItem btn_sceneRunEMU = new ToolStripMenuItem("运行(Win32)");
                    btn_sceneRunEMU.Size = new System.Drawing.Size(136, 22);
                    btn_sceneRunEMU.Click += new System.EventHandler(this.sceneBtn_RunEMU_Click);
                    btn_sceneRun.DropDownItems.Add(btn_sceneRunEMU);

                    ToolStripMenuItem btn_sceneRunEMUServer = new ToolStripMenuItem("运行(Win32)服务器");
                    btn_sceneRunEMUServer.Size = new System.Drawing.Size(136, 22);
                    btn_sceneRunEMUServer.Click += new System.EventHandler(this.sceneBtn_RunEMUServer_Click);
                    btn_sceneRun.DropDownItems.Add(btn_sceneRunEMUServer);

                    btn_sceneRun.DropDownItems.Add(new ToolStripSeparator());

                    ToolStripMenuItem btn_sceneRunREC = new ToolStripMenuItem("运行并录制战报(Win32)");
                    btn_sceneRunREC.Size = new System.Drawing.Size(136, 22);
                    btn_sceneRunREC.Click += new System.EventHandler(this.sceneBtn_RunREC_Click);
                    btn_sceneRun.DropDownItems.Add(btn_sceneRunREC);

                    ToolStripMenuItem btn_sceneLoadREC = new ToolStripMenuItem("播放战报(Win32)");
                    btn_sceneLoadREC.Size = new System.Drawing.Size(136, 22);
                    btn_sceneLoadREC.Click += new System.EventHandler(this.sceneBtn_LoadREC_Click);
                    btn_sceneRun.DropDownItems.Add(btn_sceneLoadREC);
                }
                ToolStripMenuItem btn_sceneTest = new ToolStripMenuItem("测试寻路");
                btn_sceneTest.Size = new System.Drawing.Size(136, 22);
                btn_sceneTest.Click += new EventHandler(sceneBtn_TestAstar_Click);

                scenes.AddChildMenuItem(0, btn_sceneItemOpen);
                scenes.AddChildMenuItem(1, btn_sceneRun);
                scenes.AddChildMenuItem(2, btn_sceneTest);
                scenes.AddChildMenuItem(3, new ToolStripSeparator());

                // Double-clicking a scene node opens it with the Win32 scene plugin, the same as
                // the Win32 open item, not with the plugin named in the other open item.
                scenes.GetTreeView().NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(sceneBtn_DoubleClickNode);
            }

            {
                // Shown modally, so InitAllTemplates and the Load handler do not continue until
                // the load task has finished.
                LoadDataTask task = new LoadDataTask();
                new G2DProgressDialog(task).ShowDialog(this);
            }
        }

        /// <summary>
        /// Bundles the terrain and unit action maps with every node's data from each panel, in
        /// fixed panel order. The save and language tasks call this once in their constructors and
        /// work on that result.
        /// </summary>
        public EditorTemplatesData GetEditorTemplatesData()
        {
            return new EditorTemplatesData(TerrainDefinition, UnitActionDefinition,
                units.GetAllNodeData(),
                skills.GetAllNodeData(),
                spells.GetAllNodeData(),
                buffs.GetAllNodeData(),
                items.GetAllNodeData(),
                unit_triggers.GetAllNodeData(),
                unit_events.GetAllNodeData(),
                scenes.GetAllNodeData());
        }

        /// <summary>
        /// Reloads the display of all eight panels. LoadLanguageTask.Done calls this so replaced
        /// text becomes visible.
        /// </summary>
        public void RefreshAll()
        {
            units.RefreshData();
            skills.RefreshData();
            spells.RefreshData();
            buffs.RefreshData();
            items.RefreshData();
            unit_triggers.RefreshData();
            unit_events.RefreshData();
            scenes.RefreshData();
        }

        /// <summary>
        /// Asks every registered panel to store its editor status. This is separate from SaveAll,
        /// which the save task uses for template data. It runs on confirmed close and after an
        /// automatic save.
        /// </summary>
        public void SaveEditorStatus()
        {
            foreach (IDataManager panel in template_panels.Values)
            {
                panel.SaveEditorStatus();
            }
        }
        /// <summary>
        /// Loads the four XML configs in order, handing LoadXmlAs a freshly built default of each
        /// type. One exception stops the sequence: the later properties keep their previous value,
        /// which is null on first load, and a message box shows the error.
        /// </summary>
        private void loadCFG()
        {
            try
            {
                this.CFG = EditorTemplates.LoadXmlAs<Config>(SaveCfgFile.FullName, new Config());
                this.ExtCFG = EditorTemplates.LoadXmlAs<ICommonConfig>(SaveCfgExtFile.FullName, TemplateManager.Factory.CreateCommonCFG());
                this.TerrainDefinition = EditorTemplates.LoadXmlAs<TerrainDefinitionMap>(SaveTerrainDefinitionFile.FullName, new TerrainDefinitionMap());
                this.UnitActionDefinition = EditorTemplates.LoadXmlAs<UnitActionDefinitionMap>(SaveUnitActionDefinition.FullName, new UnitActionDefinitionMap());
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// FileMode.Create creates the file or replaces an existing one. Errors are shown in a
        /// message box instead of being thrown, so the caller carries on.
        /// </summary>
        private static void saveCFG(object obj, FileInfo file)
        {
            try
            {
                using (FileStream fs = new FileStream(file.FullName, FileMode.Create, FileAccess.Write))
                {
                    XmlUtil.SaveToXML(fs, obj, true);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// Writes all four configs. Each call catches its own error, so one failing file does not
        /// stop the rest.
        /// </summary>
        private void saveCFG()
        {
            saveCFG(this.CFG, SaveCfgFile);
            saveCFG(this.ExtCFG, SaveCfgExtFile);
            saveCFG(this.TerrainDefinition, SaveTerrainDefinitionFile);
            saveCFG(this.UnitActionDefinition, SaveUnitActionDefinition);
        }

        /// <summary>
        /// Runs SaveDataTask in a modal progress dialog. The check flag is passed through to every
        /// panel's SaveAll.
        /// </summary>
        private void saveAll(bool check = false)
        {
            SaveDataTask task = new SaveDataTask(this, check);
            new G2DProgressDialog(task).ShowDialog(this);
        }

        /// <summary>
        /// Registered as OnSaved on each SceneEditor, so saving inside a scene editor writes only
        /// that node through the scene panel.
        /// </summary>
        private void sceneEditor_onSavedScene(SceneEditor editor, G2DTreeNode<SceneData> node)
        {
            scenes.SaveNode(node);
        }

        /// <summary>
        /// The as-cast yields null when the panel registered for typeof(T) is not a
        /// DataManagerPanel of T.
        /// </summary>
        public DataManagerPanel<T> GetTemplateManager<T>() where T : class, ITemplateData, new()
        {
            return template_panels[typeof(T)] as DataManagerPanel<T>;
        }
        public TreeNode GetTemplateManagerTreeRoot<T>() where T : class, ITemplateData, new()
        {
            DataManagerPanel<T> panel = template_panels[typeof(T)] as DataManagerPanel<T>;
            if (panel != null)
            {
                return panel.TreeRoot;
            }
            return null;
        }
        /// <summary>
        /// Resolves the current tab through page_panels and returns that panel's selected data. The
        /// null check covers a page without a panel.
        /// </summary>
        public object GetSelectedObject()
        {
            IDataManager panel = page_panels[this.tabControl1.SelectedTab];
            if (panel != null)
            {
                return panel.SelectedData;
            }
            return null;
        }
        /// <summary>
        /// Nodes are keyed by the ID's decimal text, so ID 42 is looked up as "42".
        /// </summary>
        public T GetTemplateByType<T>(int id) where T : class, ITemplateData, new()
        {
            DataManagerPanel<T> panel = template_panels[typeof(T)] as DataManagerPanel<T>;
            if (panel != null)
            {
                return panel.GetNodeData(id.ToString());
            }
            return null;
        }
        public object GetTemplateByType(int id, Type type)
        {
            IDataManager panel = template_panels[type];
            if (panel != null)
            {
                return panel.GetNodeData(id.ToString());
            }
            return null;
        }
        /// <summary>
        /// Walks regions and their abilities in list order and returns the test actor template ID
        /// of the first player start whose force equals the argument. With two matching starts, the
        /// earlier one wins. With no match, it returns 1.
        /// </summary>
        public static int GetTestActorTemplateID(SceneData mData, int force)
        {
            foreach (RegionData region in mData.Regions)
            {
                foreach (AbilityData abl in region.Abilities)
                {
                    if (abl is PlayerStartAbilityData)
                    {
                        var start = abl as PlayerStartAbilityData;
                        if (start.START_Force == force)
                        {
                            return start.TestActorTemplateID;
                        }
                    }
                }
            }
            return 1;
        }
        /// <summary>
        /// Succeeds for any ITemplateData and gives its TemplateID. Null or any other object gives
        /// id 0 and false.
        /// </summary>
        public bool ConvertTemplateID(object obj, out int id)
        {
            if (obj != null)
            {
                if (obj is ITemplateData)
                {
                    id = (obj as ITemplateData).TemplateID;
                    return true;
                }
            }
            id = 0;
            return false;
        }
        /// <summary>
        /// Delegates to the panel registered for elementType. With no panel it returns null without
        /// showing anything.
        /// </summary>
        public object ShowSelectTemplateDialog(object obj, Type elementType)
        {
            IDataManager panel = template_panels[elementType];
            if (panel != null)
            {
                return panel.ShowSelectTemplateDialog(obj);
            }
            return null;
        }
        /// <summary>
        /// With no panel, the out value is 0 and the result is false, the same as
        /// ConvertTemplateID's failure case.
        /// </summary>
        public bool ShowSelectTemplateIDDialog(object obj, Type elementType, out int id)
        {
            IDataManager panel = template_panels[elementType];
            if (panel != null)
            {
                return panel.ShowSelectTemplateIDDialog(obj, out id);
            }
            id = 0;
            return false;
        }
        /// <summary>
        /// Shows the dialog modally with color preselected. Afterwards it adopts dialog.Data and
        /// writes it to disk no matter which button closed the dialog. Callers then see the saved
        /// map in TerrainDefinition and can still read the returned form.
        /// </summary>
        public FormTerrainDefinition ShowTerrainDefinitionDialog(IWin32Window owner, int color = 0)
        {
            FormTerrainDefinition dialog = new FormTerrainDefinition();
            dialog.SelectedColor = color;
            dialog.ShowDialog(owner);
            TerrainDefinition = dialog.Data;
            saveCFG(TerrainDefinition, SaveTerrainDefinitionFile);
            return dialog;
        }
        /// <summary>
        /// Same pattern as the terrain dialog: the result is adopted and written however the dialog
        /// was closed.
        /// </summary>
        public FormUnitActionDefinition ShowUnitActionDefinitionDialog(IWin32Window owner)
        {
            FormUnitActionDefinition dialog = new FormUnitActionDefinition();
            dialog.ShowDialog(owner);
            UnitActionDefinition = dialog.Data;
            saveCFG(UnitActionDefinition, SaveUnitActionDefinition);
            return dialog;
        }
        /// <summary>
        /// Scans from the editor root, not only res, so files under data and the settings folder
        /// appear too when the plugin accepts them. The old tree is cleared only after the scan
        /// finishes, and the new tree starts collapsed.
        /// </summary>
        private void InitAllResNode()
        {
            TreeNode root = new TreeNode("资源");
            root.ImageKey = "icons_tool_bar2.png";
            root.SelectedImageKey = "icons_tool_bar2.png";
            InitResNode(root, new DirectoryInfo(Editor.EditorRootDir));
            this.treeViewRes.Nodes.Clear();
            this.treeViewRes.Nodes.Add(root);
            this.treeViewRes.CollapseAll();
        }

        /// <summary>
        /// Adds the plugin-accepted files of dir to parent, then recurses into subfolders. A
        /// subfolder is attached only when its subtree holds at least one accepted file, so empty
        /// branches vanish. Returns the accepted-file count of the whole subtree: a folder with 2
        /// accepted files and one child folder holding 3 returns 5, and a child holding 0 is
        /// dropped.
        /// </summary>
        private int InitResNode(TreeNode parent, DirectoryInfo dir)
        {
            int filecount = 0;
            foreach (FileInfo file in dir.GetFiles())
            {
                if (EditorPlugin.CurrentPlugin.AcceptResource(EditorPlugin.DefaultPlugin, file.Name))
                {
                    TreeNode node = new TreeNode(file.Name);
                    node.Tag = file;
                    node.ImageKey = "icon_res.png";
                    node.SelectedImageKey = "icon_res.png";
                    parent.Nodes.Add(node);
                    filecount++;
                }
            }
            foreach (DirectoryInfo sub in dir.GetDirectories())
            {
                TreeNode subnode = new TreeNode(sub.Name);
                // The child node is filled before the code knows whether it will be kept. It is
                // discarded when the count comes back 0.
                int subfilecount = InitResNode(subnode, sub);
                if (subfilecount > 0)
                {
                    subnode.Tag = sub;
                    subnode.ImageKey = "icons_tool_bar2.png";
                    subnode.SelectedImageKey = "icons_tool_bar2.png";
                    parent.Nodes.Add(subnode);
                }
                filecount += subfilecount;
            }
            return filecount;
        }

        /// <summary>
        /// Starts a Move drag carrying the TreeNode itself. The list view inspects its Tag on enter
        /// and over.
        /// </summary>
        private void treeViewRes_ItemDrag(object sender, ItemDragEventArgs e)
        {
            this.treeViewRes.DoDragDrop(e.Item, DragDropEffects.Move);
        }

        /// <summary>
        /// Only file nodes are added; folder nodes carry a DirectoryInfo Tag and are ignored. There
        /// is no duplicate check, so dropping one file twice lists it twice, and btnRunRes then
        /// passes it twice.
        /// </summary>
        private void listView1_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                TreeNode node = e.Data.GetData(typeof(TreeNode)) as TreeNode;
                if (node.Tag is FileInfo)
                {
                    FileInfo file = node.Tag as FileInfo;
                    ListViewItem item = new ListViewItem(file.Name);
                    item.ImageKey = "icon_res.png";
                    item.Tag = file;
                    this.listViewRes.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Enter and Over use the same test, so the cursor shows Move only over a file node and
        /// None for folders or foreign data.
        /// </summary>
        private void listView1_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                TreeNode node = e.Data.GetData(typeof(TreeNode)) as TreeNode;
                if (node.Tag is FileInfo)
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }
            }
            e.Effect = DragDropEffects.None;
        }

        private void listView1_DragOver(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                TreeNode node = e.Data.GetData(typeof(TreeNode)) as TreeNode;
                if (node.Tag is FileInfo)
                {
                    e.Effect = DragDropEffects.Move;
                    return;
                }
            }
            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Opens one file in the plugin's model viewer. Folder nodes do nothing, and plugin errors
        /// are shown instead of thrown.
        /// </summary>
        private void treeViewRes_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.Tag is FileInfo)
            {
                try
                {
                    FileInfo file = e.Node.Tag as FileInfo;
                    EditorPlugin.CurrentPlugin.RunModelView(EditorPlugin.DefaultPlugin, file.FullName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }
        /// <summary>
        /// Passes every listed file, in list order, to the model viewer in one call. An empty list
        /// still makes the call, with an empty array.
        /// </summary>
        private void btnRunRes_Click(object sender, EventArgs e)
        {
            List<string> files = new List<string>();
            foreach (ListViewItem item in this.listViewRes.Items)
            {
                if (item.Tag is FileInfo)
                {
                    FileInfo file = item.Tag as FileInfo;
                    files.Add(file.FullName);
                }
            }
            try
            {
                EditorPlugin.CurrentPlugin.RunModelView(EditorPlugin.DefaultPlugin, files.ToArray());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void btnRemoveRes_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem item in this.listViewRes.SelectedItems)
            {
                this.listViewRes.Items.Remove(item);
            }
        }
        /// <summary>
        /// Empties the drop list only; the resource tree is not rebuilt.
        /// </summary>
        private void btnRefreshRes_Click(object sender, EventArgs e)
        {
            this.listViewRes.Items.Clear();
        }
        /// <summary>
        /// Audit without an output folder, so only the report file is produced.
        /// </summary>
        private void btn_CleanRes_Click(object sender, EventArgs e)
        {
            CleanResTask task = new CleanResTask(this);
            new G2DProgressDialog(task).ShowDialog(this);
        }
        /// <summary>
        /// Starts the folder picker at DataDir and skips the task when that same folder is chosen,
        /// so the export never copies data into itself. Cancelling also does nothing.
        /// </summary>
        private void btn_OutputRes_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.SelectedPath = DataDir;
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                if (!dialog.SelectedPath.Equals(Editor.DataDir))
                {
                    CleanResTask task = new CleanResTask(this, dialog.SelectedPath);
                    new G2DProgressDialog(task).ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Counts how often each file under res is referenced by templates and scenes. It logs
        /// missing, used and unused files into resource_info.csv under the editor root. When given
        /// an output folder, it copies data and res there, leaving out the unused res files. The
        /// constructor loads its own EditorTemplates from DataDir, so the audit reflects the files
        /// on disk, not the panels.
        /// </summary>
        public class CleanResTask : IProgress
        {
            private readonly Editor editor;
            private EditorTemplates templates;
            private EditorTemplatesData datas;
            private List<int> scenes_list;
            private DirectoryInfo output_dir;

            /// <summary>
            /// Progress is the sum of two counters: one step per template or scene scanned, plus
            /// whatever DirectoryCopy adds while copying.
            /// </summary>
            public override int Value { get { return used_progress.Value + copy_progress.Value; } }
            private AtomicInteger used_progress = new AtomicInteger(0);
            /// <summary>
            /// Keys are the full paths of every file under res, and all counts start at 0. The
            /// dictionary is sorted, so both report sections list files in key order.
            /// </summary>
            private SortedDictionary<string, AtomicInteger> file_list = new SortedDictionary<string, AtomicInteger>();
            private int used_count = 0;
            private int unused_count = 0;
            private int miss_count = 0;
            private StringBuilder logs = new StringBuilder();
            private AtomicInteger copy_progress = new AtomicInteger(0);
            private List<FileInfo> copyres = new List<FileInfo>();
            /// <summary>
            /// Full paths of res files with zero references, filled in Run and consulted by
            /// CopyResFilter.
            /// </summary>
            private HashSet<string> ignores = new HashSet<string>();

            public CleanResTask(Editor editor, string outputDir = null)
            {
                this.editor = editor;
                this.templates = new EditorTemplates(Editor.DataDir, TemplateManager.MessageCodec, false);
                this.templates.LoadAllTemplates(false, false);
                this.datas = templates.AllTemplatesExcludeScenes;
                this.scenes_list = templates.ListScenes();
                {
                    var files = CFiles.listAllFiles(new DirectoryInfo(Editor.ResDir));
                    foreach (FileInfo file in files)
                    {
                        file_list.Add(file.FullName, new AtomicInteger(0));
                    }

                }

                if (outputDir != null)
                {
                    this.output_dir = new DirectoryInfo(outputDir);
                    CFiles.listAllFiles(copyres, new DirectoryInfo(Editor.DataDir));
                    CFiles.listAllFiles(copyres, new DirectoryInfo(Editor.ResDir));
                }

                // One step per template file, per scene and per file to copy. For example, 200
                // template files, 10 scenes and no output folder give a maximum of 210.
                this.Maximum = datas.FileCount + scenes_list.Count + copyres.Count;
                this.Minimum = 0;
                this.Value = 0;
                this.Title = "检测资源文件使用";

            }

            /// <summary>
            /// Scans the non-scene templates, then each scene, counting references. A failure on
            /// one item is logged, and the finally block still advances progress. The used and
            /// unused sections are then written from the final counts, the report is saved, and the
            /// copy runs if its folder exists.
            /// </summary>
            public override void Run()
            {
                logs.AppendLine("------------------------------------------------------------------");
                logs.AppendLine("- 缺失文件统计 -");
                logs.AppendLine("------------------------------------------------------------------");
                foreach (ITemplateData data in datas.AllTemplates())
                {
                    this.Text = string.Format("{0}/{1} : {2}", this.Value, this.Maximum, data);
                    try
                    {
                        MarkInResources(data);
                    }
                    catch (Exception e)
                    {
                        logs.AppendLine(e.Message);
                    }
                    finally
                    {
                        used_progress.IncrementAndGet();
                    }
                }
                foreach (int sceneid in scenes_list)
                {
                    try
                    {
                        // Scenes are loaded one at a time here. A null result is skipped but still
                        // counted as progress.
                        var scene = templates.LoadScene(sceneid, true, false, true);
                        if (scene != null)
                        {
                            this.Text = string.Format("{0}/{1} : scene : {2}", this.Value, this.Maximum, scene);
                            MarkInResources(scene);
                        }
                    }
                    catch (Exception e)
                    {
                        logs.AppendLine(e.Message);
                    }
                    finally
                    {
                        used_progress.IncrementAndGet();
                    }
                }

                logs.AppendLine("------------------------------------------------------------------");
                logs.AppendLine("- 已使用文件统计 -");
                logs.AppendLine("------------------------------------------------------------------");
                foreach (KeyValuePair<string, AtomicInteger> entry in file_list)
                {
                    // Strips the editor root from the path. With root C:\game, the entry
                    // C:\game\res\a.png is reported as \res\a.png.
                    string file = entry.Key.Substring(Editor.EditorRootDir.Length);
                    int count = entry.Value.Value;
                    if (count > 0)
                    {
                        used_count++;
                        logs.AppendLine(string.Format("已使用文件:,{0} ,次数:{1}", file, count));
                    }
                }

                logs.AppendLine("------------------------------------------------------------------");
                logs.AppendLine("- 未使用文件统计 -");
                logs.AppendLine("------------------------------------------------------------------");
                foreach (KeyValuePair<string, AtomicInteger> entry in file_list)
                {
                    string file = entry.Key.Substring(Editor.EditorRootDir.Length);
                    int count = entry.Value.Value;
                    // Zero-count files are logged and added to ignores, so the copy step skips
                    // them.
                    if (count <= 0)
                    {
                        ignores.Add(entry.Key);
                        unused_count++;
                        logs.AppendLine(string.Format("未使用文件:,{0}", file));
                    }
                }

                logs.AppendLine("------------------------------------------------------------------");
                // Written as UTF-8, replacing the report from any earlier run.
                File.WriteAllText(Editor.EditorRootDir + "\\resource_info.csv", logs.ToString(), CUtils.UTF8);

                // Copies only when an output folder was given and still exists. Files under data
                // never enter ignores, so all of data is copied.
                if (output_dir != null && output_dir.Exists)
                {
                    CFiles.DirectoryCopy(Editor.DataDir, output_dir.FullName + "\\data", true, CopyResFilter, copy_progress);
                    CFiles.DirectoryCopy(Editor.ResDir, output_dir.FullName + "\\res", true, CopyResFilter, copy_progress);
                }
            }

            /// <summary>
            /// Called by DirectoryCopy for each source file. ignore is true only for the unused res
            /// files, and the status text is updated only for files that are actually copied.
            /// </summary>
            private void CopyResFilter(FileInfo src, out bool ignore)
            {
                ignore = ignores.Contains(src.FullName);
                if (!ignore)
                {
                    this.Text = string.Format("复制资源 : {2}", this.Value, this.Maximum, src);
                }
            }

            /// <summary>
            /// Reports the three totals gathered in Run and where the report was written.
            /// </summary>
            public override void Done()
            {
                MessageBox.Show("资源检测结束！\n * 已使用文件：" + used_count +
                   "\n * 未使用文件：" + unused_count +
                   "\n * 缺失文件数：" + miss_count + "\n报告已存入:" + Editor.EditorRootDir + "\\resource_info.csv");
            }

            /// <summary>
            /// Asks templates for every path that data references, keyed by path. Each nonblank key
            /// is joined to the editor root and normalized through FileInfo, so a key such as
            /// res\a.png and the file_list entry for that file meet on the same full path. A hit
            /// increments that file's counter. A miss raises miss_count and logs the object, its
            /// type and the referencing field.
            /// </summary>
            private void MarkInResources(object data)
            {
                HashMap<string, FieldAttributeValue> maps = templates.SelectTemplatesAsMap(data);
                foreach (KeyValuePair<string, FieldAttributeValue> entry in maps)
                {
                    if (!string.IsNullOrWhiteSpace(entry.Key))
                    {
                        FileInfo file = new FileInfo((Editor.EditorRootDir + "\\" + entry.Key).Trim());
                        AtomicInteger c;
                        // Matching is by exact key string, so a path that differs from the file on
                        // disk only in letter case counts as missing.
                        if (file_list.TryGetValue(file.FullName, out c))
                        {
                            c.IncrementAndGet();
                        }
                        else
                        {
                            miss_count++;
                            logs.AppendLine(string.Format("缺失文件:,{0} ,对象:{1}, 类型:{2},字段:{3}", entry.Key, data, data.GetType(), entry.Value.Field.Name));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads every panel from disk in a fixed order against one shared counter. Maximum is the
        /// sum of each panel's GetTryLoadCount, and Value reads the counter that each LoadAll
        /// advances, so the bar reaches the end only when those two agree. Done refreshes all
        /// panels once loading is over.
        /// </summary>
        private class LoadDataTask : IProgress
        {
            /// <summary>
            /// Taken from Instance at construction, so the editor must be built and its panels
            /// created first.
            /// </summary>
            private readonly Editor editor = Editor.Instance;
            private AtomicInteger mNodeProgress = new AtomicInteger(0);//读取节点进度
            public LoadDataTask()
            {
                this.Title = "加载中...";
                this.Maximum =
                    editor.units.GetTryLoadCount() +
                    editor.skills.GetTryLoadCount() +
                    editor.spells.GetTryLoadCount() +
                    editor.buffs.GetTryLoadCount() +
                    editor.items.GetTryLoadCount() +
                    editor.unit_triggers.GetTryLoadCount() +
                    editor.unit_events.GetTryLoadCount() +
                    editor.scenes.GetTryLoadCount();

            }

            public override int Value
            {
                get { return mNodeProgress.Value; }
            }

            public override void Run()
            {
                this.Text = "加载单位"; editor.units.LoadAll(mNodeProgress);
                this.Text = "加载技能"; editor.skills.LoadAll(mNodeProgress);
                this.Text = "加载法术"; editor.spells.LoadAll(mNodeProgress);
                this.Text = "加载BUFF"; editor.buffs.LoadAll(mNodeProgress);
                this.Text = "加载物品"; editor.items.LoadAll(mNodeProgress);
                this.Text = "加载单位触发器"; editor.unit_triggers.LoadAll(mNodeProgress);
                this.Text = "加载单位事件"; editor.unit_events.LoadAll(mNodeProgress);
                this.Text = "加载场景"; editor.scenes.LoadAll(mNodeProgress);
            }
            public override void Done()
            {
                editor.units.Refresh();
                editor.skills.Refresh();
                editor.spells.Refresh();
                editor.buffs.Refresh();
                editor.items.Refresh();
                editor.unit_triggers.Refresh();
                editor.unit_events.Refresh();
                editor.scenes.Refresh();
            }
        }
        /// <summary>
        /// Saves everything in one pass: serial fix-up, configs, all panels, the language file, the
        /// plugin export hooks, spreadsheet conversion, then the checksum manifest and an optional
        /// external builder. Progress is assembled from one node counter and four fractional
        /// counters.
        /// </summary>
        private class SaveDataTask : IProgress
        {
            private bool check;
            private readonly Editor editor;
            private readonly EditorTemplatesData all_nodes;
            private readonly List<FileInfo> plugin_files;

            private string mState = "";

            private bool mIsDone = false;

            private AtomicInteger mNodeProgress = new AtomicInteger(0);//编辑器节点进度
            private AtomicFloat mXLSProgress = new AtomicFloat(0);//具体插件的xls数据转xcsv过程
            private AtomicFloat mPluginProgress = new AtomicFloat(0);//插件数据包进度
            private AtomicFloat mPluginCSVProgress = new AtomicFloat(0);//解析插件csv到具体数据的过程
            private AtomicFloat mLanguageProgress = new AtomicFloat(0);//加载国际化数据的进度
            /// <summary>
            /// Total node file count. The node share of Value is divided by it.
            /// </summary>
            private int mNodeMax = 0;
            private float mXLSMax = 0;


            /// <summary>
            /// Takes the node snapshot and the plugin's spreadsheet list up front, and both size
            /// the progress bar.
            /// </summary>
            public SaveDataTask(Editor editor, bool check)
            {
                this.check = check;
                this.editor = editor;
                this.all_nodes = editor.GetEditorTemplatesData();
                this.plugin_files = checkPlugins();

                this.mNodeMax = all_nodes.FileCount;
                this.mXLSMax = this.plugin_files.Count;
            }

            public override string Title
            {
                get { return "保存中..."; }
            }
            public override string Text
            {
                get { return this.mState; }
            }
            public override int Minimum
            {
                get { return 0; }
            }

            /// <summary>
            /// Reserves 100 for nodes, 100 for the language file unless simple generation is on, 10
            /// spare, and 100 twice per plugin spreadsheet. With 3 spreadsheets and full
            /// generation: 100 + 100 + 10 + 300 + 300 = 810.
            /// </summary>
            public override int Maximum
            {
                get { return (int)(100 + 100 * (Program.g_SimpleGen ? 0 : 1) + 10 + 100 * mXLSMax + 100 * mXLSMax); }
            }

            /// <summary>
            /// Nodes contribute a 0 to 100 share: halfway through 400 node files gives 50. Each
            /// float counter is multiplied by 100 and added on top.
            /// </summary>
            public override int Value
            {
                get {
                    return (int)(
                        0 + 
                        100f * mNodeProgress.Value / mNodeMax + 
                        100*mLanguageProgress.Value +
                        100*mPluginProgress.Value +
                        100 * mPluginCSVProgress.Value +
                        100*mXLSProgress.Value); }
            }

            public override bool IsDone
            {
                get { return mIsDone; }
            }

            /// <summary>
            /// Steps run strictly in sequence on one thread, and mState names the current one for
            /// the dialog.
            /// </summary>
            public override void Run()
            {
                mState = "生成序列号";
                // Renumbers duplicate serial numbers before anything is written, so every file
                // saved below carries unique values.
                new SerialMaker().Gen(all_nodes);
                List<FileInfo> gen_md5_files = new List<FileInfo>();

                //保存全局参数
                editor.saveCFG();

                mState = "保存单位";
                editor.units.SaveAll(mNodeProgress, check);

                mState = "保存技能";
                editor.skills.SaveAll(mNodeProgress, check);

                mState = "保存法术";
                editor.spells.SaveAll(mNodeProgress, check);

                mState = "保存BUFF";
                editor.buffs.SaveAll(mNodeProgress, check);

                mState = "保存物品";
                editor.items.SaveAll(mNodeProgress, check);

                mState = "保存单位触发器";
                editor.unit_triggers.SaveAll(mNodeProgress, check);

                mState = "保存单位事件";
                editor.unit_events.SaveAll(mNodeProgress, check);

                mState = "保存场景";
                editor.scenes.SaveAll(mNodeProgress, check);

                // Skipped under simple generation, matching the 100 that Maximum leaves out in
                // that case.
                if (!Program.g_SimpleGen)
                {
                    mState = "生成语言文件";
                    string csv_lang = EditorTemplates.GenLocalizationCsv(all_nodes,mLanguageProgress);
                    File.WriteAllText(Editor.EditorRootDir + "\\language.csv", csv_lang, CUtils.UTF8);
                }
                // Config files and each panel's checksum file are collected for the version
                // manifest. The plugin hooks below receive the same list.
                gen_md5_files.Add(editor.SaveCfgFile);
                gen_md5_files.Add(editor.SaveCfgExtFile);
                gen_md5_files.Add(editor.SaveTerrainDefinitionFile);
                gen_md5_files.Add(editor.units.GetMd5File());
                gen_md5_files.Add(editor.skills.GetMd5File());
                gen_md5_files.Add(editor.spells.GetMd5File());
                gen_md5_files.Add(editor.buffs.GetMd5File());
                gen_md5_files.Add(editor.items.GetMd5File());
                gen_md5_files.Add(editor.unit_triggers.GetMd5File());
                gen_md5_files.Add(editor.unit_events.GetMd5File());
                gen_md5_files.Add(editor.scenes.GetMd5File());
                try
                {
                    mState = "保存各游戏扩展插件:" + TemplateManager.Factory.GetType().Name;
                    // The plugin gets the node snapshot, the data folder and the manifest list.
                    // Anything it adds to gen_md5_files ends up in ver.md5.
                    TemplateManager.Factory.Formula.OnEditorSaving(all_nodes, new DirectoryInfo(Editor.DataDir), gen_md5_files, mPluginProgress);
                    //生成具体插件的XCSV
                    {
                        List<XCSVMeta> list = new List<XCSVMeta>();
                        foreach (FileInfo file in plugin_files)
                        {
                            mState = "生成插件数据:" + file.Name;
                            XLS2XCSV xcsv = new XLS2XCSV(file);
                            xcsv.Load(mXLSProgress);
                            // Records each spreadsheet's last write time in a static map shared by
                            // every save task in this process.
                            savedPluginFileTimes.Put(file.FullName, file.LastWriteTime);
                            list.Add(xcsv.Meta);
                        }
                        mState = "解析插件数据:" + TemplateManager.Factory.GetType().Name;
                        // Runs after every spreadsheet is converted, so the plugin receives the
                        // full list of metadata at once.
                        TemplateManager.Factory.Formula.OnEditorPluginSaved(all_nodes, list, gen_md5_files, mPluginCSVProgress);
                    }

                    mState = "生成资源版本号";
                    genResourceVersion(gen_md5_files);
                    // The path is relative to the process working directory, and the step is
                    // skipped silently when the builder is absent. When present, it runs hidden
                    // through cmd, and the save waits for it to exit.
                    FileInfo bat_http_gen = new FileInfo("../../Http/ResBuilder.exe");
                    if (bat_http_gen.Exists)
                    {
                        Process commonRes = Process.Start(new ProcessStartInfo("cmd.exe", "/C ResBuilder.exe -np -!uires -!lua -!uiconvertbin")
                        {
                            CreateNoWindow = true,
                            UseShellExecute = false,
                            WorkingDirectory = "../../Http"
                        });
                        commonRes.WaitForExit();
                        commonRes.Close();
                    }
                }finally
                {
                    // Set even when a plugin step throws, so the dialog sees the task end. The
                    // exception itself still propagates out of Run.
                    mState = "完成";
                    mIsDone = true;
                }
            }
            /// <summary>
            /// Static, so entries persist across save tasks. Nothing in this file reads it back.
            /// </summary>
            private static HashMap<string, DateTime> savedPluginFileTimes = new HashMap<string, DateTime>();

            /// <summary>
            /// Writes one line per file: its MD5, its size right-aligned to 12 characters, and its
            /// path with the data root cut off. A 1234-byte file gets eight spaces before 1234. An
            /// MD5 of all these lines is then inserted first, followed by CRLF, and the text is
            /// written to ver.md5 in DataDir. Every listed file must lie under DataDir for the cut
            /// to hold.
            /// </summary>
            private void genResourceVersion(List<FileInfo> gen_md5_files)
            {
                DirectoryInfo root = new DirectoryInfo(Editor.DataDir);
                StringBuilder builder = new StringBuilder();
                foreach (FileInfo file in gen_md5_files)
                {
                    //menu.md5 : 12345 : main/lua/menu/lua.txt
                    string md5 = CMD5.CalculateMD5(file);
                    long size = file.Length;
                    builder.AppendLine(string.Format("{0} : {1,12} : {2}", md5, size, file.FullName.Substring(root.FullName.Length)));
                }

                builder.Insert(0, CMD5.CalculateMD5(builder.ToString(), CUtils.UTF8) + "\r\n"); 

                File.WriteAllText(Editor.DataDir + "\\ver.md5", builder.ToString(),CUtils.UTF8);
            }

            /// <summary>
            /// The game plugin decides which spreadsheet files under DataDir are converted. Their
            /// count sizes the progress bar.
            /// </summary>
            private List<FileInfo> checkPlugins()
            {
                List<FileInfo> files = new List<FileInfo>();
                TemplateManager.Factory.Formula.ListXCSVFiles(new DirectoryInfo(Editor.DataDir), files);
                return files;
            }
        }
        /// <summary>
        /// Makes every serial number found in the template data distinct. It leaves the first
        /// holder of each number untouched and renumbers the later holders.
        /// </summary>
        private class SerialMaker
        {
            /// <summary>
            /// Repeats until a pass finds no duplicates. Each pass collects every ISNData reachable
            /// from alldata and gives each repeat holder the lowest number from 1 that the pass has
            /// not seen. n is not advanced after a reassignment, so two repeats in one pass can get
            /// the same number, and the next pass catches that. Example: three objects holding 5
            /// become 5, 1, 1, then 5, 1, 2, and the third pass ends the loop.
            /// </summary>
            public void Gen(EditorTemplatesData alldata)
            {
                HashMap<UInt32, ISNData> maps = new HashMap<uint, ISNData>();
                List<ISNData> all = new List<ISNData>();
                List<ISNData> rep_sns = new List<ISNData>();

                while (true)
                {
                    maps.Clear();
                    all.Clear();
                    rep_sns.Clear();
                    PropertyUtil.CollectFieldTypeValues<ISNData>(alldata, all);
                    foreach (ISNData sns in all)
                    {
                        if (maps.ContainsKey(sns.SerialNumber))
                        {
                            rep_sns.Add(sns);
                        }
                        else
                        {
                            maps.Put(sns.SerialNumber, sns);
                        }
                    }

                    if (rep_sns.Count > 0)
                    {
                        uint n = 1;
                        foreach(ISNData sns in rep_sns)
                        {
                            // Resumes from where the previous search stopped, since every number
                            // below n was already found taken in this pass.
                            for(; n < UInt32.MaxValue;n++)
                            {
                                if (!maps.ContainsKey(n))
                                {
                                    sns.RegenSerialNumber(n);
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Applies a language CSV to the template data. The whole file is read in the constructor,
        /// so a missing or unreadable file throws there and is reported by btn_LoadLanguageCsv, not
        /// inside the dialog. Run works on the snapshot from GetEditorTemplatesData, Maximum is the
        /// table's row count, and Done refreshes every panel so replaced text appears.
        /// </summary>
        private class LoadLanguageTask : IProgress
        {
            private Editor editor;
            private EditorTemplatesData allnodes;
            public override int Value
            {
                get { return progress.Value; }
            }

            private AtomicInteger progress = new AtomicInteger(0);


            private CsvTable table = new CsvTable();
            public LoadLanguageTask(string file, Editor editor)
            {
                this.editor = editor;
                this.allnodes = editor.GetEditorTemplatesData();
                table.LoadFromText(File.ReadAllText(file, CUtils.UTF8));

                this.Title = "Load Language : " + file;
                this.Text = "替换字段中...";
                this.Maximum = table.MaxRow;
                this.Minimum = 0;
                this.IsDone = false;
            }

            public override void Run()
            {
                EditorTemplates.LoadLocalizationCsv(allnodes,table, progress);
                this.IsDone = true;
            }

            public override void Done()
            {
                editor.RefreshAll();
            }
        }
        #region 编辑器主窗口
        /// <summary>
        /// Order matters: configs first, then the resource tree, then the panels, whose load dialog
        /// runs modally. With autoSave, the window saves everything, stores panel status and
        /// disposes itself inside Load. An exception in any step is shown, and the window stays
        /// open with whatever had loaded.
        /// </summary>
        private void Editor_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = "GameEditor : " + EditorRootDir;

                loadCFG();
                InitAllResNode();
                InitAllTemplates();
                if (autoSave)
                {
                    saveAll(false);
                    SaveEditorStatus();
                    this.Dispose(true);
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        /// <summary>
        /// Confirming stores each panel's status and lets the form close. Cancelling sets e.Cancel
        /// and keeps it open. Template data is not saved here.
        /// </summary>
        private void Editor_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (MessageBox.Show(this, "确认关闭？", "确认关闭？", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                SaveEditorStatus();
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Ctrl+S lands here and saves without the check pass.
        /// </summary>
        private void btn_saveAll_Click(object sender, EventArgs e)
        {
            saveAll(false);
        }
        /// <summary>
        /// Same save as above, but with check set to true for every panel's SaveAll.
        /// </summary>
        private void btn_saveALLCheck_Click(object sender, EventArgs e)
        {
            saveAll(true);
        }

        private void sceneBtn_DoubleClickNode(object sender, TreeNodeMouseClickEventArgs e)
        {
            OpenScene(scenes.GetSelectedNode(), new Plugins.Win32.Win32ScenePlugin());
        }
        private void sceneBtn_OpenNodeWin32_Click(object sender, EventArgs e)
        {
            OpenScene(scenes.GetSelectedNode(), new Plugins.Win32.Win32ScenePlugin());
        }
        /// <summary>
        /// Uses the active plugin's scene plugin, unlike the double-click and Win32 handlers above.
        /// </summary>
        private void sceneBtn_OpenNode_Click(object sender, EventArgs e)
        {
            OpenScene(scenes.GetSelectedNode(), EditorPlugin.CurrentPlugin.CreateScenePlugin(EditorPlugin.DefaultPlugin));
        }

        /// <summary>
        /// Opens a path-finding test window for the selected scene using the current terrain
        /// definition. Nothing happens when no scene is selected.
        /// </summary>
        private void sceneBtn_TestAstar_Click(object sender, EventArgs e)
        {
            SceneData data = scenes.GetSelectedData();
            if (data != null)
            {
                new FormAstar(DataDir_scenes, Instance.TerrainDefinition, data).Show();
            }
        }

        #endregion
        #region 可视化工具
        /// <summary>
        /// Works on whichever tab is current. On the resource tab, or with a non-template
        /// selection, nothing is copied.
        /// </summary>
        private void btn_CopyText_Click(object sender, EventArgs e)
        {
            object obj = GetSelectedObject();
            if (obj is ITemplateData)
            {
                Clipboard.SetText((obj as ITemplateData).TemplateID.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Local play without recording; the recording handler below differs only in passing true.
        /// </summary>
        private void sceneBtn_RunEMU_Click(object sender, EventArgs e)
        {
            SceneData select = scenes.GetSelectedData();
            if (select != null)
            {
                EditorPlugin.CurrentPlugin.RunLocalPlay(EditorPlugin.DefaultPlugin, new DirectoryInfo(Editor.DataDir), select.ID, false);
            }
        }

        /// <summary>
        /// Starts the selected scene through the plugin's server play mode on the same data folder.
        /// </summary>
        private void sceneBtn_RunEMUServer_Click(object sender, EventArgs e)
        {
            SceneData select = scenes.GetSelectedData();
            if (select != null)
            {
                EditorPlugin.CurrentPlugin.RunServerPlay(EditorPlugin.DefaultPlugin, new DirectoryInfo(Editor.DataDir), select.ID);
            }
        }

        private void sceneBtn_RunREC_Click(object sender, EventArgs e)
        {
            SceneData select = scenes.GetSelectedData();
            if (select != null)
            {
                EditorPlugin.CurrentPlugin.RunLocalPlay(EditorPlugin.DefaultPlugin, new DirectoryInfo(Editor.DataDir), select.ID, true);
            }
        }
        private void sceneBtn_LoadREC_Click(object sender, EventArgs e)
        {
            LoadBattleRecord();
        }

        /// <summary>
        /// The test actor comes from the scene's player start for force 0, or template 1 when none
        /// matches.
        /// </summary>
        private void sceneBtn_RunGAME_Click(object sender, EventArgs e)
        {
            SceneData select = scenes.GetSelectedData();
            if (select != null)
            {
                try
                {
                    EditorPlugin.CurrentPlugin.RunTest(EditorPlugin.DefaultPlugin, Editor.DataDir, select.ID, Editor.GetTestActorTemplateID(select, 0));
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message);
                }
            }
        }

        private void btn_SetTemplateConfig_Click(object sender, EventArgs e)
        {
            // The field editor works on a copy of CFG. The result is adopted and saved only on OK
            // with a non-null object.
            G2DFieldEditor editor = new G2DFieldEditor(CFG.GetType(), CFG, false);
            if (editor.ShowDialog(this) == DialogResult.OK)
            {
                if (editor.EditObject != null)
                {
                    CFG = editor.EditObject as Config;
                    saveCFG(CFG, SaveCfgFile);
                }
            }
        }

        private void btn_DefineTerrain_Click(object sender, EventArgs e)
        {
            ShowTerrainDefinitionDialog(this);
        }

        private void btn_DefineUnitAction_Click(object sender, EventArgs e)
        {
            ShowUnitActionDefinitionDialog(this);
        }

        /// <summary>
        /// Same copy-and-adopt flow as the game config, applied to the plugin's extended config and
        /// its own file.
        /// </summary>
        private void btn_SetTemplateExtConfig_Click(object sender, EventArgs e)
        {
            G2DFieldEditor editor = new G2DFieldEditor(ExtCFG.GetType(), ExtCFG, false);
            if (editor.ShowDialog(this) == DialogResult.OK)
            {
                if (editor.EditObject != null)
                {
                    ExtCFG = editor.EditObject as ICommonConfig;
                    saveCFG(ExtCFG, SaveCfgExtFile);
                }
            }
        }
        private void btn_ScriptEdit_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The CSV is read inside the task's constructor, so the try here also catches unreadable
        /// files.
        /// </summary>
        private void btn_LoadLanguageCsv_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = Editor.EditorRootDir;
            dialog.Filter = "CSV语言配置(*.csv)|*.csv|文本文件(*.txt)|*.txt|所有文件(*.*)|*.*";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    LoadLanguageTask task = new LoadLanguageTask(dialog.FileName, this);
                    new G2DProgressDialog(task).ShowDialog(this);
                }
                catch (Exception ee)
                {
                    MessageBox.Show(ee.Message);
                }
            }
        }

        private void btn_PlayBattleRecord_Click(object sender, EventArgs e)
        {
            LoadBattleRecord();
        }

        /// <summary>
        /// Each call opens a new non-modal editor for the selected event. Closing it always saves,
        /// whatever the user did.
        /// </summary>
        private void openUnitEvent_Click(object sender, EventArgs e)
        {
            UnitEventTemplate data = unit_events.GetSelectedData();
            if (data != null)
            {
                Unit.UnitEventEditor eventEditor = new Unit.UnitEventEditor(unit_events, data);
                eventEditor.FormClosed += (sender2, e2) =>
                {
                    eventEditor.Save();
                    eventEditor = null;
                };
                eventEditor.Show();
            }
        }

        /// <summary>
        /// A null plugin falls back to the active plugin's scene plugin, and a null node does
        /// nothing. Each opened scene editor is non-modal and saves through
        /// sceneEditor_onSavedScene.
        /// </summary>
        private void OpenScene(G2DTreeNode<SceneData> node, ISceneEditorPlugin plugin = null)
        {
            if (plugin == null)
            {
                plugin = EditorPlugin.CurrentPlugin.CreateScenePlugin(EditorPlugin.DefaultPlugin);
            }
            if (node != null)
            {
                SceneEditor editor = new SceneEditor(scenes, node, plugin);
                editor.OnSaved += sceneEditor_onSavedScene;
                editor.Show();
            }
        }


        /// <summary>
        /// Shared by the scene run menu and the File menu entry.
        /// </summary>
        private void LoadBattleRecord()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.InitialDirectory = Editor.EditorRootDir;
            dialog.Filter = "REC战报文件(*.rec)|*.rec|所有文件(*.*)|*.*";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                FileStream fs = null;
                try
                {
                    // The stream is handed to the replay form and is not closed by this method
                    // unless the replay fails to start.
                    fs = new FileStream(dialog.FileName, FileMode.Open, FileAccess.Read);
                    FormRuntimeGameReplay form = new FormRuntimeGameReplay();
                    form.StartPlay(Editor.DataDir, fs);
                    form.Show();
                }
                catch (Exception ee)
                {
                    if (fs != null) fs.Close();
                    MessageBox.Show(ee.Message);
                }
            }
        }

        /// <summary>
        /// Runs ResBuilder.exe from the working directory and waits for it. It then finds the
        /// export folder, from the remembered file or by asking, and copies the two built outputs
        /// there.
        /// </summary>
        private void btn_exportAll_Click(object sender, EventArgs e)
        {
            Process resBuilder = Process.Start("ResBuilder.exe");
            resBuilder.WaitForExit();


            String exportDir = null;
            String dirCFG = "./lastSave.cfg";
            // The remembered folder is read as up to 255 bytes of UTF-8 text. A folder that no
            // longer exists, or a read error, falls back to asking.
            if (File.Exists(dirCFG))
            {
                try
                {
                    FileStream fsDir = new FileStream(dirCFG, FileMode.Open, FileAccess.Read);
                    byte[] dirbt = new byte[256];
                    int dirlen = fsDir.Read(dirbt, 0, dirbt.Length - 1);
                    if (dirlen > 0)
                    {
                        exportDir = Encoding.UTF8.GetString(dirbt, 0, dirlen);
                        if (!Directory.Exists(exportDir))
                        {
                            exportDir = null;
                        }
                    }
                    fsDir.Close();
                }
                catch (Exception)
                {

                }
            }

            // Cancelling returns without copying, even though ResBuilder has already run. The
            // chosen folder is stored for the next export, and a failure to store it is ignored.
            if (exportDir == null)
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog();
                dialog.Description = "选择文件所在文件夹目录";

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    exportDir = dialog.SelectedPath;

                    try
                    {
                        FileStream fsDir = new FileStream(dirCFG, FileMode.Create, FileAccess.ReadWrite);
                        byte[] dirbt = Encoding.UTF8.GetBytes(exportDir);

                        fsDir.Write(dirbt, 0, dirbt.Length);
                        fsDir.Close();
                    }
                    catch (Exception)
                    {

                    }
                }
                else
                {
                    return;
                }
            }

            // Both source paths are relative to the working directory, and existing files of the
            // same name are overwritten. A missing output throws out of the handler.
            File.Copy("./resBuilder/out/bin/e1.bin", Path.Combine(exportDir, "e1.bin"), true);
            File.Copy("./resBuilder/out/bin/ex.bin", Path.Combine(exportDir, "ex.bin"), true);
        }

        /// <summary>
        /// components owns the image list created in InitializeComponent, so it is disposed with
        /// the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tab pages (scene first), the resource split view with its drop list, and the
        /// File, Edit, Settings and Extension menus, and wires their handlers. The tab ImageKey
        /// values set here are what InitAllTemplates hands to the panels. Image list entries are
        /// keyed by file name, and those keys are what the resource tree and list use. Ctrl+S saves
        /// all, Ctrl+C copies the selected template ID, and the script editor item starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Editor));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageScene = new System.Windows.Forms.TabPage();
            this.tabPageUnits = new System.Windows.Forms.TabPage();
            this.tabPageSkills = new System.Windows.Forms.TabPage();
            this.tabPageSpells = new System.Windows.Forms.TabPage();
            this.tabPageBuffs = new System.Windows.Forms.TabPage();
            this.tabPageItems = new System.Windows.Forms.TabPage();
            this.tabPageUnitTriggers = new System.Windows.Forms.TabPage();
            this.tabPageUnitEvents = new System.Windows.Forms.TabPage();
            this.tabPageResource = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeViewRes = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.listViewRes = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.btnRefreshRes = new System.Windows.Forms.ToolStripButton();
            this.btnRemoveRes = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnRunRes = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.btn_saveALL = new System.Windows.Forms.ToolStripMenuItem();
            this.btn_saveALLCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.btn_LoadLanguageCsv = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.btn_CleanRes = new System.Windows.Forms.ToolStripMenuItem();
            this.btn_OutputRes = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.btn_PlayBattleRecord = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButton3 = new System.Windows.Forms.ToolStripDropDownButton();
            this.btn_CopyText = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButton2 = new System.Windows.Forms.ToolStripDropDownButton();
            this.btn_SetTemplateConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.btn_SetTemplateExtConfig = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.btn_DefineTerrain = new System.Windows.Forms.ToolStripMenuItem();
            this.btn_UnitActionDefinition = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripPlugins = new System.Windows.Forms.ToolStripDropDownButton();
            this.btn_ScriptEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.fileSystemWatcher1 = new System.IO.FileSystemWatcher();
            this.btn_exportAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tabControl1.SuspendLayout();
            this.tabPageResource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).BeginInit();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageScene);
            this.tabControl1.Controls.Add(this.tabPageUnits);
            this.tabControl1.Controls.Add(this.tabPageSkills);
            this.tabControl1.Controls.Add(this.tabPageSpells);
            this.tabControl1.Controls.Add(this.tabPageBuffs);
            this.tabControl1.Controls.Add(this.tabPageItems);
            this.tabControl1.Controls.Add(this.tabPageUnitTriggers);
            this.tabControl1.Controls.Add(this.tabPageUnitEvents);
            this.tabControl1.Controls.Add(this.tabPageResource);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.ImageList = this.imageList1;
            this.tabControl1.Location = new System.Drawing.Point(0, 25);
            this.tabControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1259, 760);
            this.tabControl1.TabIndex = 7;
            // 
            // tabPageScene
            // 
            this.tabPageScene.ImageKey = "icon_scene.png";
            this.tabPageScene.Location = new System.Drawing.Point(4, 26);
            this.tabPageScene.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageScene.Name = "tabPageScene";
            this.tabPageScene.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageScene.Size = new System.Drawing.Size(1251, 730);
            this.tabPageScene.TabIndex = 1;
            this.tabPageScene.Text = "场景";
            this.tabPageScene.UseVisualStyleBackColor = true;
            // 
            // tabPageUnits
            // 
            this.tabPageUnits.ImageKey = "icon_res_2.png";
            this.tabPageUnits.Location = new System.Drawing.Point(4, 26);
            this.tabPageUnits.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageUnits.Name = "tabPageUnits";
            this.tabPageUnits.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageUnits.Size = new System.Drawing.Size(1251, 730);
            this.tabPageUnits.TabIndex = 0;
            this.tabPageUnits.Text = "单位";
            this.tabPageUnits.UseVisualStyleBackColor = true;
            // 
            // tabPageSkills
            // 
            this.tabPageSkills.ImageKey = "icon_res_3.png";
            this.tabPageSkills.Location = new System.Drawing.Point(4, 26);
            this.tabPageSkills.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageSkills.Name = "tabPageSkills";
            this.tabPageSkills.Size = new System.Drawing.Size(1251, 730);
            this.tabPageSkills.TabIndex = 2;
            this.tabPageSkills.Text = "技能";
            this.tabPageSkills.UseVisualStyleBackColor = true;
            // 
            // tabPageSpells
            // 
            this.tabPageSpells.ImageKey = "icon_res_8.png";
            this.tabPageSpells.Location = new System.Drawing.Point(4, 26);
            this.tabPageSpells.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageSpells.Name = "tabPageSpells";
            this.tabPageSpells.Size = new System.Drawing.Size(1251, 730);
            this.tabPageSpells.TabIndex = 3;
            this.tabPageSpells.Text = "法术";
            this.tabPageSpells.UseVisualStyleBackColor = true;
            // 
            // tabPageBuffs
            // 
            this.tabPageBuffs.ImageKey = "icon_res_5.png";
            this.tabPageBuffs.Location = new System.Drawing.Point(4, 26);
            this.tabPageBuffs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageBuffs.Name = "tabPageBuffs";
            this.tabPageBuffs.Size = new System.Drawing.Size(1251, 730);
            this.tabPageBuffs.TabIndex = 5;
            this.tabPageBuffs.Text = "BUFF";
            this.tabPageBuffs.UseVisualStyleBackColor = true;
            // 
            // tabPageItems
            // 
            this.tabPageItems.ImageKey = "icon_res_4.png";
            this.tabPageItems.Location = new System.Drawing.Point(4, 26);
            this.tabPageItems.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.tabPageItems.Name = "tabPageItems";
            this.tabPageItems.Size = new System.Drawing.Size(1251, 730);
            this.tabPageItems.TabIndex = 4;
            this.tabPageItems.Text = "物品";
            this.tabPageItems.UseVisualStyleBackColor = true;
            // 
            // tabPageUnitTriggers
            // 
            this.tabPageUnitTriggers.ImageKey = "icon_res_5.png";
            this.tabPageUnitTriggers.Location = new System.Drawing.Point(4, 26);
            this.tabPageUnitTriggers.Name = "tabPageUnitTriggers";
            this.tabPageUnitTriggers.Size = new System.Drawing.Size(1251, 730);
            this.tabPageUnitTriggers.TabIndex = 7;
            this.tabPageUnitTriggers.Text = "单位触发器";
            this.tabPageUnitTriggers.UseVisualStyleBackColor = true;
            // 
            // tabPageUnitEvents
            // 
            this.tabPageUnitEvents.ImageKey = "icon_res_9.png";
            this.tabPageUnitEvents.Location = new System.Drawing.Point(4, 26);
            this.tabPageUnitEvents.Name = "tabPageUnitEvents";
            this.tabPageUnitEvents.Size = new System.Drawing.Size(1251, 730);
            this.tabPageUnitEvents.TabIndex = 8;
            this.tabPageUnitEvents.Text = "单位事件";
            this.tabPageUnitEvents.UseVisualStyleBackColor = true;
            // 
            // tabPageResource
            // 
            this.tabPageResource.Controls.Add(this.splitContainer1);
            this.tabPageResource.ImageKey = "icon_res.png";
            this.tabPageResource.Location = new System.Drawing.Point(4, 26);
            this.tabPageResource.Name = "tabPageResource";
            this.tabPageResource.Size = new System.Drawing.Size(1251, 730);
            this.tabPageResource.TabIndex = 6;
            this.tabPageResource.Text = "资源";
            this.tabPageResource.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeViewRes);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.listViewRes);
            this.splitContainer1.Panel2.Controls.Add(this.toolStrip2);
            this.splitContainer1.Size = new System.Drawing.Size(1251, 730);
            this.splitContainer1.SplitterDistance = 658;
            this.splitContainer1.TabIndex = 1;
            // 
            // treeViewRes
            // 
            this.treeViewRes.AllowDrop = true;
            this.treeViewRes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewRes.ImageIndex = 0;
            this.treeViewRes.ImageList = this.imageList1;
            this.treeViewRes.Location = new System.Drawing.Point(0, 0);
            this.treeViewRes.Name = "treeViewRes";
            this.treeViewRes.SelectedImageIndex = 0;
            this.treeViewRes.Size = new System.Drawing.Size(658, 730);
            this.treeViewRes.TabIndex = 0;
            this.treeViewRes.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.treeViewRes_ItemDrag);
            this.treeViewRes.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeViewRes_NodeMouseDoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "close12.png");
            this.imageList1.Images.SetKeyName(1, "icon_action.png");
            this.imageList1.Images.SetKeyName(2, "icon_affect.png");
            this.imageList1.Images.SetKeyName(3, "icon_camera.png");
            this.imageList1.Images.SetKeyName(4, "icon_condition.png");
            this.imageList1.Images.SetKeyName(5, "icon_cpj.png");
            this.imageList1.Images.SetKeyName(6, "icon_cpj_48.png");
            this.imageList1.Images.SetKeyName(7, "icon_edit.png");
            this.imageList1.Images.SetKeyName(8, "icon_edit_48.png");
            this.imageList1.Images.SetKeyName(9, "icon_error.png");
            this.imageList1.Images.SetKeyName(10, "icon_event.png");
            this.imageList1.Images.SetKeyName(11, "icon_grid.png");
            this.imageList1.Images.SetKeyName(12, "icon_hd.png");
            this.imageList1.Images.SetKeyName(13, "icon_layer.png");
            this.imageList1.Images.SetKeyName(14, "icon_quest.png");
            this.imageList1.Images.SetKeyName(15, "icon_quest_condition.png");
            this.imageList1.Images.SetKeyName(16, "icon_quest_event.png");
            this.imageList1.Images.SetKeyName(17, "icon_quest_group.png");
            this.imageList1.Images.SetKeyName(18, "icon_quest_result.png");
            this.imageList1.Images.SetKeyName(19, "icon_refresh.png");
            this.imageList1.Images.SetKeyName(20, "icon_res_1.png");
            this.imageList1.Images.SetKeyName(21, "icon_res_2.png");
            this.imageList1.Images.SetKeyName(22, "icon_res_3.png");
            this.imageList1.Images.SetKeyName(23, "icon_res_4.png");
            this.imageList1.Images.SetKeyName(24, "icon_res_5.png");
            this.imageList1.Images.SetKeyName(25, "icon_res_6.png");
            this.imageList1.Images.SetKeyName(26, "icon_res_7.png");
            this.imageList1.Images.SetKeyName(27, "icon_res_8.png");
            this.imageList1.Images.SetKeyName(28, "icon_res_9.png");
            this.imageList1.Images.SetKeyName(29, "icon_run.png");
            this.imageList1.Images.SetKeyName(30, "icon_scene.png");
            this.imageList1.Images.SetKeyName(31, "icon_scene_graph.png");
            this.imageList1.Images.SetKeyName(32, "icon_talk.png");
            this.imageList1.Images.SetKeyName(33, "icon_trigger.png");
            this.imageList1.Images.SetKeyName(34, "icons_bar.png");
            this.imageList1.Images.SetKeyName(35, "icons_tool_bar1.png");
            this.imageList1.Images.SetKeyName(36, "icons_tool_bar2.png");
            this.imageList1.Images.SetKeyName(37, "icons_tool_bar3.png");
            this.imageList1.Images.SetKeyName(38, "img_item_info.png");
            this.imageList1.Images.SetKeyName(39, "img_job_trainer.png");
            this.imageList1.Images.SetKeyName(40, "img_mail.png");
            this.imageList1.Images.SetKeyName(41, "img_npc_bank.png");
            this.imageList1.Images.SetKeyName(42, "img_quest_info.png");
            this.imageList1.Images.SetKeyName(43, "img_quest_info2.png");
            this.imageList1.Images.SetKeyName(44, "img_script.png");
            this.imageList1.Images.SetKeyName(45, "img_sell_item.png");
            this.imageList1.Images.SetKeyName(46, "img_skill_trainer.png");
            this.imageList1.Images.SetKeyName(47, "img_talk.png");
            this.imageList1.Images.SetKeyName(48, "img_transport.png");
            this.imageList1.Images.SetKeyName(49, "light64.png");
            this.imageList1.Images.SetKeyName(50, "lock.png");
            this.imageList1.Images.SetKeyName(51, "splash.jpg");
            this.imageList1.Images.SetKeyName(52, "icon_res.png");
            // 
            // listViewRes
            // 
            this.listViewRes.AllowDrop = true;
            this.listViewRes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listViewRes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewRes.HideSelection = false;
            this.listViewRes.Location = new System.Drawing.Point(0, 25);
            this.listViewRes.Name = "listViewRes";
            this.listViewRes.Size = new System.Drawing.Size(589, 705);
            this.listViewRes.SmallImageList = this.imageList1;
            this.listViewRes.TabIndex = 1;
            this.listViewRes.UseCompatibleStateImageBehavior = false;
            this.listViewRes.View = System.Windows.Forms.View.Details;
            this.listViewRes.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView1_DragDrop);
            this.listViewRes.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView1_DragEnter);
            this.listViewRes.DragOver += new System.Windows.Forms.DragEventHandler(this.listView1_DragOver);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "File";
            this.columnHeader1.Width = 271;
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRefreshRes,
            this.btnRemoveRes,
            this.toolStripSeparator1,
            this.btnRunRes});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(589, 25);
            this.toolStrip2.TabIndex = 0;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // btnRefreshRes
            // 
            this.btnRefreshRes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRefreshRes.Image = ((System.Drawing.Image)(resources.GetObject("btnRefreshRes.Image")));
            this.btnRefreshRes.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRefreshRes.Name = "btnRefreshRes";
            this.btnRefreshRes.Size = new System.Drawing.Size(23, 22);
            this.btnRefreshRes.Text = "清除";
            this.btnRefreshRes.Click += new System.EventHandler(this.btnRefreshRes_Click);
            // 
            // btnRemoveRes
            // 
            this.btnRemoveRes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRemoveRes.Image = ((System.Drawing.Image)(resources.GetObject("btnRemoveRes.Image")));
            this.btnRemoveRes.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRemoveRes.Name = "btnRemoveRes";
            this.btnRemoveRes.Size = new System.Drawing.Size(23, 22);
            this.btnRemoveRes.Text = "删除选中的";
            this.btnRemoveRes.Click += new System.EventHandler(this.btnRemoveRes_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnRunRes
            // 
            this.btnRunRes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnRunRes.Image = ((System.Drawing.Image)(resources.GetObject("btnRunRes.Image")));
            this.btnRunRes.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRunRes.Name = "btnRunRes";
            this.btnRunRes.Size = new System.Drawing.Size(23, 22);
            this.btnRunRes.Text = "查看";
            this.btnRunRes.Click += new System.EventHandler(this.btnRunRes_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButton1,
            this.toolStripDropDownButton3,
            this.toolStripDropDownButton2,
            this.toolStripPlugins});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1259, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn_saveALL,
            this.btn_saveALLCheck,
            this.btn_exportAll,
            this.toolStripMenuItem1,
            this.btn_LoadLanguageCsv,
            this.toolStripMenuItem3,
            this.btn_CleanRes,
            this.btn_OutputRes,
            this.toolStripMenuItem2,
            this.btn_PlayBattleRecord});
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(45, 22);
            this.toolStripDropDownButton1.Text = "文件";
            this.toolStripDropDownButton1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btn_saveALL
            // 
            this.btn_saveALL.Image = ((System.Drawing.Image)(resources.GetObject("btn_saveALL.Image")));
            this.btn_saveALL.Name = "btn_saveALL";
            this.btn_saveALL.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.btn_saveALL.Size = new System.Drawing.Size(180, 22);
            this.btn_saveALL.Text = "保存所有";
            this.btn_saveALL.Click += new System.EventHandler(this.btn_saveAll_Click);
            // 
            // btn_saveALLCheck
            // 
            this.btn_saveALLCheck.Name = "btn_saveALLCheck";
            this.btn_saveALLCheck.Size = new System.Drawing.Size(180, 22);
            this.btn_saveALLCheck.Text = "保存并检测";
            this.btn_saveALLCheck.Click += new System.EventHandler(this.btn_saveALLCheck_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(177, 6);
            // 
            // btn_LoadLanguageCsv
            // 
            this.btn_LoadLanguageCsv.Name = "btn_LoadLanguageCsv";
            this.btn_LoadLanguageCsv.Size = new System.Drawing.Size(180, 22);
            this.btn_LoadLanguageCsv.Text = "载入语言文件";
            this.btn_LoadLanguageCsv.Click += new System.EventHandler(this.btn_LoadLanguageCsv_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(177, 6);
            // 
            // btn_CleanRes
            // 
            this.btn_CleanRes.Name = "btn_CleanRes";
            this.btn_CleanRes.Size = new System.Drawing.Size(180, 22);
            this.btn_CleanRes.Text = "检测无用资源";
            this.btn_CleanRes.Click += new System.EventHandler(this.btn_CleanRes_Click);
            // 
            // btn_OutputRes
            // 
            this.btn_OutputRes.Name = "btn_OutputRes";
            this.btn_OutputRes.Size = new System.Drawing.Size(180, 22);
            this.btn_OutputRes.Text = "导出资源";
            this.btn_OutputRes.Click += new System.EventHandler(this.btn_OutputRes_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(177, 6);
            // 
            // btn_PlayBattleRecord
            // 
            this.btn_PlayBattleRecord.Name = "btn_PlayBattleRecord";
            this.btn_PlayBattleRecord.Size = new System.Drawing.Size(180, 22);
            this.btn_PlayBattleRecord.Text = "播放战报(Win32)";
            this.btn_PlayBattleRecord.Click += new System.EventHandler(this.btn_PlayBattleRecord_Click);
            // 
            // toolStripDropDownButton3
            // 
            this.toolStripDropDownButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn_CopyText});
            this.toolStripDropDownButton3.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton3.Image")));
            this.toolStripDropDownButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton3.Name = "toolStripDropDownButton3";
            this.toolStripDropDownButton3.Size = new System.Drawing.Size(45, 22);
            this.toolStripDropDownButton3.Text = "编辑";
            // 
            // btn_CopyText
            // 
            this.btn_CopyText.Name = "btn_CopyText";
            this.btn_CopyText.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.btn_CopyText.Size = new System.Drawing.Size(181, 22);
            this.btn_CopyText.Text = "拷贝为文本";
            this.btn_CopyText.Click += new System.EventHandler(this.btn_CopyText_Click);
            // 
            // toolStripDropDownButton2
            // 
            this.toolStripDropDownButton2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn_SetTemplateConfig,
            this.btn_SetTemplateExtConfig,
            this.toolStripMenuItem4,
            this.btn_DefineTerrain,
            this.btn_UnitActionDefinition});
            this.toolStripDropDownButton2.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton2.Image")));
            this.toolStripDropDownButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton2.Name = "toolStripDropDownButton2";
            this.toolStripDropDownButton2.Size = new System.Drawing.Size(45, 22);
            this.toolStripDropDownButton2.Text = "设置";
            // 
            // btn_SetTemplateConfig
            // 
            this.btn_SetTemplateConfig.Name = "btn_SetTemplateConfig";
            this.btn_SetTemplateConfig.Size = new System.Drawing.Size(136, 22);
            this.btn_SetTemplateConfig.Text = "游戏参数";
            this.btn_SetTemplateConfig.Click += new System.EventHandler(this.btn_SetTemplateConfig_Click);
            // 
            // btn_SetTemplateExtConfig
            // 
            this.btn_SetTemplateExtConfig.Name = "btn_SetTemplateExtConfig";
            this.btn_SetTemplateExtConfig.Size = new System.Drawing.Size(136, 22);
            this.btn_SetTemplateExtConfig.Text = "扩展参数";
            this.btn_SetTemplateExtConfig.Click += new System.EventHandler(this.btn_SetTemplateExtConfig_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(133, 6);
            // 
            // btn_DefineTerrain
            // 
            this.btn_DefineTerrain.Name = "btn_DefineTerrain";
            this.btn_DefineTerrain.Size = new System.Drawing.Size(136, 22);
            this.btn_DefineTerrain.Text = "定义地图块";
            this.btn_DefineTerrain.Click += new System.EventHandler(this.btn_DefineTerrain_Click);
            // 
            // btn_UnitActionDefinition
            // 
            this.btn_UnitActionDefinition.Name = "btn_UnitActionDefinition";
            this.btn_UnitActionDefinition.Size = new System.Drawing.Size(136, 22);
            this.btn_UnitActionDefinition.Text = "定义动作";
            this.btn_UnitActionDefinition.Click += new System.EventHandler(this.btn_DefineUnitAction_Click);
            // 
            // toolStripPlugins
            // 
            this.toolStripPlugins.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripPlugins.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn_ScriptEdit});
            this.toolStripPlugins.Image = ((System.Drawing.Image)(resources.GetObject("toolStripPlugins.Image")));
            this.toolStripPlugins.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripPlugins.Name = "toolStripPlugins";
            this.toolStripPlugins.Size = new System.Drawing.Size(45, 22);
            this.toolStripPlugins.Text = "扩展";
            // 
            // btn_ScriptEdit
            // 
            this.btn_ScriptEdit.Enabled = false;
            this.btn_ScriptEdit.Image = ((System.Drawing.Image)(resources.GetObject("btn_ScriptEdit.Image")));
            this.btn_ScriptEdit.Name = "btn_ScriptEdit";
            this.btn_ScriptEdit.Size = new System.Drawing.Size(136, 22);
            this.btn_ScriptEdit.Text = "脚本编辑器";
            this.btn_ScriptEdit.Click += new System.EventHandler(this.btn_ScriptEdit_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 785);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1259, 22);
            this.statusStrip1.TabIndex = 8;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(39, 17);
            this.toolStripStatusLabel1.Text = "Label";
            // 
            // fileSystemWatcher1
            // 
            this.fileSystemWatcher1.EnableRaisingEvents = true;
            this.fileSystemWatcher1.SynchronizingObject = this;
            // 
            // btn_exportAll
            // 
            this.btn_exportAll.Name = "btn_exportAll";
            this.btn_exportAll.Size = new System.Drawing.Size(180, 22);
            this.btn_exportAll.Text = "导出所有配置";
            this.btn_exportAll.Click += new System.EventHandler(this.btn_exportAll_Click);
            // 
            // Editor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1259, 807);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = System.Windows.Forms.ImeMode.On;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "Editor";
            this.Text = "GameEditor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Editor_FormClosing);
            this.Load += new System.EventHandler(this.Editor_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPageResource.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fileSystemWatcher1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
