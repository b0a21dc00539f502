/*
 * Tests APreviewGenerator through a subclass whose DoGenerate returns the template text unchanged.
 * Each test instance works in its own temporary folder, which Dispose removes with everything in
 * it.
 */
using System;
using System.IO;
using HtmlPreviewLogic;
using Xunit;

namespace HtmlPreviewLogic.Tests
{
    public class APreviewGeneratorTests : IDisposable
    {
        private class TemplatePreview : APreviewGenerator
        {
            /// <summary>
            /// Returning the template as it is isolates the base class's template reading and
            /// output writing.
            /// </summary>
            protected override string DoGenerate()
            {
                return GetTemplateString();
            }
        }

        private readonly string _dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The file's content is its own name, which is enough to tell the copies apart.
        /// </summary>
        private string MakeFolder(string name, string file)
        {
            string folder = Path.Combine(_dir, name);
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, file), file);
            return folder;
        }

        [Fact]
        public void GenerateWritesTemplateWithFilesAndCleansOldOutput()
        {
            string template = Path.Combine(_dir, "template.html");
            Directory.CreateDirectory(_dir);
            // The umlauts check that the template's text keeps its characters through Generate.
            File.WriteAllText(template, "<html><body>Preview äöü</body></html>");
            var preview = new TemplatePreview { OutputFolder = Path.Combine(_dir, "out") };
            preview.SetTemplateFile(template);
            preview.SetAdditionalFolder(MakeFolder("first", "first.css"));

            string index = preview.Generate();

            Assert.Equal(Path.Combine(_dir, "out", "index.html"), index);
            Assert.Equal("<html><body>Preview äöü</body></html>", File.ReadAllText(index));
            Assert.True(File.Exists(Path.Combine(_dir, "out", "first.css")));

            // A second Generate with another additional folder must drop first.css, so the old
            // output is cleared rather than merged.
            preview.SetAdditionalFolder(MakeFolder("second", "second.css"));
            preview.Generate();

            Assert.False(File.Exists(Path.Combine(_dir, "out", "first.css")));
            Assert.True(File.Exists(Path.Combine(_dir, "out", "second.css")));
        }

        [Fact]
        public void MissingTemplateGivesEmptyPage()
        {
            var preview = new TemplatePreview { OutputFolder = Path.Combine(_dir, "out") };
            preview.SetTemplateFile(Path.Combine(_dir, "missing.html"));

            string index = preview.Generate();

            // A missing template gives an empty index.html instead of an exception.
            Assert.Equal("", File.ReadAllText(index));
        }
    }
}
