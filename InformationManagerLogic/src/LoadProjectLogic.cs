/*
 * Load parses the project XML into the _document field, then hands it to Read methods that each
 * copy one settings section into its model object. Most values go through XmlHelper.GetNode with
 * the property's current value as the fallback. Those helpers and GetString read only _document,
 * so they work only after Load has assigned it. The directory tree is rebuilt after the settings.
 * The per-user file is read last, so its export path replaces the one from the project file. The
 * page template and the extra CSS come from files in the internal folder, not from the XML.
 */
using InformationManagerLogic.FileOperations;
using InformationManagerLogic.Model;
using InformationManagerLogic.Model.Consts;
using InformationManagerLogic.Model.Template;
using System;
using System.IO;
using System.Xml;

namespace InformationManagerLogic
{
    /// <summary>
    /// Reads back what SaveProjectLogic writes: the project XML, the design files under _internal
    /// and the per-user data under .user. Settings missing from the file keep their defaults.
    /// </summary>
    internal class LoadProjectLogic
    {
        /// <summary>
        /// The parsed project file. Each Load call replaces it, and every helper below reads it.
        /// </summary>
        private XmlDocument _document;

        public void Load(string fileName, ProjectData data)
        {
            // This is set before parsing, so the new file name stays on data even if loading the
            // XML then throws.
            data.ProjectFileName = fileName;

            _document = new XmlDocument();
            // With no resolver, references in the file to external resources such as a DTD are not
            // fetched while parsing.
            _document.XmlResolver = null;
            _document.Load(fileName);
            // content is used below without a null check. A file lacking /xml/content therefore
            // stops Load with a NullReferenceException, after the general settings and the design
            // have already been applied to data.
            XmlNode content = _document.SelectSingleNode("/xml/content");

            ReadGeneralSettings(data);
            ReadDesign(data);
            // The XmlNode string indexer gives the first child element of that name, or null. So
            // the FTP and QuabeTec sections are read only when present, and otherwise keep their
            // values in data.
            if (content["ftpsettings"] != null)
            {
                data.FTPSettings.ReadFTPSettingsFromXML(content["ftpsettings"]);
            }
            ReadMetatagsSettings(data.MetaSettings);
            if (content["QuabeTec"] != null)
            {
                data.Document.ReadDocPropFromXML(content["QuabeTec"]);
            }
            ReadHelpExporterData(data.HelpExporterData);
            ReadCHMExportData(data.ChmExportData);

            // Only the first DirectoryNode under treeContent is taken as the root. ReadTreeNode
            // appends to data.Root's children without clearing them, so any children Root already
            // has stay ahead of the loaded ones.
            XmlNode rootElement = _document.SelectSingleNode("/xml/content/treeContent/DirectoryNode");
            if (rootElement != null)
            {
                ReadTreeNode(rootElement, data.Root);
            }
            data.ExportPath = GetString("/xml/content/exportPath", data.ExportPath);

            LoadUserData(data);
        }

        /// <summary>
        /// Rebuilds the saved tree in its saved order, with each node's Path, Expanded and Id.
        /// </summary>
        private void ReadTreeNode(XmlNode element, DirectoryNode node)
        {
            // Each element must carry Path, Expanded and Id attributes; a missing one makes the
            // indexer return null, and .Value then throws. Expanded goes through
            // Convert.ToBoolean, which accepts true or false in any letter case and throws
            // FormatException for anything else.
            node.Path = element.Attributes["Path"].Value;
            node.Expanded = Convert.ToBoolean(element.Attributes["Expanded"].Value);
            node.Id = element.Attributes["Id"].Value;

            // The relative XPath matches only direct DirectoryNode children, in document order, so
            // siblings come back in their saved order. Recursion depth equals tree depth.
            foreach (XmlNode childElement in element.SelectNodes("DirectoryNode"))
            {
                // The child gets its parent and is attached before its own attributes and subtree
                // are read.
                DirectoryNode child = new DirectoryNode(node);
                node.Children.Add(child);
                ReadTreeNode(childElement, child);
            }
        }

        private void ReadDesign(ProjectData data)
        {
            string path = "/xml/content/design/";
            data.Design.TemplateName = GetString(path + "TemplateName", data.Design.TemplateName);
            data.Design.BreadCrump = XmlHelper.GetNode(_document, path + "Breadcrump", data.Design.BreadCrump);
            data.Design.Menubar = XmlHelper.GetNode(_document, path + "Menubar", data.Design.Menubar);

            // Template and CSS are reloaded from template.html and additional.css in the internal
            // folder on every load, whatever the XML holds.
            data.Design.Template = FileSystem.LoadTextFile(Path.Combine(FileSystem.GetInternalPath(), "template.html"));
            data.Design.CSS = FileSystem.LoadTextFile(Path.Combine(FileSystem.GetInternalPath(), "additional.css"));

            // Each placeholder needs an id attribute plus name, description and content child
            // elements; a missing one yields null and the property access throws. Entries are
            // appended to Placeholders, which is not cleared first.
            foreach (XmlNode placeholder in _document.SelectNodes(path + "placeholders/placeholder"))
            {
                PlaceholderData pData = new PlaceholderData();
                pData.Id = placeholder.Attributes["id"].Value;
                pData.Name = placeholder["name"].InnerText;
                pData.Description = placeholder["description"].InnerText;
                pData.Content = placeholder["content"].InnerText;
                data.Design.Placeholders.Add(pData);
            }
        }

        private void ReadMetatagsSettings(MetaSettings meta)
        {
            string path = "/xml/content/metatagsettings/";
            meta.Title = GetString(path + "title", meta.Title);
            meta.Author = GetString(path + "author", meta.Author);
            meta.Description = GetString(path + "description", meta.Description);
            meta.Keywords = GetString(path + "keywords", meta.Keywords);
            meta.RobotsNoIndex = XmlHelper.GetNode(_document, path + "robotsnoindex", meta.RobotsNoIndex);
            meta.RobotsNoFollow = XmlHelper.GetNode(_document, path + "robotsnofollow", meta.RobotsNoFollow);
            meta.IsDate = XmlHelper.GetNode(_document, path + "isdate", meta.IsDate);
            meta.IsTime = XmlHelper.GetNode(_document, path + "istime", meta.IsTime);
            meta.Date = GetDate(path + "date", meta.Date);
            meta.Time = GetDate(path + "time", meta.Time);
            meta.IsTelephone = XmlHelper.GetNode(_document, path + "istelephone", meta.IsTelephone);
            meta.RecognizeTelephone = XmlHelper.GetNode(_document, path + "recognizetelephone", meta.RecognizeTelephone);
            meta.IsDateExpires = XmlHelper.GetNode(_document, path + "isdateexpires", meta.IsDateExpires);
            meta.IsTimeExpires = XmlHelper.GetNode(_document, path + "istimeexpires", meta.IsTimeExpires);
            meta.DateExpires = GetDate(path + "dateexpires", meta.DateExpires);
            meta.TimeExpires = GetDate(path + "timeexpires", meta.TimeExpires);
            meta.SecondsExpires = XmlHelper.GetNode(_document, path + "secondsexpires", meta.SecondsExpires);
            // The cache control is stored as its int value, and the cast back has no range check.
            // A stored number n that matches no member therefore becomes (CacheControls)n rather
            // than an error.
            meta.CacheControl = (CacheControls)XmlHelper.GetNode(_document, path + "cachecontrol", (int)meta.CacheControl);
            meta.IsPragmaCacheControl = XmlHelper.GetNode(_document, path + "ispragmacachecontrol", meta.IsPragmaCacheControl);
        }

        private void ReadGeneralSettings(ProjectData data)
        {
            string path = "/xml/content/generalsettings/";
            GeneralSettings settings = data.GeneralSettings;
            // XPath names are case-sensitive, and this section mixes projecturl with
            // OptimizeFileNames, so each name must match the writer exactly.
            settings.UrlProject = GetString(path + "projecturl", settings.UrlProject);
            settings.AutoExport = XmlHelper.GetNode(_document, path + "autoexport", settings.AutoExport);
            settings.OptimizeFileNames = XmlHelper.GetNode(_document, path + "OptimizeFileNames", settings.OptimizeFileNames);
            settings.Sitemap = XmlHelper.GetNode(_document, path + "sitemap", settings.Sitemap);
            settings.ImageSitemap = XmlHelper.GetNode(_document, path + "imagesitemap", settings.ImageSitemap);
            // The fallback is the current value's name, so a missing node parses back to the same
            // member. A stored name that is not a member throws ArgumentException, since
            // Enum.Parse here is case-sensitive.
            data.StandardEditorType = (NodeSettings.EditorType)Enum.Parse(typeof(NodeSettings.EditorType),
                GetString(path + "StandardEditorType", data.StandardEditorType.ToString()));
            settings.AutoSave = XmlHelper.GetNode(_document, path + "AutoSave", settings.AutoSave);
            settings.WebPImage = XmlHelper.GetNode(_document, path + "webpimage", settings.WebPImage);
            settings.AddHtmlSearch = XmlHelper.GetNode(_document, path + "AddHtmlSearch", settings.AddHtmlSearch);
        }

        private void ReadHelpExporterData(HelpExporterData helpExporterData)
        {
            // The element is named helpExplorerData while the model is HelpExporterData; the XPath
            // has to keep the name the file uses.
            string path = "/xml/content/helpExplorerData/";
            helpExporterData.Title = GetString(path + "Title", helpExporterData.Title);
            helpExporterData.ShowToolbar = XmlHelper.GetNode(_document, path + "ShowToolbar", helpExporterData.ShowToolbar);
            helpExporterData.StartMaximized = XmlHelper.GetNode(_document, path + "StartMaximized", helpExporterData.StartMaximized);
            helpExporterData.WindowCenter = XmlHelper.GetNode(_document, path + "WindowCenter", helpExporterData.WindowCenter);
            helpExporterData.WindowLeft = XmlHelper.GetNode(_document, path + "WindowLeft", helpExporterData.WindowLeft);
            helpExporterData.WindowHeight = XmlHelper.GetNode(_document, path + "WindowHeight", helpExporterData.WindowHeight);
            helpExporterData.WindowTop = XmlHelper.GetNode(_document, path + "WindowTop", helpExporterData.WindowTop);
            helpExporterData.WindowWidth = XmlHelper.GetNode(_document, path + "WindowWidth", helpExporterData.WindowWidth);
            helpExporterData.ExportDir = GetString(path + "ExportDir", helpExporterData.ExportDir);
        }

        private void ReadCHMExportData(CHMExportData chmExportData)
        {
            string path = "/xml/content/CHMExport/";
            chmExportData.Title = GetString(path + "Title", chmExportData.Title);
            chmExportData.Language = GetString(path + "Language", chmExportData.Language);
            chmExportData.ExportFileName = GetString(path + "ExportFileName", chmExportData.ExportFileName);
            chmExportData.ThemeName = GetString(path + "ThemeName", chmExportData.ThemeName);
            chmExportData.StartPage = GetString(path + "StartPage", chmExportData.StartPage);
            chmExportData.WindowWidth = XmlHelper.GetNode(_document, path + "WindowWidth", chmExportData.WindowWidth);
            chmExportData.WindowHeight = XmlHelper.GetNode(_document, path + "WindowHeight", chmExportData.WindowHeight);
            chmExportData.WindowLeft = XmlHelper.GetNode(_document, path + "WindowLeft", chmExportData.WindowLeft);
            chmExportData.WindowTop = XmlHelper.GetNode(_document, path + "WindowTop", chmExportData.WindowTop);
            chmExportData.AddFullTextSearch = XmlHelper.GetNode(_document, path + "AddFullTextSearch", chmExportData.AddFullTextSearch);
            chmExportData.ButtonHideShow = XmlHelper.GetNode(_document, path + "ButtonHideShow", chmExportData.ButtonHideShow);
            chmExportData.ButtonBack = XmlHelper.GetNode(_document, path + "ButtonBack", chmExportData.ButtonBack);
            chmExportData.ButtonForward = XmlHelper.GetNode(_document, path + "ButtonForward", chmExportData.ButtonForward);
            chmExportData.ButtonStop = XmlHelper.GetNode(_document, path + "ButtonStop", chmExportData.ButtonStop);
            chmExportData.ButtonRefresh = XmlHelper.GetNode(_document, path + "ButtonRefresh", chmExportData.ButtonRefresh);
            chmExportData.ButtonHome = XmlHelper.GetNode(_document, path + "ButtonHome", chmExportData.ButtonHome);
            chmExportData.ButtonOptions = XmlHelper.GetNode(_document, path + "ButtonOptions", chmExportData.ButtonOptions);
            chmExportData.ButtonPrint = XmlHelper.GetNode(_document, path + "ButtonPrint", chmExportData.ButtonPrint);
            chmExportData.AddRoot = XmlHelper.GetNode(_document, path + "AddRoot", chmExportData.AddRoot);
        }

        /// <summary>
        /// .user/data.xml: the page selected at save time, its caret and the export path. A
        /// missing file leaves them as they are.
        /// </summary>
        private void LoadUserData(ProjectData data)
        {
            string fileName = Path.Combine(data.ProjectPath, ".user", "data.xml");
            if (File.Exists(fileName))
            {
                XmlDocument userDocument = new XmlDocument();
                // A malformed user file throws here, after every project setting has already been
                // applied to data.
                userDocument.Load(fileName);
                // The selected node and the caret fall back to fixed values (an empty id and caret
                // 0), so a user file without them clears whatever data held. ExportPath instead
                // falls back to the value read from the project file.
                data.LastSelectedNodeID = XmlHelper.GetNode(userDocument, "/xml/content/lastSelectedNodeID", "");
                data.SelectedNodeCaret = XmlHelper.GetNode(userDocument, "/xml/content/lastSelectedNodeCaret", 0);
                data.ExportPath = XmlHelper.GetNode(userDocument, "/xml/content/ExportPath", data.ExportPath);
            }
        }

        private string GetString(string xpath, string defaultValue)
        {
            return XmlHelper.GetNode(_document, xpath, defaultValue);
        }

        /// <summary>
        /// Dates are saved with DateTime.ToString, so they are parsed in the current culture.
        /// </summary>
        private DateTime GetDate(string xpath, DateTime defaultValue)
        {
            DateTime value;
            // A missing node gives the empty default, which TryParse rejects, so defaultValue
            // stays. A date written under another culture may also fail and fall back, or be read
            // with day and month swapped.
            return DateTime.TryParse(GetString(xpath, ""), out value) ? value : defaultValue;
        }
    }
}
