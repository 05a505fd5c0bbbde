// Stand-in for the CommonFroms control library (outside code): the template tree (groups and items saved as dir/<ID>.xml).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using CommonAI.Zone;
using CommonLang;
using CommonLang.Concurrent;
using CommonLang.IO;
using CommonLang.Protocol;
using CommonLang.Xml;

namespace CommonFroms.G2D
{
    public class G2DTreeView : TreeView
    {
    }

    public class G2DTreeNodeComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            bool gx = x is G2DTreeNodeGroup, gy = y is G2DTreeNodeGroup;
            if (gx != gy)
            {
                return gx ? -1 : 1;
            }
            return string.Compare(((TreeNode)x).Text, ((TreeNode)y).Text);
        }
    }

    public class G2DTreeNodeBase : TreeNode
    {
        public void RemoveFromParent()
        {
            Remove();
        }

        public static bool ContainsChild(TreeNode parent, TreeNode node, bool recursive)
        {
            foreach (TreeNode child in parent.Nodes)
            {
                if (child == node || (recursive && ContainsChild(child, node, true)))
                {
                    return true;
                }
            }
            return false;
        }

        protected TreeNode TopNode
        {
            get
            {
                TreeNode n = this;
                while (n.Parent != null)
                {
                    n = n.Parent;
                }
                return n;
            }
        }
    }

    public class G2DTreeNodeGroup : G2DTreeNodeBase
    {
        public G2DTreeNodeGroup(string text)
        {
            Text = text;
        }

        public G2DTreeNodeGroup AddG2DGroup(string name)
        {
            TreeNode root = TopNode;
            G2DTreeNodeGroup group = new G2DTreeNodeGroup(name);
            group.ImageKey = group.SelectedImageKey = root.ImageKey;
            group.ContextMenuStrip = root.ContextMenuStrip;
            Nodes.Add(group);
            return group;
        }
    }

    public class G2DTreeNode<T> : G2DTreeNodeBase where T : class, new()
    {
        public T Data { get; private set; }

        public G2DTreeNode(T data)
        {
            Data = data;
            Text = data.ToString();
        }

        public string DataID
        {
            get { return ((ITemplateData)Data).TemplateID.ToString(); }
        }

        public void SetDataID(string id)
        {
            Data.GetType().GetField("ID").SetValue(Data, int.Parse(id));
        }

        public G2DTreeNode<T> Clone(string newID)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(ms, Data);
                ms.Position = 0;
                G2DTreeNode<T> node = new G2DTreeNode<T>((T)bf.Deserialize(ms));
                node.SetDataID(newID);
                return node;
            }
        }

        public void Refresh()
        {
            Text = Data.ToString();
            G2DTreeNodeRoot<T> root = TopNode as G2DTreeNodeRoot<T>;
            if (root != null)
            {
                ImageKey = SelectedImageKey = root.ChildsImageKey;
                ContextMenuStrip = root.ChildsContextMenuStrip;
            }
        }
    }

    public class G2DTreeNodeRoot<T> : G2DTreeNodeGroup where T : class, new()
    {
        public string Dir { get; private set; }
        public string SettingDir { get; private set; }
        public string ChildsImageKey { get; set; }
        public ContextMenuStrip ChildsContextMenuStrip { get; set; }

        public G2DTreeNodeRoot(string category, string dir, string settingDir) : base(category)
        {
            Dir = dir;
            SettingDir = settingDir;
        }

        private string StateFile
        {
            get { return Path.Combine(SettingDir, "tree_state.txt"); }
        }

        public object Invoke(Delegate d)
        {
            Control c = TreeView;
            while (c != null && !c.IsHandleCreated)
            {
                c = c.Parent;
            }
            if (c != null && c.InvokeRequired)
            {
                return c.Invoke(d);
            }
            return d.DynamicInvoke();
        }

        public int GetTryLoadCount()
        {
            return Directory.GetFiles(Dir, "*.xml").Length;
        }

        public void LoadAll(MessageFactoryGenerator codec, AtomicInteger progress)
        {
            Invoke(new Action(delegate() { TreeView.BeginUpdate(); }));
            try
            {
                foreach (string file in Directory.GetFiles(Dir, "*.xml"))
                {
                    T data;
                    using (FileStream fs = File.OpenRead(file))
                    {
                        data = (T)XmlUtil.LoadFromXML(fs, typeof(T));
                    }
                    Invoke(new Action(delegate()
                    {
                        G2DTreeNodeGroup parent = this;
                        string[] parts = (((ITemplateData)data).EditorPath ?? "").Split('/');
                        for (int i = 1; i < parts.Length - 1; i++)
                        {
                            G2DTreeNodeGroup sub = null;
                            foreach (TreeNode c in parent.Nodes)
                            {
                                if (c is G2DTreeNodeGroup && c.Text == parts[i])
                                {
                                    sub = (G2DTreeNodeGroup)c;
                                    break;
                                }
                            }
                            parent = sub ?? parent.AddG2DGroup(parts[i]);
                        }
                        AddG2DNode(new G2DTreeNode<T>(data), parent);
                    }));
                    progress.IncrementAndGet();
                }
            }
            finally
            {
                Invoke(new Action(delegate() { TreeView.EndUpdate(); }));
            }
            if (File.Exists(StateFile))
            {
                HashSet<string> expanded = new HashSet<string>(File.ReadAllLines(StateFile, CUtils.UTF8));
                Invoke(new Action(delegate()
                {
                    foreach (G2DTreeNodeGroup g in GetGroups(this, new List<G2DTreeNodeGroup>()))
                    {
                        if (expanded.Contains(GroupPath(g)))
                        {
                            g.Expand();
                        }
                    }
                }));
            }
        }

        public void SaveAll(MessageFactoryGenerator codec, AtomicInteger progress)
        {
            StringBuilder list = new StringBuilder();
            StringBuilder md5 = new StringBuilder();
            HashSet<string> saved = new HashSet<string>();
            foreach (G2DTreeNode<T> node in GetG2DList())
            {
                FileInfo file = SaveOne(node.Data, codec);
                saved.Add(file.Name);
                list.AppendLine(node.DataID);
                md5.AppendLine(CMD5.CalculateMD5(file) + " : " + file.Name);
                progress.IncrementAndGet();
            }
            foreach (string file in Directory.GetFiles(Dir, "*.xml"))
            {
                if (!saved.Contains(Path.GetFileName(file)))
                {
                    File.Delete(file);
                }
            }
            File.WriteAllText(GetListFile().FullName, list.ToString(), CUtils.UTF8);
            File.WriteAllText(GetMd5File().FullName, md5.ToString(), CUtils.UTF8);
        }

        public FileInfo SaveOne(T data, MessageFactoryGenerator codec)
        {
            FileInfo file = DataFile(((ITemplateData)data).TemplateID.ToString());
            using (FileStream fs = new FileStream(file.FullName, FileMode.Create, FileAccess.Write))
            {
                XmlUtil.SaveToXML(fs, data, true);
            }
            return file;
        }

        public void SaveState()
        {
            StringBuilder sb = new StringBuilder();
            foreach (G2DTreeNodeGroup g in GetGroups(this, new List<G2DTreeNodeGroup>()))
            {
                if (g.IsExpanded)
                {
                    sb.AppendLine(GroupPath(g));
                }
            }
            File.WriteAllText(StateFile, sb.ToString(), CUtils.UTF8);
        }

        public void Refresh()
        {
            foreach (G2DTreeNode<T> node in GetG2DList())
            {
                node.Refresh();
            }
        }

        public G2DTreeNode<T> FindNode(string id)
        {
            int n;
            if (!int.TryParse(id, out n))
            {
                return null;
            }
            foreach (G2DTreeNode<T> node in GetG2DList())
            {
                if (((ITemplateData)node.Data).TemplateID == n)
                {
                    return node;
                }
            }
            return null;
        }

        public bool ContainsG2DNodeID(string id)
        {
            return FindNode(id) != null;
        }

        public bool AddG2DNode(G2DTreeNode<T> node, TreeNode parent)
        {
            if (ContainsG2DNodeID(node.DataID))
            {
                return false;
            }
            parent.Nodes.Add(node);
            node.Refresh();
            return true;
        }

        public bool SetG2DNodeID(G2DTreeNode<T> node, string id)
        {
            G2DTreeNode<T> other = FindNode(id);
            if (other != null && other != node)
            {
                return false;
            }
            node.SetDataID(id);
            return true;
        }

        public List<G2DTreeNode<T>> GetG2DList()
        {
            List<G2DTreeNode<T>> list = new List<G2DTreeNode<T>>();
            CollectItems(this, list);
            return list;
        }

        public List<FileInfo> ListSavedFiles()
        {
            List<FileInfo> files = new List<FileInfo>();
            foreach (G2DTreeNode<T> node in GetG2DList())
            {
                files.Add(DataFile(node.DataID));
            }
            return files;
        }

        public FileInfo GetListFile()
        {
            return new FileInfo(Path.Combine(Dir, "list.txt"));
        }

        public FileInfo GetMd5File()
        {
            return new FileInfo(Path.Combine(Dir, "md5.txt"));
        }

        private FileInfo DataFile(string id)
        {
            return new FileInfo(Path.Combine(Dir, id + ".xml"));
        }

        private static void CollectItems(TreeNode parent, List<G2DTreeNode<T>> list)
        {
            foreach (TreeNode c in parent.Nodes)
            {
                if (c is G2DTreeNode<T>)
                {
                    list.Add((G2DTreeNode<T>)c);
                }
                CollectItems(c, list);
            }
        }

        private static List<G2DTreeNodeGroup> GetGroups(G2DTreeNodeGroup g, List<G2DTreeNodeGroup> list)
        {
            list.Add(g);
            foreach (TreeNode c in g.Nodes)
            {
                if (c is G2DTreeNodeGroup)
                {
                    GetGroups((G2DTreeNodeGroup)c, list);
                }
            }
            return list;
        }

        private string GroupPath(TreeNode g)
        {
            return g == this ? Text : GroupPath(g.Parent) + "/" + g.Text;
        }
    }
}
