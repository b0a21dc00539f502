/*
 * Holds the state of one open project: the root of the DirectoryNode tree, the selected node and
 * caret, word counts, the export path and project file name, and one instance of each settings
 * object. Init replaces the tree and every settings object with fresh ones and is run by the
 * constructor. It leaves observers, word counts, caret, Dirty, ExportPath and LastSelectedNodeID
 * as they were. Only some properties raise PropertyChanged, while Root and the settings objects
 * are plain get/set, and registered observers hear about word count changes through
 * NotifyObservers.
 */
using TorroZa.Logic.HTML;
using FTP.Logic;
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;
using System.IO;
using Utils.Observer;

namespace InformationManagerLogic.Model
{
    public class ProjectData : ObservableObject, IObserveable
    {

        private DirectoryNode _root = new DirectoryNode(null);
        private DirectoryNode _selectedNode = null;
        private string _lastSelectedNodeID;
        private int _selectedNodeCaret;
        private int _wordCount;
        private int _selectedWordCount;
        private string _exportPath = "";
        private bool _dirty;


        // Designs
        private Design _design;

        private FTPSetting _ftpSettings;

        private MetaSettings _metaSettings;

        private HTMLDocuments _htmlDocument;

        /// <summary>
        /// Public field behind Document; after Init it refers to the same object as _htmlDocument,
        /// but assigning either property later does not update the other.
        /// </summary>
        public TorroZa.Logic.Documents _document;

        private GeneralSettings _generalSettings;

        private HelpExporterData _helpExporterData;

        private RenameData _renameData;
        /// <summary>
        /// A List, so the same observer can be registered twice and is then notified twice.
        /// </summary>
        private List<IObserver> observers = new List<IObserver>();

        private CHMExportData _chmExportData;
        private NodeSettings.EditorType _standardEditorType;

        public ProjectData()
        {
            this.Init();
        }

        public Design Design
        {
            get
            {
                return _design;
            }

            set
            {
                _design = value;
            }
        }

        public FTPSetting FTPSettings
        {
            get
            {
                return _ftpSettings;
            }

            set
            {
                _ftpSettings = value;
            }
        }

        public MetaSettings MetaSettings
        {
            get
            {
                return _metaSettings;
            }

            set
            {
                _metaSettings = value;
            }
        }

        public HTMLDocuments HTMLDocument
        {
            get
            {
                return _htmlDocument;
            }

            set
            {
                _htmlDocument = value;
            }
        }

        public TorroZa.Logic.Documents Document
        {
            get
            {
                return _document;
            }

            set
            {
                _document = value;
            }
        }

        public GeneralSettings GeneralSettings
        {
            get
            {
                return _generalSettings;
            }

            set
            {
                _generalSettings = value;
            }
        }

        public HelpExporterData HelpExporterData
        {
            get
            {
                return _helpExporterData;
            }

            set
            {
                _helpExporterData = value;
            }
        }

        public RenameData RenameData { get => _renameData; set => _renameData = value; }
        public DirectoryNode Root { get => _root; set => _root = value; }
        public string ExportPath { get => _exportPath; set => _exportPath = value; }

        public DirectoryNode SelectedNode
        {
            get => _selectedNode; set
            {
                // Set raises PropertyChanged only for a different node; Init clears the field
                // directly, so no notification is sent then.
                Set(() => this.SelectedNode, ref _selectedNode, value);
            }
        }

        public string LastSelectedNodeID
        {
            get { return _lastSelectedNodeID; }
            set { Set(() => this.LastSelectedNodeID, ref _lastSelectedNodeID, value); }
        }

        public int SelectedNodeCaret
        {
            get { return _selectedNodeCaret; }
            set { Set(() => this.SelectedNodeCaret, ref _selectedNodeCaret, value);
            }
        }


        public int WordCount
        {
            get { return _wordCount; }
            set { 
                // The old value is kept so that observers are notified only on a real change; e.g.
                // setting 120 while it is already 120 sends nothing.
                var oldVal = _wordCount;
                Set(() => this.WordCount, ref _wordCount, value);
                if (_wordCount != oldVal)
                {
                    // Only the notification type carries information; the second argument is null.
                    Notification info = new Notification(Notification.Type.WORD_COUNTER, null);
                    NotifyObservers(info);
                }
            }
        }

        public int SelectedWordCount
        {
            get { return _selectedWordCount; }
            set { Set(() => this.SelectedWordCount, ref _selectedWordCount, value);
            }
        }

        public CHMExportData ChmExportData { get => _chmExportData; set => _chmExportData = value; }

        public NodeSettings.EditorType StandardEditorType { get => _standardEditorType; set => _standardEditorType = value; }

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

        public String ProjectFileName { get; set; }

        public String ProjectPath
        {
            get
            {
                // Directory part of ProjectFileName, e.g. "C:\docs\manual.proj" gives "C:\docs".
                return Path.GetDirectoryName(ProjectFileName);
            }
        }

        public void Init()
        {
            _selectedNode = null;
            _design = new Design();
            _ftpSettings = new FTPSetting();
            _metaSettings = new MetaSettings();
            _htmlDocument = new HTMLDocuments();
            _document = _htmlDocument;
            _generalSettings = new GeneralSettings();
            ProjectFileName = "";
            // A new root with no parent; the previous tree and the selected node are dropped from
            // this object.
            _root = new DirectoryNode(null);
            _helpExporterData = new HelpExporterData();
            this.RenameData = new RenameData();
            _chmExportData = new CHMExportData();
            // New projects default to the Html editor, while NodeSettings.Load falls back to
            // Markdown for folders without a stored type.
            StandardEditorType = NodeSettings.EditorType.Html;
        }

        public void Register(IObserver anObserver)
        {
            this.observers.Add(anObserver);
        }

        public void UnRegister(IObserver anObserver)
        {
            // List.Remove drops only the first matching entry and does nothing if the observer is
            // absent.
            this.observers.Remove(anObserver);
        }

        public void NotifyObservers(Notification info)
        {
            // Observers run synchronously in registration order. One that registers or unregisters
            // during Notify changes the list inside this foreach, which makes the enumeration
            // throw InvalidOperationException.
            foreach (IObserver observer in observers)
            {
                observer.Notify(info);
            }
        }
    }

}
