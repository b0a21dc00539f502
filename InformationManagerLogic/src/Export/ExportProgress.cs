namespace InformationManagerLogic.Export
{
    /// <summary>
    /// The state an exporter reports: the progress in percent and the current message.
    /// </summary>
    public class ExportProgress
    {
        public int exportProgress;
        public string messageText;
    }
}
