namespace InformationManagerLogic
{
    /// <summary>
    /// The page editor of the main window, handed in by it: ProjectLogic reads the text being
    /// edited through it before a page is saved, left or exported.
    /// </summary>
    public interface IEditor
    {
        string GetEditorContent();
    }
}
