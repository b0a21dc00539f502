using System;
using System.ComponentModel;
using System.Xml;

namespace TorroZa.Logic
{
    /// <summary>
    /// NotifyPropertyChance implementation of Left Border options
    /// </summary>
    public class LeftBorderOptions : INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// Text of vertical Text as string
        /// </summary>
        private string text;

        /// <summary>
        /// Print puncher mark as bool
        /// </summary>
        private bool printPuncherMark;

        /// <summary>
        /// DIN Type for folder marks
        /// </summary>
        private DINType printFoldMarks;
        #endregion

        #region Events
        /// <summary>
        /// NotyfyPropertyChanged event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        /// <param name="name">The name of the property</param>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        #region Getter and Setter
        /// <summary>
        /// Gets or sets the text of the left border 
        /// </summary>
        public string Text
        {
            get { return text; }
            set { text = value; OnPropertyChanged(nameof(Text)); }
        }

        /// <summary>
        /// Gets or sets the print puncher mark ticker of the left border option
        /// </summary>
        public bool PrintPuncherMark
        {
            get { return printPuncherMark; }
            set { printPuncherMark = value; OnPropertyChanged(nameof(PrintPuncherMark)); }
        }

        /// <summary>
        /// Gets or sets the print folder marks DINType
        /// </summary>
        public DINType PrintFoldMarks
        {
            get { return printFoldMarks; }
            set { printFoldMarks = value; OnPropertyChanged(nameof(PrintFoldMarks)); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Empty Constructor
        /// </summary>
        public LeftBorderOptions()
        {
            // The defaults are empty text, no punch mark and DINType.none for fold marks.
            text = "";
            printPuncherMark = false;
            printFoldMarks = DINType.none;
        }

        /// <summary>
        /// Constructor, that fills all attributes
        /// </summary>
        /// <param name="text"></param>
        /// <param name="printPuncherMark"></param>
        /// <param name="printFoldMarks"></param>
        public LeftBorderOptions(string text, bool printPuncherMark, DINType printFoldMarks)
        {
            // This goes through the setters, but no handler can be attached yet, so
            // PropertyChanged has no effect here.
            Text = text;
            PrintPuncherMark = printPuncherMark;
            PrintFoldMarks = printFoldMarks;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Method for adding the information of the special left border options in D-Word format
        /// </summary>
        /// <param name="document">Xml Document</param>
        /// <param name="content">Content of the XML Document</param>
        /// <returns>XmlElement with the information of the special left border options</returns>
        public XmlElement AddDocInfoToXML(XmlDocument document, XmlElement content)
        {
            // The children are text, printpunchermark and foldmarks. ReadDocInfoFromXML looks them
            // up by these exact names.
            XmlElement leftborderOptions = document.CreateElement("LeftBoderOptions");
            content.AppendChild(leftborderOptions);

            XmlElement text = document.CreateElement("text");
            text.InnerText = Text;
            leftborderOptions.AppendChild(text);

            XmlElement printpunchermark = document.CreateElement("printpunchermark");
            // bool.ToString writes "True" or "False", which Convert.ToBoolean in
            // ReadDocInfoFromXML parses case-insensitively.
            printpunchermark.InnerText = PrintPuncherMark.ToString();
            leftborderOptions.AppendChild(printpunchermark);

            XmlElement foldmarks = document.CreateElement("foldmarks");
            // The enum is stored as its integer value, so renumbering or reordering DINType
            // members changes the meaning of saved files.
            foldmarks.InnerText = ((int)PrintFoldMarks).ToString();
            leftborderOptions.AppendChild(foldmarks);

            return leftborderOptions;
        }

        /// <summary>
        /// Method for reading the special left border options of a D-Word document
        /// </summary>
        /// <param name="leftBorderOpt">XML-Element with the left border options information</param>
        public void ReadDocInfoFromXML(XmlNode leftBorderOpt)
        {
            // A missing child element leaves the corresponding property unchanged.
            XmlElement element = leftBorderOpt["text"];

            if (element != null)
            {
                Text = element.InnerText;
            }

            element = leftBorderOpt["printpunchermark"];
            string printPuncherMarkString = "false";
            if (element != null)
            {
                printPuncherMarkString = element.InnerText;
                // Text other than true or false, in any casing, throws FormatException.
                // Surrounding whitespace is trimmed.
                PrintPuncherMark = Convert.ToBoolean(printPuncherMarkString);
            }

            element = leftBorderOpt["foldmarks"];
            if (element != null)
            {
                // Non-numeric text throws FormatException, and values beyond the Int32 range throw
                // OverflowException. The cast does not check that the number is a defined DINType
                // member.
                PrintFoldMarks = (DINType)Convert.ToInt32(element.InnerText);
            }
        }
        #endregion
    }
}
