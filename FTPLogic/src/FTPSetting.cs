using System;
using System.Xml;

namespace FTP.Logic
{
    /// <summary>
    ///   Connection data of the FTP server and the upload options of a project.
    /// </summary>
    public class FTPSetting
    {
        private string _server = "";
        private int _port = 21;
        private string _user = "";
        private string _password = "";
        private string _remoteFolder = "";
        private bool _synchronize;
        private bool _autoDelete;

        /// <summary>
        ///   Host name or address of the FTP server.
        /// </summary>
        public string Server
        {
            get { return _server; }
            set { _server = value; }
        }

        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public string User
        {
            get { return _user; }
            set { _user = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        /// <summary>
        ///   Folder on the server, relative to the login folder, that receives the site.
        /// </summary>
        public string RemoteFolder
        {
            get { return _remoteFolder; }
            set { _remoteFolder = value; }
        }

        /// <summary>
        ///   Upload only new or changed files instead of the whole export.
        /// </summary>
        public bool Synchronize
        {
            get { return _synchronize; }
            set { _synchronize = value; }
        }

        /// <summary>
        ///   When synchronizing, delete on the server what the export no longer has.
        /// </summary>
        public bool AutoDelete
        {
            get { return _autoDelete; }
            set { _autoDelete = value; }
        }

        /// <summary>
        ///   Appends one "ftpsettings" element holding all settings to content and returns it.
        /// </summary>
        public XmlElement AddFTPSettingsToXML(XmlDocument document, XmlElement content)
        {
            XmlElement ftpSettings = document.CreateElement("ftpsettings");
            content.AppendChild(ftpSettings);

            // The element names used here must match the names that ReadFTPSettingsFromXML looks up.
            addElement(document, ftpSettings, "server", _server);
            addElement(document, ftpSettings, "port", _port.ToString());
            addElement(document, ftpSettings, "user", _user);
            addElement(document, ftpSettings, "password", _password);
            addElement(document, ftpSettings, "remotefolder", _remoteFolder);
            addElement(document, ftpSettings, "synchronize", _synchronize.ToString());
            addElement(document, ftpSettings, "autodelete", _autoDelete.ToString());

            return ftpSettings;
        }

        /// <summary>
        ///   Reads the settings back from the "ftpsettings" element written by AddFTPSettingsToXML.
        ///   Settings missing in the element keep their current value.
        /// </summary>
        public void ReadFTPSettingsFromXML(XmlNode ftpSettings)
        {
            XmlElement element = ftpSettings["server"];
            if (element != null)
            {
                _server = element.InnerText;
            }
            element = ftpSettings["port"];
            if (element != null)
            {
                _port = Convert.ToInt32(element.InnerText);
            }
            element = ftpSettings["user"];
            if (element != null)
            {
                _user = element.InnerText;
            }
            element = ftpSettings["password"];
            if (element != null)
            {
                _password = element.InnerText;
            }
            element = ftpSettings["remotefolder"];
            if (element != null)
            {
                _remoteFolder = element.InnerText;
            }
            element = ftpSettings["synchronize"];
            if (element != null)
            {
                _synchronize = Convert.ToBoolean(element.InnerText);
            }
            element = ftpSettings["autodelete"];
            if (element != null)
            {
                _autoDelete = Convert.ToBoolean(element.InnerText);
            }
        }

        private static void addElement(XmlDocument document, XmlElement parent, string name, string value)
        {
            XmlElement element = document.CreateElement(name);
            element.InnerText = value;
            parent.AppendChild(element);
        }
    }
}
