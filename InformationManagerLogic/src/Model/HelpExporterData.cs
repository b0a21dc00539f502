/*
 * Settings for the help export, held as observable properties: a window title, toolbar switch,
 * window size, position, centring and maximized start, plus the export directory. Each setter
 * stores through Set, which raises PropertyChanged only on a real change. The field initializers
 * give the values a new instance starts with.
 */
using GalaSoft.MvvmLight;

namespace InformationManagerLogic.Model
{
    public class HelpExporterData : ObservableObject
    {
        /// <summary>
        /// Default title shown until a caller sets another; an empty or null title is stored as
        /// given.
        /// </summary>
        private string _title = "Help Explorer";
        private string _exportDir = "";
        private bool _showToolbar = true;
        /// <summary>
        /// Width and height start at 1024 by 800 and the position at 200, 300; none of the int
        /// setters checks ranges, so zero or negative values are kept.
        /// </summary>
        private int _windowWidth = 1024;
        private int _windowHeight = 800;
        private int _windowLeft = 200;
        private int _windowTop = 300;
        /// <summary>
        /// Centring starts on while left and top also hold values, so both kinds of setting coexist
        /// and this class gives neither priority.
        /// </summary>
        private bool _windowCenter = true;
        private bool _startMaximized = false;

        public string Title
        {
            get
            {
                return _title;
            }

            set
            {
                Set(() => this.Title, ref _title, value);
            }
        }

        public bool ShowToolbar
        {
            get
            {
                return _showToolbar;
            }

            set
            {
                Set(() => this.ShowToolbar, ref _showToolbar, value);
            }
        }

        public int WindowWidth
        {
            get
            {
                return _windowWidth;
            }

            set
            {
                Set(() => this.WindowWidth, ref _windowWidth, value);
            }
        }

        public int WindowHeight
        {
            get
            {
                return _windowHeight;
            }

            set
            {
                Set(() => this.WindowHeight, ref _windowHeight, value);
            }
        }

        public int WindowLeft
        {
            get
            {
                return _windowLeft;
            }

            set
            {
                Set(() => this.WindowLeft, ref _windowLeft, value);
            }
        }

        public int WindowTop
        {
            get
            {
                return _windowTop;
            }

            set
            {
                Set(() => this.WindowTop, ref _windowTop, value);
            }
        }

        public bool WindowCenter
        {
            get
            {
                return _windowCenter;
            }

            set
            {
                Set(() => this.WindowCenter, ref _windowCenter, value);
            }
        }

        public bool StartMaximized
        {
            get
            {
                return _startMaximized;
            }

            set
            {
                Set(() => this.StartMaximized, ref _startMaximized, value);
            }
        }

        public string ExportDir
        {
            get
            {
                return _exportDir;
            }

            set
            {
                // Starts as an empty string; no check is made that the directory exists.
                Set(() => this.ExportDir, ref _exportDir, value);
            }
        }
    }
}
