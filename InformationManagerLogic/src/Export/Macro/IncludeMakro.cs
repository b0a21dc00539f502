/*
 * Inlines the text of files named in include markers, resolving each name against the current
 * node's folder inside the project.
 */
using InformationManagerLogic.Model;
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace InformationManagerLogic.Export.Macro
{
    /// <summary>
    /// Fügt Inhalt von Dateien in die aktuelle Datei ein
    /// </summary>
    public class IncludeMakro : AExportMacro
    {
        /// <summary>
        /// Das Makro besitzt einen einzigen Tag. Egal es es paar gibt.
        /// Schreibweise: Öffnen: <!--include--FILENAME--/include-->
        /// </summary>
        public IncludeMakro()
        { }

        public override void DoProcess(ref StringBuilder input, DirectoryNode node)
        {
            // The lazy .+? ends a filename at the first "--/include-->", so several markers on one
            // line are matched separately.
            Regex r = new Regex(@"<!--include--(?<FILENAME>.+?)--/include-->");
            string s = input.ToString();
            Match match = r.Match(s);
            // Matches come from the unchanged original text while s is edited, so offset carries
            // the shift from earlier replacements.
            int offset = 0;

            while (match.Success)
            {
                string filename = match.Groups["FILENAME"].ToString();
                string path = Path.Combine(ProjectLogic.Instance.ProjectData.ProjectPath, node.Path);
                path = Path.Combine(path, filename);
                // A missing file leaves its marker in the output as it was.
                if(File.Exists(path) == true)
                {
                    string content = File.ReadAllText(path);
                    int start = match.Index + offset;
                    int len = match.Length;
                    s = s.Remove(start, len);
                    s = s.Insert(start, content);
                    // Example: a 30-character marker replaced by 100 characters of content moves
                    // every later match 70 positions to the right.
                    offset += content.Length - len;
                }

                match = match.NextMatch();
            }
            // The caller's builder is replaced rather than edited, which is why input is passed by
            // ref.
            input = new StringBuilder(s);
        }

        public override string GetDescription()
        {
            return LogicRes.Macro_IncludeDsc;
        }

        public override string GetName()
        {
            return LogicRes.Macro_Include;
        }

        public override string GetTag()
        {
            return "<!--include--";
        }
    }
}
