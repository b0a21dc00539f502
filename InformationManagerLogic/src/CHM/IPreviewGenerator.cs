namespace InformationManagerLogic.CHM
{
    /// <summary>
    /// Writes a preview page for the given HTML and returns the path of the file it wrote.
    /// </summary>
    public interface IPreviewGenerator
    {
        string GeneratePreview(string content);
    }
}
