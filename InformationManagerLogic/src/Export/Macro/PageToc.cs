/*
 * Builds a nested in-page table of contents from h1 to h5 headings and puts it at its marker,
 * adding a numbered anchor before each heading.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using InformationManagerLogic.Model;

namespace InformationManagerLogic.Export.Macro
{
    public class PageToc : AExportMacro
    {
        public PageToc()
        { }

        public override void DoProcess(ref StringBuilder input, DirectoryNode node)
        {
            // Lines are rejoined below with Environment.NewLine, so line endings in the output
            // follow the platform and a trailing newline is added.
            string[] lines = input.ToString().Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);

            // At most one heading per line is found, and only when its opening and closing tags
            // stand on that line. The content keeps any inner markup.
            Regex r = new Regex(@"<h(?<level>[1,2,3,4,5])>(?<content>.+)<\/h[1,2,3,4,5]>");

            int counter = 1;
            string s = "";
            int last = 0;
            int numDepth = 0;
            string tocHtml = "";

            foreach (string line in lines)
            {
                Match match = r.Match(line);
                if(match.Success == true)
                {
                    string level = match.Groups["level"].Value;
                    string content = match.Groups["content"].Value;

                    int iLevel = Convert.ToInt32(level);

                    // Example h1, h2, h2, h1: one list is opened, then a nested one for #2 and #3,
                    // one list is closed before #4, and the final loop closes the last list. A
                    // jump from h1 to h3 opens two lists at once.
                    if(last > iLevel)
                    {
                        int iClose = last - iLevel;
                        for(int i = 0; i < iClose; i++)
                        {
                            tocHtml += "</ul>" + Environment.NewLine;
                            numDepth--;
                        }
                    }

                    if(iLevel > last)
                    {
                        int iNew = iLevel - last;
                        for(int i = 0; i < iNew; i++)
                        {
                            tocHtml += "<ul>" + Environment.NewLine;
                            numDepth++;
                        }
                    }

                    tocHtml += "<li><a href=\"#" + counter + "\">" + content + "</a></li>" + Environment.NewLine;
                    s += "<a name=\"" + counter + "\"></a>" + Environment.NewLine;
                    counter++;

                    last = iLevel;
                }

                s += line + Environment.NewLine;
            }

            for(int i = 0; i < numDepth; i++)
            {
                tocHtml += "</ul>" + Environment.NewLine;
            }

            // The marker is replaced after the anchors are in place. With no headings, it becomes
            // empty text.
            input = new StringBuilder(s);
            input.Replace(GetTag(), tocHtml);
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_PageTocDesc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_PageToc;
        }

        public override string GetTag()
        {
            return "<!--pagetoc-->";
        }       
    }
}
