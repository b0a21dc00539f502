/*
 * Project-wide options held as observable properties. Each setter goes through Set, which stores
 * the value and raises PropertyChanged only when it differs from the current one. The class only
 * stores values and has no logic of its own, so the field initializers are what ProjectData.Init
 * gives a new project.
 */
using GalaSoft.MvvmLight;

namespace InformationManagerLogic.Model
{
    public class GeneralSettings : ObservableObject
    {
        /// <summary>
        /// Starts empty rather than null, so readers get a string even before it is set.
        /// </summary>
        private string _urlProject = "";
        private bool _autoExport = false;
        /// <summary>
        /// One of only two flags that default to true; the other is _addHtmlSearch.
        /// </summary>
        private bool _optimizeFileNames = true;
        private bool _sitemap = false;
        private bool _webpimage = false;
        private bool _imageSitemap = false;
        private bool _autoSave = false;
        private bool _addHtmlSearch = true;

        /// <summary>
        /// Url des Projektes (für die Sitemap)
        /// </summary>
        public string UrlProject
        {
            get
            {
                return _urlProject;
            }

            set
            {
                // No URL format check is made; any string, including an empty one, is stored.
                Set(() => this.UrlProject, ref _urlProject, value);
            }
        }

        public bool AutoExport
        {
            get
            {
                return _autoExport;
            }

            set
            {
                Set(() => this.AutoExport, ref _autoExport, value);
            }
        }

        public bool OptimizeFileNames
        {
            get
            {
                return _optimizeFileNames;
            }

            set
            {
                Set(() => this.OptimizeFileNames, ref _optimizeFileNames, value);
            }
        }
        public bool Sitemap
        {
            get
            {
                return _sitemap;
            }

            set
            {
                Set(() => this.Sitemap, ref _sitemap, value);
            }
        }
        public bool WebPImage
        {
            get
            {
                return _webpimage;
            }

            set
            {
                Set(() => this.WebPImage, ref _webpimage, value);
            }
        }


        public bool ImageSitemap
        {
            get
            {
                return _imageSitemap;
            }

            set
            {
                Set(() => this.ImageSitemap, ref _imageSitemap, value);
            }
        }

        public bool AutoSave
        {
            get
            {
                return _autoSave;
            }

            set
            {
                Set(() => this.AutoSave, ref _autoSave, value);
            }
        }

        public bool AddHtmlSearch
        {
            get
            {
                return _addHtmlSearch;
            }

            set
            {
                Set(() => this.AddHtmlSearch, ref _addHtmlSearch, value);
            }
        }
    }
}
