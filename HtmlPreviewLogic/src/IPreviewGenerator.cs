/*
 * Contract for producing a preview and returning its generated location.
 */
namespace HtmlPreviewLogic
{
    public interface IPreviewGenerator
    {
        string Generate();
    }
}
