/*
 * Turns a node's markdown into HTML: OpenFile supplies the text from index.md in the node's
 * folder, and DoExport converts it with MarkdownDeep and then gives tables the Bootstrap table
 * class. The static helpers repeat the conversion for callers outside an export.
 */
using InformationManagerLogic.Model;
using MarkdownDeep;
using System;
using System.IO;

namespace InformationManagerLogic.Export
{
    public class MarkdownGenerator : AGenerator
    {
        public MarkdownGenerator(DirectoryNode data, string exportPath, ProjectData projectData, bool firstFile) : base(
            data, exportPath, projectData, firstFile)
        {
        }

        protected override string DoExport(string content)
        {
            var markdown = new Markdown();
            markdown.ExtraMode = true;
            // ExtraMode enables the Markdown Extra syntax such as tables. With SafeMode off, raw
            // HTML in the markdown is passed through, and MarkdownInHtml lets markdown inside HTML
            // blocks be converted too.
            markdown.SafeMode = false;
            markdown.MarkdownInHtml = true;
            content = markdown.Transform(content);
            content = AdditionalReplacements(content);
            return content;
        }

        public static string AdditionalReplacements(string content)
        {
            // Only the exact tags <table> and <TABLE> are matched; a tag with attributes or mixed
            // case stays as it is.
            content = content.Replace("<table>", "<table class=\"table\">");
            content = content.Replace("<TABLE>", "<table class=\"table\">");
            return content;
        }

        /// <summary>
        /// Despite the name, the result is HTML. With bodyOnly false, it is wrapped in a minimal
        /// html, head and body skeleton.
        /// </summary>
        public static string ConvertTextToMarkdown(string content, bool bodyOnly = true)
        {
            var markdown = new Markdown();
            markdown.ExtraMode = true;
            markdown.SafeMode = false;
            markdown.MarkdownInHtml = true;
            content = markdown.Transform(content);
            if (!bodyOnly)
            {
                string newContent = "<html>"  + System.Environment.NewLine;
                newContent += "<head>" + System.Environment.NewLine;
                newContent += "</head>" + System.Environment.NewLine;
                newContent += "<body>" + System.Environment.NewLine;
                newContent += content + System.Environment.NewLine;
                newContent += "</body>" + System.Environment.NewLine;
                newContent += "</html>";

                content = newContent;
            }

            return content;
        }

        public static string ConvertHtmlToMarkdown(string html)
        {
            return "";
        }

        protected override string OpenFile()
        {
            string path = Path.Combine(_projectData.ProjectPath, _node.Path);
            path = Path.Combine(path, "index.md");
            string content = "";
            if(File.Exists(path)==true)
            {
                content = File.ReadAllText(path);
            }
            else
            {
                // Without an index.md, the page becomes a level-one heading with the node label,
                // so every node still exports a page.
                content = "# "+ _node.Label;
            }

            return content;
        }
    }
}
