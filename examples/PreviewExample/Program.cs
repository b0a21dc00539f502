using System;
using HtmlPreviewLogic;

namespace PreviewExample
{
    /// <summary>
    /// Writes a preview page from template.html, with the files/ folder beside it, and prints the
    /// path of the index.html it wrote.
    /// </summary>
    class TemplatePreview : APreviewGenerator
    {
        protected override string DoGenerate()
        {
            return GetTemplateString().Replace("<!-- content -->", "<p>Generated " + DateTime.Now + "</p>");
        }
    }

    class Program
    {
        static void Main(string[] args)
        {
            TemplatePreview preview = new TemplatePreview();
            preview.SetTemplateFile("template.html", APreviewGenerator.PathType.AppPath);
            preview.SetAdditionalFolder("files", APreviewGenerator.PathType.AppPath);
            Console.WriteLine(preview.Generate());
        }
    }
}
