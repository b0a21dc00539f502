/*
 * Stores one DirectoryNode's per-folder settings: a draft flag, the selected editor type and a
 * MetaSettings instance. These are persisted as the XML file named by FILENAME, at the path
 * TreeHelper.GetFullPathForNode returns for the node. Save builds a fresh document from the
 * current values and writes it only when this object or its MetaSettings is dirty, or when forced,
 * then clears both flags; Load reads the same element names back. Before Load the editor type
 * holds the enum's zero value, Html, and after Load finds no file it is Markdown.
 */
using GalaSoft.MvvmLight;
using System;
using System.IO;
using System.Xml;
using Utils;

namespace InformationManagerLogic.Model
{
    public class NodeSettings : ObservableObject 
    {
        /// <summary>
        /// Public static and not const, so assigning it changes the file name used by every node's
        /// Save and Load.
        /// </summary>
        public static string FILENAME = "_meta.xml";

        private DirectoryNode _node;
       
        /// <summary>
        /// Starts true, so the first non-forced Save of a new instance always writes the file.
        /// </summary>
        private bool _dirty = true;
        private MetaSettings metasettings;
        private bool _draft;
        private EditorType _selectedEditorType;

        public NodeSettings(DirectoryNode node)
        {
            _node = node;
            metasettings = new MetaSettings();
        }

        public DirectoryNode Node
        {
            get
            {
                return _node;
            }
        }

        public MetaSettings MetaSettings
        {
            get
            {
                return metasettings;
            }
            set
            {
                metasettings = value;
            }
        }

        /// <summary>
        /// Changes the flag without PropertyChanged and marks Dirty only when the value actually
        /// changes.
        /// </summary>
        public void SetDraft(bool value)
        {
            if (_draft!=value)
            {
                Dirty = true;
            }
            _draft = value;
        }

        public bool IsDraft()
        {
            return _draft;
        }

        /// <summary>
        /// Saved by name via ToString and parsed back with Enum.Parse, so renaming a member makes
        /// reading a file that holds the old name throw.
        /// </summary>
        public enum EditorType
        {
            Html = 0,
            Markdown = 1,
            None = 99
        };

        public void Save(bool force)
        {
            if (Dirty || metasettings.Dirty || force)
            {
                // The document is rebuilt from scratch on every write, so any element not added
                // below is dropped from the file.
                string targetFullFileName = TreeHelper.GetFullPathForNode(Node, FILENAME);

                XmlDocument newDoc = new XmlDocument();
                XmlElement rootNode = newDoc.CreateElement("xml");

                XmlHelper.AddElement(newDoc, rootNode, "draft", _draft);
                XmlHelper.AddElement(newDoc, rootNode, "title", metasettings.Title);
                XmlHelper.AddElement(newDoc, rootNode, "author", metasettings.Author);
                XmlHelper.AddElement(newDoc, rootNode, "description", metasettings.Description);
                XmlHelper.AddElement(newDoc, rootNode, "keywords", metasettings.Keywords);
                XmlHelper.AddElement(newDoc, rootNode, "robotsnoindex", metasettings.RobotsNoIndex);
                XmlHelper.AddElement(newDoc, rootNode, "robotsnofollow", metasettings.RobotsNoFollow);
                XmlHelper.AddElement(newDoc, rootNode, "isdate", metasettings.IsDate);
                XmlHelper.AddElement(newDoc, rootNode, "istime", metasettings.IsTime);
                // Dates and times are written with DateTime.ToString() in the current culture;
                // Load parses them with TryParse.
                XmlHelper.AddElement(newDoc, rootNode, "date", metasettings.Date.ToString());
                XmlHelper.AddElement(newDoc, rootNode, "time", metasettings.Time.ToString());
                XmlHelper.AddElement(newDoc, rootNode, "istelephone", metasettings.IsTelephone);
                XmlHelper.AddElement(newDoc, rootNode, "recognizetelephone", metasettings.RecognizeTelephone);
                XmlHelper.AddElement(newDoc, rootNode, "isdateexpires", metasettings.IsDateExpires);
                XmlHelper.AddElement(newDoc, rootNode, "istimeexpires", metasettings.IsTimeExpires);
                XmlHelper.AddElement(newDoc, rootNode, "dateexpires", metasettings.DateExpires.ToString());
                XmlHelper.AddElement(newDoc, rootNode, "timeexpires", metasettings.TimeExpires.ToString());
                XmlHelper.AddElement(newDoc, rootNode, "secondsexpires", metasettings.SecondsExpires);
                // Stored as the underlying int and cast back in Load.
                XmlHelper.AddElement(newDoc, rootNode, "cachecontrol", (int)metasettings.CacheControl);
                XmlHelper.AddElement(newDoc, rootNode, "ispragmacachecontrol", metasettings.IsPragmaCacheControl);
                XmlHelper.AddElement(newDoc, rootNode, "HelpId", metasettings.HelpId);
                // Written as the member name, e.g. "Markdown". The None member is written as
                // "None", which Load parses normally, because only the exact string "NONE"
                // triggers the fallback.
                XmlHelper.AddElement(newDoc, rootNode, "SelectedEditorType", _selectedEditorType.ToString());
                XmlHelper.AddElement(newDoc, rootNode, "ChmDirectory", metasettings.ChmDirectory);

                // Knofen anhängen
                newDoc.AppendChild(rootNode);

                // Dokument speichern
                newDoc.Save(targetFullFileName);

                // Flags are cleared only after newDoc.Save returns; if writing throws, both stay
                // dirty and the next Save writes again.
                Dirty = false;
                metasettings.Dirty = false;
            }
        }

        public void Save()
        {
            Save(false);
        }

        public void Load()
        {
            string targetFullFileName = TreeHelper.GetFullPathForNode(Node, FILENAME);
            // When no file exists, only the editor type is set (to Markdown); the draft flag and
            // MetaSettings keep whatever they held.
            if (File.Exists(targetFullFileName))
            {
                var xDoc = new XmlDocument();
                xDoc.Load(targetFullFileName);
                // _draft is set directly rather than through SetDraft, so loading never marks this
                // object dirty; the MetaSettings values go through their setters and can mark that
                // object dirty.
                _draft = XmlHelper.GetNode(xDoc, "/xml/draft", false);
                metasettings.Title = XmlHelper.GetNode(xDoc, "/xml/title", "");
                metasettings.Author = XmlHelper.GetNode(xDoc, "/xml/author", "");
                metasettings.Description= XmlHelper.GetNode(xDoc, "/xml/description", "");
                metasettings.Keywords= XmlHelper.GetNode(xDoc, "/xml/keywords", "");
                metasettings.RobotsNoIndex= XmlHelper.GetNode(xDoc, "/xml/robotsnoindex", false);
                metasettings.RobotsNoFollow= XmlHelper.GetNode(xDoc, "/xml/robotsnofollow", false);
                metasettings.IsDate = XmlHelper.GetNode(xDoc, "/xml/isdate", false);
                metasettings.IsTime = XmlHelper.GetNode(xDoc, "/xml/istime", false);
                DateTime date, time;
                // A failed parse, including of the empty default, leaves the out value at
                // DateTime.MinValue.
                DateTime.TryParse(XmlHelper.GetNode(xDoc, "/xml/date", ""), out date);
                DateTime.TryParse(XmlHelper.GetNode(xDoc, "/xml/time", ""), out time);

                metasettings.Date = date;
                metasettings.Time = time;

                metasettings.IsTelephone = XmlHelper.GetNode(xDoc, "/xml/istelephone", false);
                metasettings.RecognizeTelephone = XmlHelper.GetNode(xDoc, "/xml/recognizetelephone", false);
                metasettings.IsDateExpires = XmlHelper.GetNode(xDoc, "/xml/isdateexpires", false);
                metasettings.IsTimeExpires = XmlHelper.GetNode(xDoc, "/xml/istimeexpires", false);

                DateTime dateExpires, timeExpires;
                DateTime.TryParse(XmlHelper.GetNode(xDoc, "/xml/dateexpires", ""), out dateExpires);
                DateTime.TryParse(XmlHelper.GetNode(xDoc, "/xml/timeexpires", ""), out timeExpires);

                metasettings.DateExpires = dateExpires;
                metasettings.TimeExpires = timeExpires;

                metasettings.SecondsExpires = XmlHelper.GetNode(xDoc, "/xml/secondsexpires", -1);
                // The cast does not check that the int names a defined CacheControls member.
                metasettings.CacheControl =(Consts.CacheControls)XmlHelper.GetNode(xDoc, "/xml/cachecontrol", 0);
                metasettings.IsPragmaCacheControl = XmlHelper.GetNode(xDoc, "/xml/ispragmacachecontrol", false);
                metasettings.HelpId = XmlHelper.GetNode(xDoc, "/xml/HelpId", "");
                metasettings.ChmDirectory = XmlHelper.GetNode(xDoc, "/xml/ChmDirectory", false);
                String editorType = XmlHelper.GetNode(xDoc, "/xml/SelectedEditorType", "NONE");
                // Only the exact string "NONE" falls back to Markdown; Enum.Parse is
                // case-sensitive here and throws ArgumentException for any other unknown name,
                // e.g. "markdown".
                if (editorType != "NONE")
                {
                    EditorType type = (EditorType)Enum.Parse(typeof(EditorType), editorType);
                    _selectedEditorType = type;
                }
                else
                {
                    _selectedEditorType = EditorType.Markdown;
                }
                
            }
            else
            {
                _selectedEditorType = EditorType.Markdown;
            }
        }
 
        public bool Dirty
        {
            get
            {
                return _dirty;
            }

            set
            {
                Set(() => this.Dirty, ref _dirty, value);
            }
        }

        internal EditorType SelectedEditorType
        {
            get
            {
                return _selectedEditorType;
            }

            set
            {
                // Set returns true only when the value changed, so Dirty is raised only then; the
                // setter is internal, so outside the assembly the type changes through
                // DirectoryNode.SetEditorType.
                if (Set(() => this.SelectedEditorType, ref _selectedEditorType, value))
                {
                    Dirty = true;
                }
            }
        }
    }
}
