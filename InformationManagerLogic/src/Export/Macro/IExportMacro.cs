using InformationManagerLogic.Model;
using System.Text;

namespace InformationManagerLogic.Export.Macro
{
    /// <summary>
    /// A macro whose tag in a page or template is replaced at export and preview.
    /// </summary>
    public interface IExportMacro
    {
        string GetTag();

        string GetName();

        string GetDescription();

        bool IsPreprocess { get; set; }

        void Process(ref StringBuilder input, DirectoryNode node);
    }
}
