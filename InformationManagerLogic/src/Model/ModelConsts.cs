/*
 * Shared constants: the Markdown index file name and two language codes.
 */
namespace InformationManagerLogic.Model
{
    public class ModelConsts
    {
        public const string INDEX_FILE = "index.md";
                       
        public const string DE = "de"; 
        public const string EN = "en";
    }
}
