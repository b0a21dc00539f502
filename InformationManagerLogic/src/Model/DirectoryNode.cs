/*
 * Models one folder in the project tree: it holds a Path, a GUID Id, child DirectoryNodes,
 * FileNodes and a parent link, and owns a NodeSettings holding its per-folder settings. Label and
 * the export helpers derive names from Path. The editor type lives in NodeSettings, and it decides
 * both the index file name and what SetEditorType writes. Save and Load only forward to
 * NodeSettings.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media.Effects;
using static InformationManagerLogic.Model.NodeSettings;
 
namespace InformationManagerLogic.Model
{
    public class DirectoryNode
    {

        /// <summary>
        /// Null for the root; ProjectData creates its root with new DirectoryNode(null).
        /// </summary>
        private DirectoryNode parent;
        private NodeSettings _nodeSettings;
        private List<DirectoryNode> _children = new List<DirectoryNode>();
        private List<FileNode> _files = new List<FileNode>();
        private bool _expanded = false;
        private string _id = "";

        public DirectoryNode(DirectoryNode parent )
        {
            this.parent = parent;
            this.Path = "";
            // A fresh GUID string per instance, so two nodes built for the same folder still get
            // different Ids unless a caller overwrites Id.
            this.Id = Guid.NewGuid().ToString();
            // Each node owns exactly one NodeSettings, created here with a back-reference to this
            // node; the NodeSettings property has no setter.
            _nodeSettings = new NodeSettings(this);
        }


        public string Label
        {
            get
            {
                // Last segment of Path, e.g. Path "C:\proj\Intro" gives "Intro"; empty while Path
                // is still "" and also empty when Path ends with a separator.
                return System.IO.Path.GetFileName(Path);
            }
        }

        public void Save()
        {
            // Non-forced save: NodeSettings writes only when it or its MetaSettings is dirty.
            this.NodeSettings.Save();
        }

        public void Load()
        {
            this.NodeSettings.Load();
        }

        public string Path { get; set; }

        public string GetExportPath()
        {
            return FormatFileNameForExport(this.Path);
        }

        public static string FormatFileNameForExport(string s)
        {
            // Replacements run in order, and umlauts are mapped to two ASCII letters before the
            // final regex turns every remaining non-ASCII character into "_". Directory separators
            // and other ASCII symbols are left as they are. Trace: "Übersicht (alt).md" becomes
            // "Uebersicht_(alt).md", then "Uebersicht__alt_.md" after the brackets, then
            // "Uebersicht__alt__md" once the dot is replaced, so extensions are not kept.
            s = s.Replace(" ", "_");
            s = s.Replace(",", "_");
            s = s.Replace("ö", "oe");
            s = s.Replace("ä", "ae");
            s = s.Replace("ü", "ue");
            s = s.Replace("Ö", "Oe");
            s = s.Replace("Ä", "Ae");
            s = s.Replace("Ü", "Ue");
            s = s.Replace("ß", "ss");
            s = s.Replace("(", "_");
            s = s.Replace(")", "_");
            s = s.Replace(".", "_");
            // Matches any character outside U+0000 to U+007F, e.g. "é" becomes "_".
            s = System.Text.RegularExpressions.Regex.Replace(s, @"[^\u0000-\u007F]", "_");

            return s;
        }

        public string GetExportDirName()
        {
            // Wir danehmen den letzten Path vom gesamten Pfad ab
            string[] arr= GetExportPath().Split(System.IO.Path.DirectorySeparatorChar);
            // The separator survives FormatFileNameForExport, so the split still yields path
            // segments, e.g. "C:\proj\Mein Ordner" gives "Mein_Ordner".
            if (arr.Length > 0)
            {
                return arr[arr.Length - 1];
            }

            return "";
        }

        public List<FileNode> Files
        {
            get
            {
                return this._files;
            }
            set
            {
                // Replaces the whole list reference; code still holding the old list keeps seeing
                // the old one.
                this._files = value;
            }
        }

        public List<DirectoryNode> Children
        {
            get
            {
                // Getter only: children are added and removed on this list in place, and a child's
                // Parent is not set by this class.
                return _children;
            }
        }

        public DirectoryNode Parent
        {
            get
            {
                return parent;
            }

            set
            {
                parent = value;
            }
        }

        public bool Expanded
        {
            get
            {
                return _expanded;
            }

            set
            {
                // Plain field with no change notification, since DirectoryNode is not an
                // ObservableObject.
                _expanded = value;
            }
        }

        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public NodeSettings NodeSettings
        {
            get
            {
                return _nodeSettings;
            }
        }

        public override string ToString()
        {
            return this.Label;
        }

        public void SetEditorType(NodeSettings.EditorType type)
        {
            // The internal setter marks the settings dirty only when the type changes, but
            // Save(true) writes the settings file even when it does not.
            _nodeSettings.SelectedEditorType = type;
            _nodeSettings.Save(true);
        }

        public NodeSettings.EditorType GetEditorType()
        {
            return _nodeSettings.SelectedEditorType;
        }

        public string GetSaveFileName()
        {
            // Html gives "index.html"; Markdown, None and any other value fall through to
            // "index.md", the same value as ModelConsts.INDEX_FILE.
            switch (this.NodeSettings.SelectedEditorType)
            {
                case NodeSettings.EditorType.Html:
                    return "index.html";
                case NodeSettings.EditorType.Markdown:
                    return "index.md";
            }
            return "index.md";
        }
    }
}
