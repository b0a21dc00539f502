/*
 * Holds the application's user settings in static fields and persists them as an XML file under
 * the local application-data folder. Save writes each setting as a text element under one root
 * element, and Load reads them back, falling back to a per-setting default when an element is
 * missing. If the file does not exist yet, Load first calls Init, which writes the current field
 * values with Lang set to "undef", so the read that follows has a file to load. Reset is kept only
 * in memory and is never written to the file.
 */
using System;
using System.IO;
using System.Xml;



namespace InformationManagerLogic
{
    public class AppSettings
    {
        /// <summary>
        /// Used as the folder name under the local application-data folder; internal, so other code
        /// in this assembly can reuse it.
        /// </summary>
        internal const string APP_NAME = "DA-HelpCreator";
        private const string SETTINGS_FILENAME = "settings.xml";
        private const string XML_ROOT = "xml";

        private static bool _autoUpdate = true;
       
        private static string _lang;
        private static int _projectSplitter = 420;
        private static string _helpCompilerPath = @"c:\Program Files (x86)\HTML Help Workshop\hhc.exe";
        private static int _editorSplitter = 243;
        private static int _windowWidth = 1055;
        private static int _windowHeight = 848;
        private static bool _ftpDetails = false;
        private static bool _openSiteAfterUpload = true;
        /// <summary>
        /// Set to true only by ResetDefaults; neither Save nor Load touches it, so it lasts only
        /// for the running process.
        /// </summary>
        private static bool _reset = false;

        public static string Lang
        {
            get { return _lang; }
            set { _lang = value; }
        }

        /// <summary>
        ///   Position des Splitters vom Projekt-Explorer in Pixel
        /// </summary>
        public static int ProjectSplitter
        {
            get { return _projectSplitter; }
            set { _projectSplitter = value; }
        }

        /// <summary>
        ///   Position des Splitters vom Htmleditor in Pixel
        /// </summary>
        public static int EditorSplitter
        {
            get { return _editorSplitter; }
            set { _editorSplitter = value; }
        }

        /// <summary>
        ///   Fensterbreite in Pixel
        /// </summary>
        public static int WindowWidth
        {
            get { return _windowWidth; }
            set { _windowWidth = value; }
        }

        /// <summary>
        ///   Fensterhöhe in Pixel
        /// </summary>
        public static int WindowHeight
        {
            get { return _windowHeight; }
            set { _windowHeight = value; }
        }

        /// <summary>
        ///   Anzeige der FTP-Details
        /// </summary>
        public static bool FtpDetails
        {
            get { return _ftpDetails; }
            set { _ftpDetails = value; }
        }

        public static bool OpenSiteAfterUpload
        {
            get { return _openSiteAfterUpload; }
            set { _openSiteAfterUpload = value; }
        }

        /// <summary>
        ///   Wurden die Defaults eingestellt?
        /// </summary>
        public static bool Reset
        {
            get { return _reset; }
            set { _reset = value; }
        }

        public static bool AutoUpdate
        {
            get { return _autoUpdate; }
            set { _autoUpdate = value; }
        }

        public static string HelpCompilerPath
        {
            get { return _helpCompilerPath; }
            set { _helpCompilerPath = value; }
        }

        /// <summary>
        /// Builds a new document from the current values and overwrites the whole file, so any
        /// element not written here is dropped. Booleans are stored through bool.ToString as "True"
        /// or "False", which Convert.ToBoolean in Load reads back.
        /// </summary>
        public static void Save()
        {
            var file = GetSettingsPath();
            var doc = new XmlDocument();
            var root = doc.CreateElement(XML_ROOT);

            CreateTextElement(root, doc.CreateElement("Lang"), Lang);

            CreateTextElement(root, doc.CreateElement("WindowWidth"), WindowWidth.ToString());
            CreateTextElement(root, doc.CreateElement("WindowHeight"), WindowHeight.ToString());
            CreateTextElement(root, doc.CreateElement("EditorSplitter"), EditorSplitter.ToString());
            CreateTextElement(root, doc.CreateElement("ProjectSplitter"), ProjectSplitter.ToString());
            CreateTextElement(root, doc.CreateElement("FtpDetails"), FtpDetails.ToString());
            CreateTextElement(root, doc.CreateElement("AutoUpdate"), _autoUpdate.ToString());
            CreateTextElement(root, doc.CreateElement("OpenSiteAfterUpload"), OpenSiteAfterUpload.ToString());
            CreateTextElement(root, doc.CreateElement("HelpCompilerPath"), HelpCompilerPath);          

            doc.AppendChild(root);
            doc.Save(file);
        }

        /// <summary>
        /// Must run before the properties hold stored values; until then they hold the field
        /// initializers.
        /// </summary>
        public static void Load()
        {
            var file = GetSettingsPath();

            if (!File.Exists(file))
            {
                Init();
            }

            var doc = new XmlDocument();

            doc.Load(file);

            Lang = GetSetting(doc,"Lang", "undef"); 
            // Only a missing element falls back to its default; text that is present but not a
            // number or boolean makes Convert throw out of Load. For example,
            // <WindowWidth>abc</WindowWidth> throws a FormatException, while no WindowWidth
            // element gives 1055.
            WindowWidth = Convert.ToInt32(GetSetting(doc, "WindowWidth", "1055"));
            WindowHeight = Convert.ToInt32(GetSetting(doc, "WindowHeight", "848"));
            EditorSplitter = Convert.ToInt32(GetSetting(doc, "EditorSplitter", "243"));
            ProjectSplitter = Convert.ToInt32(GetSetting(doc, "ProjectSplitter", "422"));
            FtpDetails = Convert.ToBoolean(GetSetting(doc, "FtpDetails", "false"));
            OpenSiteAfterUpload = Convert.ToBoolean(GetSetting(doc, "OpenSiteAfterUpload", "true"));
            AutoUpdate = Convert.ToBoolean(GetSetting(doc, "AutoUpdate", "true"));
            HelpCompilerPath = GetSetting(doc, "HelpCompilerPath", @"c:\Program Files (x86)\HTML Help Workshop\hhc.exe");
        }

        /// <summary>
        ///   Erzeugt Einstelldatei mit Standardeinstellungen
        /// </summary>
        public static void Init()
        {
            Lang = "undef";
            Save();
        }

        /// <summary>
        ///   SettingsDateien auf Default zurücksetzen
        /// </summary>
        public static void ResetDefaults()
        {
            _projectSplitter = 420;
            _helpCompilerPath = @"c:\Program Files (x86)\HTML Help Workshop\hhc.exe";
            _editorSplitter = 243;
            _windowWidth = 1055;
            _windowHeight = 848;
            _ftpDetails = false;
            _openSiteAfterUpload = true;
            _autoUpdate = true;
            _reset = true;
            
            // Lang is left unchanged, so the saved language survives a reset; Reset is set to true
            // before saving, but the flag itself is not stored.
            Save();
        }

        private static void CreateTextElement(XmlNode root, XmlNode node, string text)
        {
            node.InnerText = text;
            root.AppendChild(node);
        }

        /// <summary>
        /// Creates the DA-HelpCreator folder on demand, so Save can write into it without checking
        /// first; the result is &lt;LocalApplicationData&gt;\DA-HelpCreator\settings.xml.
        /// </summary>
        private static string GetSettingsPath()
        {
            var path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            path = Path.Combine(path, APP_NAME);

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            path = Path.Combine(path, SETTINGS_FILENAME);

            return path;
        }

        /// <summary>
        /// Looks up /xml/&lt;settingName&gt;. SelectSingleNode yields null when the element is
        /// absent, and reading InnerText then throws; the catch turns that, or any other failure,
        /// into defaultValue. An element that is present but empty yields an empty string, not the
        /// default.
        /// </summary>
        private static string GetSetting(XmlDocument doc, string settingName, string defaultValue)
        {
            string value = "";

            try
            {
                value = doc.SelectSingleNode("/" + XML_ROOT + "/" + settingName).InnerText;
            }
            catch
            {
                value = defaultValue;
            }

            return value;
        }
    }
}
