/*
 * Holds the design choices for exported pages: the available HTML templates, each read from a
 * subfolder of html_template, the selected template and the chosen navigation macro.
 * GetCompleteHtml merges them into the final template text. UpdateModel writes that text, the
 * template's flags and its CSS into the current project and saves it.
 */
using System.Collections.Generic;
using InformationManagerLogic.Export.Macro;
using System;
using System.IO;
using InformationManagerLogic.Model;
using InformationManagerLogic.Model.Template;

namespace InformationManagerLogic.DesignConfigLogic
{
	public class DesignLogic
	{
		private TemplateData _selectedTemplate;
		private IExportMacro _selectedNavMacro;
		private List<TemplateData> _templates = new List<TemplateData>();
		private List<IExportMacro> _navMacro = new List<IExportMacro>();
		private string _templateName = "1";

		public DesignLogic()
		{
			ReadTemplates();
			// Needs at least one template folder; with none, indexing the empty list throws.
			_selectedTemplate = _templates[0];
		}

        public List<TemplateData> Templates
        {
            get { return _templates; }
            set { _templates = value; }
        }

        public TemplateData SelectedTemplate
		{
			get
			{
				return _selectedTemplate;
			}
			set
			{
				_selectedTemplate = value;
			}
		}

		public List<IExportMacro> NavMacro
		{
			get
			{
				return _navMacro;
			}
			set
			{
				_navMacro = value;
			}
		}

		/// <summary>
		/// Stays null until set, and both GetCompleteHtml and UpdateModel use it, so it must be set
		/// before either is called.
		/// </summary>
		public IExportMacro SelectedNavMacro
		{
			get
			{
				return _selectedNavMacro;
			}
			set
			{
				_selectedNavMacro = value;
			}
		}

		public string TemplateName
		{
			get
			{
				return _templateName;
			}
			set
			{
				_templateName = value;
			}
		}

		private void ReadTemplates()
		{
			string path = System.IO.Path.Combine(FileOperations.FileSystem.GetApplicationPath(), "html_template");
			DirectoryInfo di = new DirectoryInfo(path);
			foreach (DirectoryInfo subDir in di.GetDirectories())
			{
				TemplateData data = new TemplateData();
				data.LoadTemplate(subDir.FullName);
				_templates.Add(data);
			}
		}
		public void UpdateModel()
		{
			ProjectData data = ProjectLogic.Instance.ProjectData;
			data.Design.Template = GetCompleteHtml();
			data.Design.TemplateName = SelectedTemplate.Name;
			data.Design.BreadCrump = SelectedTemplate.Breadcrump;
			data.Design.Menubar = SelectedTemplate.Menubar;
			data.Design.CSS = GetCompleteCSS();
			ProjectLogic.Instance.SaveProject();
		}

		public string GetCompleteHtml()
		{
			string html = SelectedTemplate.HtmlTemplate;
			// The macro's tag replaces <!--treenav--> and stays in the page until that macro's
			// DoProcess replaces it, so choosing TreeNavigationMacro leaves the text unchanged.
			string nav = SelectedNavMacro.GetTag();
			html = html.Replace("<!--treenav-->", nav);
			if (!SelectedTemplate.Breadcrump)
			{
				html = html.Replace("<!--breadcrumb-->", "");
			}
			// Without a menu bar, the placeholder and everything between the start and end markers
			// are removed; with one, only the markers go and the content between them stays.
			if (!SelectedTemplate.Menubar)
			{
				html = html.Replace("<!--menubarnav-->", "");
				html = DALogic.StringUtils.RemoveByStartEndTag(html, "<!--menubarstart-->", "<!--menubarend-->");
			}
			else
			{
				html = html.Replace("<!--menubarstart-->", "");
				html = html.Replace("<!--menubarend-->", "");
			}
			return html;
		}

		public string GetCompleteCSS()
		{
			return SelectedTemplate.CSSTemplate;
		}
	}
}
