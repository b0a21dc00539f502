/*
 * Holds the compiled help export settings as bindable properties. The field initialisers are the
 * values a new project starts with, and LoadProjectLogic keeps them when a node is absent. Every
 * setter calls ObservableObject.Set, which stores the value and raises PropertyChanged only when
 * it differs from the current one.
 */
using GalaSoft.MvvmLight;

namespace InformationManagerLogic.Model
{
    /// <summary>
    /// Settings of the compiled help export: title, language (a key of
    /// LanguageTools.GetLanguageIDItemList, e.g. "en"), start page, window and its buttons.
    /// </summary>
    public class CHMExportData : ObservableObject
    {
        /// <summary>
        /// Title and export file name start empty. The class does no validation, so any string,
        /// including null, is accepted.
        /// </summary>
        private string _title = "";
        private string _language = "en";
        private string _exportFileName = "";
        private string _themeName = "Standard";
        private string _startPage = "index.html";
        /// <summary>
        /// Window geometry defaults to a 1024 by 768 window with its corner at 100, 100. The values
        /// are plain ints without range checks, so zero or negative sizes are stored as given.
        /// </summary>
        private int _windowWidth = 1024;
        private int _windowHeight = 768;
        private int _windowLeft = 100;
        private int _windowTop = 100;
        /// <summary>
        /// Full-text search and every toolbar button start enabled; AddRoot starts disabled.
        /// </summary>
        private bool _addFullTextSearch = true;
        private bool _buttonHideShow = true;
        private bool _buttonBack = true;
        private bool _buttonForward = true;
        private bool _buttonStop = true;
        private bool _buttonRefresh = true;
        private bool _buttonHome = true;
        private bool _buttonOptions = true;
        private bool _buttonPrint = true;
        private bool _addRoot = false;

        /// <summary>
        /// The expression lambda gives Set the property name to report in PropertyChanged, so
        /// renaming a property keeps its notifications correct.
        /// </summary>
        public string Title { get => _title; set => Set(() => this.Title, ref _title, value); }
        public string Language { get => _language; set => Set(() => this.Language, ref _language, value); }
        public string ExportFileName { get => _exportFileName; set => Set(() => this.ExportFileName, ref _exportFileName, value); }
        public string ThemeName { get => _themeName; set => Set(() => this.ThemeName, ref _themeName, value); }
        public string StartPage { get => _startPage; set => Set(() => this.StartPage, ref _startPage, value); }
        public int WindowWidth { get => _windowWidth; set => Set(() => this.WindowWidth, ref _windowWidth, value); }
        public int WindowHeight { get => _windowHeight; set => Set(() => this.WindowHeight, ref _windowHeight, value); }
        public int WindowLeft { get => _windowLeft; set => Set(() => this.WindowLeft, ref _windowLeft, value); }
        public int WindowTop { get => _windowTop; set => Set(() => this.WindowTop, ref _windowTop, value); }
        public bool AddFullTextSearch { get => _addFullTextSearch; set => Set(() => this.AddFullTextSearch, ref _addFullTextSearch, value); }
        public bool ButtonHideShow { get => _buttonHideShow; set => Set(() => this.ButtonHideShow, ref _buttonHideShow, value); }
        public bool ButtonBack { get => _buttonBack; set => Set(() => this.ButtonBack, ref _buttonBack, value); }
        public bool ButtonForward { get => _buttonForward; set => Set(() => this.ButtonForward, ref _buttonForward, value); }
        public bool ButtonStop { get => _buttonStop; set => Set(() => this.ButtonStop, ref _buttonStop, value); }
        public bool ButtonRefresh { get => _buttonRefresh; set => Set(() => this.ButtonRefresh, ref _buttonRefresh, value); }
        public bool ButtonHome { get => _buttonHome; set => Set(() => this.ButtonHome, ref _buttonHome, value); }
        public bool ButtonOptions { get => _buttonOptions; set => Set(() => this.ButtonOptions, ref _buttonOptions, value); }
        public bool ButtonPrint { get => _buttonPrint; set => Set(() => this.ButtonPrint, ref _buttonPrint, value); }
        public bool AddRoot { get => _addRoot; set => Set(() => this.AddRoot, ref _addRoot, value); }
    }
}
