/*
 * Tests the logic behind the design dialogs (DesignLogic, PlaceholderLogic, BootstrapThemeLogic
 * and ChmTemplateController) on the project that TestProject makes current in
 * ProjectLogic.Instance. Each test changes or reads the project's Design and checks the template,
 * placeholders, CSS or exported files. Files that a test makes for itself go into _temp, which
 * Dispose deletes along with the project.
 */
using System;
using System.IO;
using System.Linq;
using InformationManagerLogic;
using InformationManagerLogic.CHM;
using InformationManagerLogic.DesignConfigLogic;
using InformationManagerLogic.Export;
using InformationManagerLogic.Export.Macro;
using InformationManagerLogic.Model;
using InformationManagerLogic.Model.Template;
using TestShared;
using Xunit;

namespace LogicJobs.Tests
{
    /// <summary>
    /// The design dialogs' logic over a project made through ProjectLogic.
    /// </summary>
    public class DesignTests : IDisposable
    {
        private readonly TestProject _project = new TestProject();
        private readonly string _temp = Path.Combine(Path.GetTempPath(), "design_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            _project.Dispose();
            if (Directory.Exists(_temp))
            {
                Directory.Delete(_temp, true);
            }
        }

        /// <summary>
        /// Read anew on every access, so after LoadProject it gives the reloaded project's design.
        /// </summary>
        private static Design Design => ProjectLogic.Instance.ProjectData.Design;

        [Fact]
        public void DesignLogicWritesTheChosenNavigationIntoTheProjectTemplateAndSaves()
        {
            var logic = new DesignLogic();
            // Only the template named "1" is listed.
            Assert.Equal(new[] { "1" }, logic.Templates.Select(t => t.Name));

            logic.SelectedNavMacro = new ExpandedTreeNavMacro();
            logic.UpdateModel();

            // Reloading from the file shows that UpdateModel saved the project and did not only
            // change the data in memory.
            ProjectLogic.Instance.LoadProject(_project.ProjectFile);
            Assert.Contains("<!--expandedtreenav-->", Design.Template);
            Assert.DoesNotContain("<!--treenav-->", Design.Template);
            Assert.Contains("<!--breadcrumb-->", Design.Template);
            Assert.Contains("<!--menubarnav-->", Design.Template);
            // The menubar navigation macro is written, but not the menubarstart marker.
            Assert.DoesNotContain("<!--menubarstart-->", Design.Template);
            Assert.Equal(logic.SelectedTemplate.CSSTemplate, Design.CSS);
        }

        [Fact]
        public void TemplateWithoutBreadcrumbAndMenubarLosesThem()
        {
            // A copy of template "1" saved as "2", whose template.xml turns off the breadcrumb and
            // the menubar.
            string dir = Path.Combine(_temp, "2");
            InformationManagerLogic.FileOperations.FileSystem.CopyDirectory(
                Path.Combine(InformationManagerLogic.FileOperations.FileSystem.GetApplicationPath(), "html_template", "1"), dir);
            File.WriteAllText(Path.Combine(dir, "template.xml"),
                "<template><breadcrumb>false</breadcrumb><menubar>false</menubar></template>");
            var template = new TemplateData();
            template.LoadTemplate(dir);

            var logic = new DesignLogic { SelectedTemplate = template, SelectedNavMacro = new TopLevelTreeNavMacro() };
            string html = logic.GetCompleteHtml();

            Assert.Contains(new TopLevelTreeNavMacro().GetTag(), html);
            Assert.DoesNotContain("<!--breadcrumb-->", html);
            // The prefix "<!--menubar" covers both menubar macros at once.
            Assert.DoesNotContain("<!--menubar", html);
            Assert.Contains("<!-- content -->", html);
        }

        [Fact]
        public void PlaceholderLogicPutsTheProjectsPlaceholdersOverTheDefaults()
        {
            // The project's list is changed: a default's content is altered, a default is removed
            // and a new placeholder is added.
            Design.Placeholders.Find(p => p.Id == "sitename").Content = "Handbook";
            Design.Placeholders.RemoveAll(p => p.Id == "author");
            Design.Placeholders.Add(new PlaceholderData { Id = "footer", Content = "(c) us" });

            var logic = new PlaceholderLogic();
            // The project's placeholders come first in their own order, and the defaults they lack
            // ("author") are appended after them.
            Assert.Equal(new[] { "sitename", "description", "footer", "author" }, logic.PlaceHolders.Select(p => p.Id));
            Assert.Equal("Handbook", logic.PlaceHolders[0].Content);
            Assert.True(logic.IsDefaultPlaceHolder(logic.PlaceHolders[3]));
            Assert.False(logic.IsDefaultPlaceHolder(logic.PlaceHolders[2]));
            // Only placeholders used in the template are offered, in this order, whether or not
            // the project removed them.
            Assert.Equal(new[] { "sitename", "author", "description" },
                logic.GetAvailablePlaceholders(Design.Template).Select(p => p.Id));

            // Edits reach the project only through UpdateModel.
            logic.PlaceHolders[0].Content = "Manual";
            // PlaceholderLogic edits its own objects, so the project keeps "Handbook" until
            // UpdateModel copies the edits back.
            Assert.Equal("Handbook", Design.Placeholders[0].Content);
            logic.UpdateModel();
            Assert.Equal(new[] { "sitename", "description", "footer", "author" }, Design.Placeholders.Select(p => p.Id));
            Assert.Equal("Manual", Design.Placeholders[0].Content);
        }

        [Fact]
        public void BootstrapThemesAreListedCopiedOverAnExportAndPreviewed()
        {
            var logic = new BootstrapThemeLogic();
            Assert.Equal(new[] { "Standard", "Dark" }, logic.GetThemeList());

            string dark = File.ReadAllText(Path.Combine(BootstrapThemeLogic.GetThemePath(), "dark.min.css"));
            // The export writes the standard bootstrap.min.css, and CopyTheme then overwrites it
            // with the dark theme.
            new HtmlExporter(true, true, ProjectLogic.Instance.ProjectData, _temp).DoExport();
            string css = Path.Combine(_temp, "_support", "css", "bootstrap.min.css");
            Assert.NotEqual(dark, File.ReadAllText(css));
            BootstrapThemeLogic.CopyTheme("Dark", _temp);
            Assert.Equal(dark, File.ReadAllText(css));

            string preview = logic.GeneratePreview("Dark");
            Assert.Contains("<h1>Sample page</h1>", File.ReadAllText(preview));
            Assert.Contains("<ol class=\"breadcrumb\">", File.ReadAllText(preview));
            // The preview page gets the chosen theme's CSS in its own _support folder.
            Assert.Equal(dark, File.ReadAllText(Path.Combine(Path.GetDirectoryName(preview), "_support", "css", "bootstrap.min.css")));
        }

        [Fact]
        public void ChmTemplateIsWrittenOnFirstUse()
        {
            var controller = new ChmTemplateController();
            string file = Path.Combine(InformationManagerLogic.FileOperations.FileSystem.GetInternalPath(), "chm_template.html");
            // No template file exists before the controller is first used.
            Assert.False(File.Exists(file));

            // The first GetTemplate returns the default and writes it to chm_template.html.
            Assert.Equal(controller.GetDefaultTemplate(), controller.GetTemplate());
            Assert.Contains("<!-- content -->", File.ReadAllText(file));

            controller.SaveTemplate("<html><!-- content --></html>");
            Assert.Equal("<html><!-- content --></html>", controller.GetTemplate());
            // Saving an empty string makes GetTemplate return the default again.
            controller.SaveTemplate("");
            Assert.Equal(controller.GetDefaultTemplate(), controller.GetTemplate());
        }
    }
}
