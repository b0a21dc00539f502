using System.ComponentModel;
using System.Xml;

namespace TorroZa.Logic
{
    /// <summary>
    /// NotifyPropertyChanged implementation of Information and Metadata
    /// </summary>
    public class Info : INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// Title as String
        /// </summary>
        private string title;

        /// <summary>
        /// Author as String
        /// </summary>
        private string author;

        /// <summary>
        /// Creator as String
        /// </summary>
        private string creator;

        /// <summary>
        /// Subject as String
        /// </summary>
        private string subject;

        /// <summary>
        /// Keywords as String
        /// </summary>
        private string keywords;

        /// <summary>
        /// Filename as String
        /// </summary>
        private string filename;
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
            // Nothing is raised while no handler is attached, so property assignments made before
            // any binding exists are silent.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        #region Getter and Setter
        /// <summary>
        /// Get or sets the Title if Information & Metadata
        /// </summary>
        public string Title
        {
            get { return title; }
            // Every setter raises PropertyChanged even when the new value equals the old one, so
            // bound views refresh on each assignment.
            set { title = value; OnPropertyChanged(nameof(Title)); }
        }

        /// <summary>
        /// Get or sets the Author if Information & Metadata
        /// </summary>
        public string Author
        {
            get { return author; }
            set { author = value; OnPropertyChanged(nameof(Author)); }
        }

        /// <summary>
        /// Get or sets the Creator if Information & Metadata
        /// </summary>
        public string Creator
        {
            get { return creator; }
            set { creator = value; OnPropertyChanged(nameof(Creator)); }
        }

        /// <summary>
        /// Get or sets the Subject if Information & Metadata
        /// </summary>
        public string Subject
        {
            get { return subject; }
            set { subject = value; OnPropertyChanged(nameof(Subject)); }
        }

        /// <summary>
        /// Get or sets the Keywords if Information & Metadata
        /// </summary>
        public string Keywords
        {
            get { return keywords; }
            set { keywords = value; OnPropertyChanged(nameof(Keywords)); }
        }

        /// <summary>
        /// Gets or sets the Filename if Information & Metadata
        /// </summary>
        public string Filename
        {
            get { return filename; }
            set { filename = value; OnPropertyChanged(nameof(Filename)); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Empty Constructor
        /// </summary>
        public Info()
        {
            // All six fields start as empty strings rather than null, so a new instance writes
            // empty elements and binds to empty text.
            title = "";
            author = "";
            creator = "";
            subject = "";
            keywords = "";
            filename = "";
        }

        /// <summary>
        /// Constructor with Title, Author, Creator, Subject and Keywords
        /// </summary>
        /// <param name="title"></param>
        /// <param name="author"></param>
        /// <param name="creator"></param>
        /// <param name="subject"></param>
        /// <param name="keywords"></param>
        public Info(string title, string author, string creator, string subject, string keywords)
        {
            // Fields are set directly, bypassing the setters, so no PropertyChanged is raised.
            // Filename is not a parameter and keeps its default value.
            this.title = title;
            this.author = author;
            this.creator = creator;
            this.subject = subject;
            this.keywords = keywords;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Method for adding document information to XLM for ObriRix document
        /// </summary>
        /// <param name="document">XML Document</param>
        /// <param name="content">content</param>
        /// <returns>Document information as XmlElement</returns>
        public XmlElement AddDocInfoToXML(XmlDocument document, XmlElement content)
        {
            // DocInfo is attached to content before its children are added. The children are
            // title, author, creator, subject and keywords, in that order. Filename is neither
            // written here nor read back by ReadDocInfoFromXML.
            XmlElement docinfo = document.CreateElement("DocInfo");
            content.AppendChild(docinfo);

            // These lower-case element names must match the names looked up in ReadDocInfoFromXML,
            // or saved values will not load.
            XmlElement title = document.CreateElement("title");
            title.InnerText = Title;
            docinfo.AppendChild(title);

            XmlElement author = document.CreateElement("author");
            author.InnerText = Author;
            docinfo.AppendChild(author);

            XmlElement creater = document.CreateElement("creator");
            creater.InnerText = Creator;
            docinfo.AppendChild(creater);

            XmlElement subject = document.CreateElement("subject");
            subject.InnerText = Subject;
            docinfo.AppendChild(subject);

            XmlElement keywords = document.CreateElement("keywords");
            keywords.InnerText = Keywords;
            docinfo.AppendChild(keywords);

            return docinfo;
        }

        /// <summary>
        /// Method for reading document information of ObriRix Document
        /// </summary>
        /// <param name="docInfos">XMLNode to read the informations out of</param>
        public void ReadDocInfoFromXML(XmlNode docInfos)
        {
            // The indexer returns the first child element with that name, or null. A missing
            // element leaves the current value in place, so reading into a populated instance
            // keeps its old values for absent fields.
            XmlElement element = docInfos["title"];
            if (element != null)
            {
                // Assigning through the property raises PropertyChanged, so bound views show the
                // loaded value.
                Title = element.InnerText;
            }
            element = docInfos["author"];
            if (element != null)
            {
                Author = element.InnerText;
            }
            element = docInfos["creator"];
            if (element != null)
            {
                Creator = element.InnerText;
            }
            element = docInfos["subject"];
            if (element != null)
            {
                Subject = element.InnerText;
            }
            element = docInfos["keywords"];
            if (element != null)
            {
                Keywords = element.InnerText;
            }
        }

        #endregion
    }
}
