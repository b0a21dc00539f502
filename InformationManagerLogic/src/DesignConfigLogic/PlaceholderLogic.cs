/*
 * Manages the text placeholders that templates can contain as <!--id--> tags. Built-in defaults
 * come from html_template/placeholders.xml in the current app language. The editable list
 * PlaceHolders starts with clones of the project's placeholders and then gets a clone of each
 * default whose Id is not yet present. UpdateModel puts that list back into the project.
 */
using InformationManagerLogic.Model;
using InformationManagerLogic.Model.Template;
using System.Collections.Generic;
using Utils.Translate;

namespace InformationManagerLogic.DesignConfigLogic
{
	public class PlaceholderLogic
	{
		public List<PlaceholderData> PlaceHolders { get; set; } = new List<PlaceholderData>();
		/// <summary>
		/// Built-in defaults; PlaceHolders only gets clones of them, but GetAvailablePlaceholders
		/// and GetAllPlaceHolders return these objects themselves.
		/// </summary>
		private readonly List<PlaceholderData> _data = new List<PlaceholderData>();
		public PlaceholderLogic()
		{
			// Defaults must load first, since AddMissingDefaultPlaceholders compares against them.
			LoadFromXml();
			foreach (PlaceholderData data in ProjectLogic.Instance.ProjectData.Design.Placeholders)
			{
				PlaceHolders.Add(data.Clone());
			}
			AddMissingDefaultPlaceholders();
		}

		private void AddMissingDefaultPlaceholders()
		{
			foreach (PlaceholderData defPlaceholder in _data)
			{
				bool found = false;
				foreach (PlaceholderData ccPlaceholder in PlaceHolders)
				{
					if (ccPlaceholder.Id == defPlaceholder.Id)
					{
						found = true;
					}
				}
				// A clone is added, so later edits leave the default in _data unchanged.
				if (!found) PlaceHolders.Add(defPlaceholder.Clone());
			}
		}

		public PlaceholderData[] GetAvailablePlaceholders(string templateContent)
		{
			List<PlaceholderData> availablePlaceholders = new List<PlaceholderData>();
			foreach (PlaceholderData data in _data)
			{
				// Only defaults are checked: id footer matches when the template contains
				// <!--footer-->; placeholders that exist only in the project are not returned.
				string id = "<!--" + data.Id + "-->";
				if (templateContent.Contains(id))
				{
					availablePlaceholders.Add(data);
				}
			}
			return availablePlaceholders.ToArray();
		}

		public void UpdateModel()
		{
			ProjectData data = ProjectLogic.Instance.ProjectData;
			// Replaces the project's list with the very objects in PlaceHolders, so later edits to
			// them change the project data; no save is made here.
			data.Design.Placeholders.Clear();
			foreach (PlaceholderData placeholder in PlaceHolders)
			{
				data.Design.Placeholders.Add(placeholder);
			}
		}

		public bool IsDefaultPlaceHolder(PlaceholderData data)
		{
			foreach (PlaceholderData defPlaceholder in _data)
			{
				// Matching is by Id alone, so an edited placeholder with a default's Id still
				// counts as a default.
				if (defPlaceholder.Id == data.Id)
				{
					return true;
				}
			}
			return false;
		}

		public PlaceholderData[] GetAllPlaceHolders()
		{
			return _data.ToArray();
		}

		private void LoadFromXml()
		{
			System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
			// With no resolver, external DTDs and entities referenced by the file are not fetched.
			xmlDoc.XmlResolver = null;
			string path = FileOperations.FileSystem.GetApplicationPath();
			path = System.IO.Path.Combine(path, "html_template");
			path = System.IO.Path.Combine(path, "placeholders.xml");
			xmlDoc.Load(path);

			System.Xml.XmlNodeList nodes = xmlDoc.SelectNodes("/placeholders/placeholder");
			foreach (System.Xml.XmlNode currentNode in nodes)
			{
				// Each placeholder element needs an id attribute; without one the indexer returns
				// null and reading InnerText throws.
				string id = currentNode.Attributes["id"].InnerText;
				TranslatedText name = new TranslatedText();
				name.LoadXml(currentNode.SelectSingleNode("name"));
				TranslatedText desc = new TranslatedText();
				desc.LoadXml(currentNode.SelectSingleNode("description"));
				PlaceholderData data = new PlaceholderData();
				string lang = AppSettings.Lang;
				TranslatedText defaultText = new TranslatedText();
				defaultText.LoadXml(currentNode.SelectSingleNode("default"));
				data.Id = id;
				// Name, description and default content are taken in the current app language, and
				// every entry from the file is marked Default.
				data.Name = name.GetText(lang);
				data.Description = desc.GetText(lang);
				data.Content = defaultText.GetText(lang);
				data.Default = true;
				_data.Add(data);
			}
		}
	}
}
