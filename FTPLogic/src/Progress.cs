namespace FTP.Logic
{
    /// <summary>
    ///   Reports one file that has been uploaded.
    /// </summary>
    public class UploadProgress
    {
        private string _fileName;

        public UploadProgress(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>
        ///   Path of the file relative to the uploaded folder, with "/" between folders.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
        }
    }

    /// <summary>
    ///   Reports one file that has been deleted on the server.
    /// </summary>
    public class DeleteProgress
    {
        private string _fileName;

        public DeleteProgress(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>
        ///   Path of the file relative to the remote folder, with "/" between folders.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
        }
    }

    /// <summary>
    ///   Reports a failed login or transfer.
    /// </summary>
    public class ErrorProgress
    {
        private string _message;

        public ErrorProgress(string message)
        {
            _message = message;
        }

        public string Message
        {
            get { return _message; }
        }
    }
}
