/*
 * Imports an HTML file as editable body content. When a target DirectoryNode is given, it also
 * copies the images the file references into that node's folder. LoadDocument stores the source
 * folder and node in fields that CopyImages then reads, so an instance handles one import at a
 * time. Image paths in the markup are rewritten to bare file names so they resolve from the node's
 * folder.
 */
using HtmlAgilityPack;
using InformationManagerLogic.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace InformationManagerLogic.HtmlEditor
{
    public class HtmlImporter
    {
        private string _filePath = "";
        private List<string> _images = new List<string>();
        private List<string> _imagesWithoutPath = new List<string>();
        private DirectoryNode _node;

        public string LoadDocument(string fileName, DirectoryNode node = null)
        {
            _filePath = Path.GetDirectoryName(fileName);
            _node = node;

            var s = DALogic.FileLogic.TextFiles.LoadTextFile(fileName);
            var content = GetBody(s);

            // Without a body element, or with an empty one, the whole file text is processed and
            // returned untrimmed.
            if (content.Trim()=="")
            {
                s = CopyImages(s);
                return s;
            }

            content = CopyImages(content);

            return content.Trim();
           
        }

        /// <summary>
        /// _images and _imagesWithoutPath are cleared first, so only this document's images are
        /// copied.
        /// </summary>
        private string CopyImages(string content)
        {
            if (_node == null) return content;
            _images.Clear();
            _imagesWithoutPath.Clear();
            // parse content and put all images in the node
            var doc = new HtmlAgilityPack.HtmlDocument();
            doc.LoadHtml(content);
            // Only img src attributes are read; missing or empty values are dropped.
            var sources = from p in  doc.DocumentNode.Descendants("img") select p.GetAttributeValue("src", null);
            var imageSources = from p in sources where !string.IsNullOrEmpty(p) select p;
            foreach (var name in imageSources)
            {
                var path = Path.Combine(_filePath, name);
                // Sources are resolved against the file's folder and kept only if they exist and
                // stay inside it, so "../x.png" or an absolute path elsewhere is skipped. Repeats
                // are dropped by full path.
                if (IsInsideFolder(_filePath, path) && File.Exists(path))
                {
                    if (!_images.Contains(path))
                    {
                        _images.Add(path);
                        _imagesWithoutPath.Add(name);
                    }
                }
            }

            foreach (var image in _images)
            {
                var name = Path.GetFileName(image);
                var dst = Path.Combine(TreeHelper.GetFullPathForNode(_node), name);
                try
                {
                    // File.Copy without overwrite throws when the name already exists in the node
                    // folder. That is swallowed, so an existing file is kept, and of two images
                    // with the same name the first one copied wins.
                    File.Copy(image,dst);
                }
                catch { }
            }

            foreach (var image in _imagesWithoutPath)
            {
                var name = Path.GetFileName(image);
                // Plain text replacement over the whole content, so "img/a.png" becomes "a.png"
                // wherever that text appears.
                content = content.Replace(image, name);
            }
            
            return content;
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            try
            {
                // The trailing separator keeps a sibling such as "C:\docs2" from matching
                // "C:\docs". The comparison ignores case, and any path error gives false.
                var baseFolder = Path.GetFullPath(Path.Combine(folder, "."))
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                var fullPath = Path.GetFullPath(path);
                return fullPath.StartsWith(baseFolder, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Greedy, newline-spanning match from the first body tag (lower or upper case) to the last
        /// closing one; returns an empty string when none is found.
        /// </summary>
        private string GetBody(string s)
        {
            var r = new Regex("<(body|BODY).*?>(?<content>.*)</(body|BODY)>",
                RegexOptions.Multiline | RegexOptions.Singleline);
           var m=r.Match(s);
            if (m.Success)
            {
                return m.Groups["content"].Value.Trim();
            }

            return "";
        }

    }
}
