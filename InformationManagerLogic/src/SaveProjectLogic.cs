/*
 * Writes the open project to disk as XML: the project file named by the caller, plus per-user data
 * in the project's .user folder. Save builds one document in _document, with a version under info
 * and the setting groups, the page tree and the export path under content, then saves it, adds the
 * file to the recently used projects and writes the user file last. Template HTML and CSS are not
 * stored in the XML but written as separate files to FileSystem.GetInternalPath(). Folder paths
 * come from ProjectLogic.Instance.ProjectData, not from the data argument, so both refer to the
 * same project.
 */
using InformationManagerLogic.DesignConfigLogic;
using InformationManagerLogic.Model.Template;
using InformationManagerLogic.FileOperations;
using InformationManagerLogic.Model;
using System;
using System.Xml;

namespace InformationManagerLogic
{
    internal class SaveProjectLogic
    {
        /// <summary>
        /// The document being built; the Add helpers write into it, so they work only during Save.
        /// </summary>
        XmlDocument _document;
        /// <summary>
        /// Built and saved by SaveUserData, apart from the project document.
        /// </summary>
        XmlDocument _documentUser;
        /// <summary>
        /// fileName is stored in ProjectFileName before anything is written, so it is kept even if
        /// a later write fails. The _internal folder is created first when missing.
        /// </summary>
        public void Save(String fileName, ProjectData data)
        {
            data.ProjectFileName = fileName;

            string path = ProjectLogic.Instance.ProjectData.ProjectPath;
            path = System.IO.Path.Combine(path, "_internal");

            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            _document = new XmlDocument();

            // Children are appended to this root element, which is attached to the document only
            // just before saving.
            XmlElement xml = _document.CreateElement("xml");

            XmlElement info = _document.CreateElement("info");
            XmlElement version = _document.CreateElement("version");
            version.InnerText = "DA-HelpCreator;1";
            info.AppendChild(version);
            xml.AppendChild(info);

            XmlElement content = _document.CreateElement("content");
            xml.AppendChild(content);

            // The order of these calls is the order of the groups in the file.
            AddGeneralSettings(content, data);
            AddDesign(content, data);

            data.FTPSettings.AddFTPSettingsToXML(_document, content);
            AddMetatagsSettings(content, data);
            data.Document.AddDocPropToXML(_document, content);
            AddHelpExpoterData(content, data.HelpExporterData);
            AddCHMExportData(content, data.ChmExportData);

            XmlElement tree = _document.CreateElement("treeContent");
            content.AppendChild(tree);
            // The tree is written depth first, each node's element nested inside its parent's.
            AddTreeNode(tree, data.Root);

            XmlElement pathXml = _document.CreateElement("exportPath");
            pathXml.InnerText = data.ExportPath;
            content.AppendChild(pathXml);

            //Write XML document
            _document.AppendChild(xml);
            _document.Save(fileName);
            
            // Recently used projects
            var rup = RecentlyUsedProjects.GetInstance();
            rup.AddProject(fileName);
            
            SaveUserData(data);
        }

        /// <summary>
        /// Stores only Path, Expanded and Id as attributes; Expanded comes from bool.ToString, so
        /// it reads True or False.
        /// </summary>
        private void AddTreeNode(XmlElement parentElement, DirectoryNode node)
        {
            XmlElement element = _document.CreateElement("DirectoryNode");
            element.SetAttribute("Path", node.Path);
            element.SetAttribute("Expanded", node.Expanded.ToString());
            element.SetAttribute("Id", node.Id);

            parentElement.AppendChild(element);
            foreach (DirectoryNode child in node.Children)
            {
                AddTreeNode(element, child);
            }
        }

        /// <summary>
        /// Writes the template name and the BreadCrump and Menubar values as text, then the
        /// template HTML and CSS files, then every placeholder with its id as an attribute and its
        /// name, description and content as child elements.
        /// </summary>
        private void AddDesign(XmlElement content, ProjectData data)
        {
            XmlElement designElement = _document.CreateElement("design");
            content.AppendChild(designElement);

            XmlElement templateNameXml = _document.CreateElement("TemplateName");
            templateNameXml.InnerText = data.Design.TemplateName;
            designElement.AppendChild(templateNameXml);

            XmlElement bcXml = _document.CreateElement("Breadcrump");
            bcXml.InnerText = data.Design.BreadCrump.ToString();
            designElement.AppendChild(bcXml);

            XmlElement menubarXml = _document.CreateElement("Menubar");
            menubarXml.InnerText = data.Design.Menubar.ToString();
            designElement.AppendChild(menubarXml);

            // template.html & additional.css (if necessary)
            System.IO.File.WriteAllText(System.IO.Path.Combine(FileSystem.GetInternalPath(), "template.html"), data.Design.Template);
            System.IO.File.WriteAllText(System.IO.Path.Combine(FileSystem.GetInternalPath(), "additional.css"), data.Design.CSS);

            // placeholders
            XmlElement placeholdersElement = _document.CreateElement("placeholders");
            designElement.AppendChild(placeholdersElement);

            foreach (PlaceholderData pData in data.Design.Placeholders)
            {
                XmlElement placeholder = _document.CreateElement("placeholder");

                XmlAttribute placeholderAttribute = _document.CreateAttribute("id");
                placeholderAttribute.InnerText = pData.Id;
                placeholder.Attributes.Append(placeholderAttribute);

                XmlElement placeholderName = _document.CreateElement("name");
                placeholderName.InnerText = pData.Name;

                XmlElement placeholderDesc = _document.CreateElement("description");
                placeholderDesc.InnerText = pData.Description;

                XmlElement placeholderContent = _document.CreateElement("content");
                placeholderContent.InnerText = pData.Content;

                placeholder.AppendChild(placeholderName);
                placeholder.AppendChild(placeholderDesc);
                placeholder.AppendChild(placeholderContent);

                placeholdersElement.AppendChild(placeholder);
            }
        }

        /// <summary>
        /// Value formatting for these fields is left to XmlHelper.AddElement; dates and times are
        /// passed as their ToString text and CacheControl as its integer value.
        /// </summary>
        private void AddMetatagsSettings(XmlElement content, ProjectData data)
        {
            XmlElement metatagsettings = _document.CreateElement("metatagsettings");
            content.AppendChild(metatagsettings);

            XmlHelper.AddElement(_document, metatagsettings, "title", data.MetaSettings.Title);
            XmlHelper.AddElement(_document, metatagsettings, "author", data.MetaSettings.Author);
            XmlHelper.AddElement(_document, metatagsettings, "description", data.MetaSettings.Description);
            XmlHelper.AddElement(_document, metatagsettings, "keywords", data.MetaSettings.Keywords);
            XmlHelper.AddElement(_document, metatagsettings, "robotsnoindex", data.MetaSettings.RobotsNoIndex);
            XmlHelper.AddElement(_document, metatagsettings, "robotsnofollow", data.MetaSettings.RobotsNoFollow);
            XmlHelper.AddElement(_document, metatagsettings, "isdate", data.MetaSettings.IsDate);
            XmlHelper.AddElement(_document, metatagsettings, "istime", data.MetaSettings.IsTime);
            XmlHelper.AddElement(_document, metatagsettings, "date", data.MetaSettings.Date.ToString());
            XmlHelper.AddElement(_document, metatagsettings, "time", data.MetaSettings.Time.ToString());
            XmlHelper.AddElement(_document, metatagsettings, "istelephone", data.MetaSettings.IsTelephone);
            XmlHelper.AddElement(_document, metatagsettings, "recognizetelephone", data.MetaSettings.RecognizeTelephone);
            XmlHelper.AddElement(_document, metatagsettings, "isdateexpires", data.MetaSettings.IsDateExpires);
            XmlHelper.AddElement(_document, metatagsettings, "istimeexpires", data.MetaSettings.IsTimeExpires);
            XmlHelper.AddElement(_document, metatagsettings, "dateexpires", data.MetaSettings.DateExpires.ToString());
            XmlHelper.AddElement(_document, metatagsettings, "timeexpires", data.MetaSettings.TimeExpires.ToString());
            XmlHelper.AddElement(_document, metatagsettings, "secondsexpires", data.MetaSettings.SecondsExpires);
            XmlHelper.AddElement(_document, metatagsettings, "cachecontrol", (int)data.MetaSettings.CacheControl);
            XmlHelper.AddElement(_document, metatagsettings, "ispragmacachecontrol", data.MetaSettings.IsPragmaCacheControl);
        }

        /// <summary>
        /// Booleans go through the bool overload and become True or False; StandardEditorType and
        /// AutoSave are written as their ToString text.
        /// </summary>
        private void AddGeneralSettings(XmlElement content, ProjectData data)
        {
            XmlElement genSettXml = _document.CreateElement("generalsettings");
            content.AppendChild(genSettXml);

            this.AddElement(genSettXml, "projecturl", data.GeneralSettings.UrlProject);
            this.AddElement(genSettXml, "autoexport", data.GeneralSettings.AutoExport);
            this.AddElement(genSettXml, "OptimizeFileNames", data.GeneralSettings.OptimizeFileNames);
            this.AddElement(genSettXml, "sitemap", data.GeneralSettings.Sitemap);
            this.AddElement(genSettXml, "imagesitemap", data.GeneralSettings.ImageSitemap);
            this.AddElement(genSettXml, "StandardEditorType", data.StandardEditorType.ToString());
            this.AddElement(genSettXml, "AutoSave", data.GeneralSettings.AutoSave.ToString());
            this.AddElement(genSettXml, "webpimage", data.GeneralSettings.WebPImage);
            this.AddElement(genSettXml, "AddHtmlSearch", data.GeneralSettings.AddHtmlSearch);
        }

        /// <summary>
        /// The group is stored under the element name helpExplorerData; window values and ExportDir
        /// go through the matching AddElement overloads.
        /// </summary>
        private void AddHelpExpoterData(XmlElement content, HelpExporterData helpExporterData)
        {
            XmlElement heNode = _document.CreateElement("helpExplorerData");
            content.AppendChild(heNode);

            this.AddElement(heNode, "Title", helpExporterData.Title);
            this.AddElement(heNode, "ShowToolbar", helpExporterData.ShowToolbar);
            this.AddElement(heNode, "StartMaximized", helpExporterData.StartMaximized);
            this.AddElement(heNode, "WindowCenter", helpExporterData.WindowCenter);
            this.AddElement(heNode, "WindowLeft", helpExporterData.WindowLeft);
            this.AddElement(heNode, "WindowHeight", helpExporterData.WindowHeight);
            this.AddElement(heNode, "WindowTop", helpExporterData.WindowTop);
            this.AddElement(heNode, "WindowWidth", helpExporterData.WindowWidth);
            this.AddElement(heNode, "ExportDir", helpExporterData.ExportDir);

            XmlElement titleXml = _document.CreateElement("title");
            titleXml.InnerText = helpExporterData.Title;
            heNode.AppendChild(titleXml);
        }

        /// <summary>
        /// Window measurements are converted with ToString before writing, and the button and
        /// option flags become True or False.
        /// </summary>
        private void AddCHMExportData(XmlElement content, CHMExportData chmExportData)
        {
            XmlElement node = _document.CreateElement("CHMExport");
            content.AppendChild(node);

            this.AddElement(node, "Title", chmExportData.Title);
            this.AddElement(node, "Language", chmExportData.Language);
            this.AddElement(node, "ExportFileName", chmExportData.ExportFileName);
            this.AddElement(node, "ThemeName", chmExportData.ThemeName);
            this.AddElement(node, "StartPage", chmExportData.StartPage);
            this.AddElement(node, "WindowWidth", chmExportData.WindowWidth.ToString());
            this.AddElement(node, "WindowHeight", chmExportData.WindowHeight.ToString());
            this.AddElement(node, "WindowLeft", chmExportData.WindowLeft.ToString());
            this.AddElement(node, "WindowTop", chmExportData.WindowTop.ToString());
            this.AddElement(node, "AddFullTextSearch", chmExportData.AddFullTextSearch);
            this.AddElement(node, "ButtonHideShow", chmExportData.ButtonHideShow);
            this.AddElement(node, "ButtonBack", chmExportData.ButtonBack);
            this.AddElement(node, "ButtonForward", chmExportData.ButtonForward);
            this.AddElement(node, "ButtonStop", chmExportData.ButtonStop);
            this.AddElement(node, "ButtonRefresh", chmExportData.ButtonRefresh);
            this.AddElement(node, "ButtonHome", chmExportData.ButtonHome);
            this.AddElement(node, "ButtonOptions", chmExportData.ButtonOptions);
            this.AddElement(node, "ButtonPrint", chmExportData.ButtonPrint);
            this.AddElement(node, "AddRoot", chmExportData.AddRoot);
            this.AddElement(node, "ThemeName", chmExportData.ThemeName);
        }

        /// <summary>
        /// Each overload appends one child element holding the value as text; the bool and int
        /// versions convert with ToString first.
        /// </summary>
        private void AddElement(XmlElement node, string name, string data)
        {
            XmlElement xElem = _document.CreateElement(name);
            xElem.InnerText = data;
            node.AppendChild(xElem);
        }

        private void AddElement(XmlElement node, string name, bool data)
        {
            this.AddElement(node, name, data.ToString());
        }

        private void AddElement(XmlElement node, string name, int data)
        {
            this.AddElement(node, name, data.ToString());
        }

        /// <summary>
        /// Writes data.xml in the project's .user folder, only when a project path is set,
        /// replacing the file on each save. It holds a version, the save time under meta, the
        /// selected node's id, the caret value and the export path.
        /// </summary>
        public void SaveUserData(ProjectData data)
        {
            // only if a project is open
            if (ProjectLogic.Instance.ProjectData.ProjectPath != null && ProjectLogic.Instance.ProjectData.ProjectPath != "")
            {
                // check if folder exists, create if not
                string path = ProjectLogic.Instance.ProjectData.ProjectPath;
                path = System.IO.Path.Combine(path, ".user");

                if (!System.IO.Directory.Exists(path))
                {
                    System.IO.Directory.CreateDirectory(path);
                }


                string fileName = System.IO.Path.Combine(path, "data.xml");

                _documentUser = new XmlDocument();

                XmlElement xml = _documentUser.CreateElement("xml");

                XmlElement info = _documentUser.CreateElement("info");
                XmlElement version = _documentUser.CreateElement("version");
                version.InnerText = "ElTexto UserData;1.0.0";
                info.AppendChild(version);

                XmlElement meta = _documentUser.CreateElement("meta");
                // DateTime.ToString with no format uses the current culture, so the stored time's
                // format depends on the machine's settings.
                meta.InnerText = DateTime.Now.ToString();
                info.AppendChild(meta);

                xml.AppendChild(info);

                XmlElement content = _documentUser.CreateElement("content");
                xml.AppendChild(content);

                // An empty id stands for no selected node.
                string lastID = "";
                if (data.SelectedNode != null)
                {
                    lastID = data.SelectedNode.Id;
                }
                XmlElement selectedNode = _documentUser.CreateElement("lastSelectedNodeID");
                selectedNode.InnerText = lastID;
                content.AppendChild(selectedNode);

                XmlElement selectedCaret = _documentUser.CreateElement("lastSelectedNodeCaret");
                selectedCaret.InnerText = data.SelectedNodeCaret.ToString();
                content.AppendChild(selectedCaret);

                // ExportPath
                XmlElement exportPath = _documentUser.CreateElement("ExportPath");
                exportPath.InnerText = data.ExportPath;
                content.AppendChild(exportPath);

                //Write XML document
                _documentUser.AppendChild(xml);
                _documentUser.Save(fileName);
            }
        }

    }
}
