namespace InformationManagerLogic
{
    /// <summary>
    /// Strings of the logic library (progress messages, macro names and descriptions, small HTML
    /// snippets), read from LogicRes.resx.
    /// </summary>
    public class LogicRes
    {
        private static global::System.Resources.ResourceManager resourceMan;

        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("InformationManagerLogic.LogicRes", typeof(LogicRes).Assembly);
                }
                return resourceMan;
            }
        }

        public static global::System.Globalization.CultureInfo Culture { get; set; }

        public static string CHMExporter_CreatingMetaData
        {
            get { return ResourceManager.GetString("CHMExporter_CreatingMetaData", Culture); }
        }

        public static string CHMExporter_GeneratingFiles
        {
            get { return ResourceManager.GetString("CHMExporter_GeneratingFiles", Culture); }
        }

        public static string CHMExporter_HelpCompileDone
        {
            get { return ResourceManager.GetString("CHMExporter_HelpCompileDone", Culture); }
        }

        public static string CHMExporter_LoadingTemplates
        {
            get { return ResourceManager.GetString("CHMExporter_LoadingTemplates", Culture); }
        }

        public static string CHMExporter_RunningHelpCompiler
        {
            get { return ResourceManager.GetString("CHMExporter_RunningHelpCompiler", Culture); }
        }

        public static string Exporter_CopyBootstrap
        {
            get { return ResourceManager.GetString("Exporter_CopyBootstrap", Culture); }
        }

        public static string Exporter_DirCreated
        {
            get { return ResourceManager.GetString("Exporter_DirCreated", Culture); }
        }

        public static string Exporter_ExportFiles
        {
            get { return ResourceManager.GetString("Exporter_ExportFiles", Culture); }
        }

        public static string Exporter_ExportSuccess
        {
            get { return ResourceManager.GetString("Exporter_ExportSuccess", Culture); }
        }

        public static string Exporter_ExportingFile
        {
            get { return ResourceManager.GetString("Exporter_ExportingFile", Culture); }
        }

        public static string Exporter_WebPCreated
        {
            get { return ResourceManager.GetString("Exporter_WebPCreated", Culture); }
        }

        public static string FTPUpload_DeletingTempFiles
        {
            get { return ResourceManager.GetString("FTPUpload_DeletingTempFiles", Culture); }
        }

        public static string FTPUpload_DeletingTempFilesError
        {
            get { return ResourceManager.GetString("FTPUpload_DeletingTempFilesError", Culture); }
        }

        public static string FTPUpload_DeletingTempFilesFinished
        {
            get { return ResourceManager.GetString("FTPUpload_DeletingTempFilesFinished", Culture); }
        }

        public static string FTPUpload_Error
        {
            get { return ResourceManager.GetString("FTPUpload_Error", Culture); }
        }

        public static string FTPUpload_ExportFinished
        {
            get { return ResourceManager.GetString("FTPUpload_ExportFinished", Culture); }
        }

        public static string FTPUpload_MessagePart1
        {
            get { return ResourceManager.GetString("FTPUpload_MessagePart1", Culture); }
        }

        public static string FTPUpload_MessagePart2
        {
            get { return ResourceManager.GetString("FTPUpload_MessagePart2", Culture); }
        }

        public static string FTPUpload_MessagePart3
        {
            get { return ResourceManager.GetString("FTPUpload_MessagePart3", Culture); }
        }

        public static string FTPUpload_StartExport
        {
            get { return ResourceManager.GetString("FTPUpload_StartExport", Culture); }
        }

        public static string FTPUpload_StartUpload
        {
            get { return ResourceManager.GetString("FTPUpload_StartUpload", Culture); }
        }

        public static string FTPUpload_UploadFinished
        {
            get { return ResourceManager.GetString("FTPUpload_UploadFinished", Culture); }
        }

        public static string FTPUpload_UploadSuccess
        {
            get { return ResourceManager.GetString("FTPUpload_UploadSuccess", Culture); }
        }

        public static string KeyLogic_CreatedWithHelpCreator
        {
            get { return ResourceManager.GetString("KeyLogic_CreatedWithHelpCreator", Culture); }
        }

        public static string KeyLogic_Website
        {
            get { return ResourceManager.GetString("KeyLogic_Website", Culture); }
        }

        public static string Macro_Breadcrump
        {
            get { return ResourceManager.GetString("Macro_Breadcrump", Culture); }
        }

        public static string Macro_BreadcrumpDsc
        {
            get { return ResourceManager.GetString("Macro_BreadcrumpDsc", Culture); }
        }

        public static string Macro_CWE
        {
            get { return ResourceManager.GetString("Macro_CWE", Culture); }
        }

        public static string Macro_CWEDsc
        {
            get { return ResourceManager.GetString("Macro_CWEDsc", Culture); }
        }

        public static string Macro_Center
        {
            get { return ResourceManager.GetString("Macro_Center", Culture); }
        }

        public static string Macro_CenterDsc
        {
            get { return ResourceManager.GetString("Macro_CenterDsc", Culture); }
        }

        public static string Macro_Date
        {
            get { return ResourceManager.GetString("Macro_Date", Culture); }
        }

        public static string Macro_DateDsc
        {
            get { return ResourceManager.GetString("Macro_DateDsc", Culture); }
        }

        public static string Macro_DirectoryTreeNav
        {
            get { return ResourceManager.GetString("Macro_DirectoryTreeNav", Culture); }
        }

        public static string Macro_DirectoryTreeNavDsc
        {
            get { return ResourceManager.GetString("Macro_DirectoryTreeNavDsc", Culture); }
        }

        public static string Macro_ExpandedTreeNav
        {
            get { return ResourceManager.GetString("Macro_ExpandedTreeNav", Culture); }
        }

        public static string Macro_ExpandedTreeNavDsc
        {
            get { return ResourceManager.GetString("Macro_ExpandedTreeNavDsc", Culture); }
        }

        public static string Macro_FirstLineHeading
        {
            get { return ResourceManager.GetString("Macro_FirstLineHeading", Culture); }
        }

        public static string Macro_FirstLineHeadingDsc
        {
            get { return ResourceManager.GetString("Macro_FirstLineHeadingDsc", Culture); }
        }

        public static string Macro_FirstLineSitemap
        {
            get { return ResourceManager.GetString("Macro_FirstLineSitemap", Culture); }
        }

        public static string Macro_FirstLineSitemapDsc
        {
            get { return ResourceManager.GetString("Macro_FirstLineSitemapDsc", Culture); }
        }

        public static string Macro_FirstLineToc
        {
            get { return ResourceManager.GetString("Macro_FirstLineToc", Culture); }
        }

        public static string Macro_FirstLineTocDsc
        {
            get { return ResourceManager.GetString("Macro_FirstLineTocDsc", Culture); }
        }

        public static string Macro_Include
        {
            get { return ResourceManager.GetString("Macro_Include", Culture); }
        }

        public static string Macro_IncludeDsc
        {
            get { return ResourceManager.GetString("Macro_IncludeDsc", Culture); }
        }

        public static string Macro_Justify
        {
            get { return ResourceManager.GetString("Macro_Justify", Culture); }
        }

        public static string Macro_JustifyDsc
        {
            get { return ResourceManager.GetString("Macro_JustifyDsc", Culture); }
        }

        public static string Macro_MenuBarNav
        {
            get { return ResourceManager.GetString("Macro_MenuBarNav", Culture); }
        }

        public static string Macro_MenuBarNavDsc
        {
            get { return ResourceManager.GetString("Macro_MenuBarNavDsc", Culture); }
        }

        public static string Macro_NavBar
        {
            get { return ResourceManager.GetString("Macro_NavBar", Culture); }
        }

        public static string Macro_NavBarDsc
        {
            get { return ResourceManager.GetString("Macro_NavBarDsc", Culture); }
        }

        public static string Macro_NodeName
        {
            get { return ResourceManager.GetString("Macro_NodeName", Culture); }
        }

        public static string Macro_NodeNameDsc
        {
            get { return ResourceManager.GetString("Macro_NodeNameDsc", Culture); }
        }

        public static string Macro_PageToc
        {
            get { return ResourceManager.GetString("Macro_PageToc", Culture); }
        }

        public static string Macro_PageTocDesc
        {
            get { return ResourceManager.GetString("Macro_PageTocDesc", Culture); }
        }

        public static string Macro_Right
        {
            get { return ResourceManager.GetString("Macro_Right", Culture); }
        }

        public static string Macro_RightDsc
        {
            get { return ResourceManager.GetString("Macro_RightDsc", Culture); }
        }

        public static string Macro_Sitemap
        {
            get { return ResourceManager.GetString("Macro_Sitemap", Culture); }
        }

        public static string Macro_SitemapDsc
        {
            get { return ResourceManager.GetString("Macro_SitemapDsc", Culture); }
        }

        public static string Macro_TOC
        {
            get { return ResourceManager.GetString("Macro_TOC", Culture); }
        }

        public static string Macro_TOCDsc
        {
            get { return ResourceManager.GetString("Macro_TOCDsc", Culture); }
        }

        public static string Macro_Time
        {
            get { return ResourceManager.GetString("Macro_Time", Culture); }
        }

        public static string Macro_TimeDsc
        {
            get { return ResourceManager.GetString("Macro_TimeDsc", Culture); }
        }

        public static string Macro_TopLevelNav
        {
            get { return ResourceManager.GetString("Macro_TopLevelNav", Culture); }
        }

        public static string Macro_TopLevelNavDsc
        {
            get { return ResourceManager.GetString("Macro_TopLevelNavDsc", Culture); }
        }

        public static string Macro_TopLevelTreeNav
        {
            get { return ResourceManager.GetString("Macro_TopLevelTreeNav", Culture); }
        }

        public static string Macro_TopLevelTreeNavDsc
        {
            get { return ResourceManager.GetString("Macro_TopLevelTreeNavDsc", Culture); }
        }

        public static string Macro_TreeNavigation
        {
            get { return ResourceManager.GetString("Macro_TreeNavigation", Culture); }
        }

        public static string Macro_TreeNavigationDsc
        {
            get { return ResourceManager.GetString("Macro_TreeNavigationDsc", Culture); }
        }

        public static string NoSync
        {
            get { return ResourceManager.GetString("NoSync", Culture); }
        }

        public static string PDFSharewareHint
        {
            get { return ResourceManager.GetString("PDFSharewareHint", Culture); }
        }

        public static string Search
        {
            get { return ResourceManager.GetString("Search", Culture); }
        }
    }
}
