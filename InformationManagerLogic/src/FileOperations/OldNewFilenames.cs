/*
 * One rename request, a current path and its target, consumed by FileSystem.Rename.
 */
namespace InformationManagerLogic.FileOperations
{
    public class OldNewFilenames
    {
        public string OldFilename { get; set; }
        public string NewFilename { get; set; }
    }
}
