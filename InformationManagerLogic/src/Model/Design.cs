/*
 * Holds the design settings as bindable properties; every setter except the one for Placeholders
 * goes through ObservableObject.Set and notifies listeners on change.
 */
using GalaSoft.MvvmLight;
using InformationManagerLogic.Model.Template;
using System.Collections.Generic;

namespace InformationManagerLogic.Model
{
    /// <summary>
    /// The project's page design: the template (html_template/&lt;TemplateName&gt; as chosen and
    /// completed by DesignLogic), its additional CSS and the placeholder contents.
    /// </summary>
    public class Design : ObservableObject
    {
        private string _template = "";
        private string _css = "";
        /// <summary>
        /// TemplateName is a name string, "1" unless the project file's design section gives
        /// another.
        /// </summary>
        private string _templateName = "1";
        private bool _breadCrump = true;
        private bool _menubar = true;
        private List<PlaceholderData> _placeholders = new List<PlaceholderData>();

        public string Template { get => _template; set => Set(() => this.Template, ref _template, value); }

        public string CSS { get => _css; set => Set(() => this.CSS, ref _css, value); }

        public string TemplateName { get => _templateName; set => Set(() => this.TemplateName, ref _templateName, value); }

        public bool BreadCrump { get => _breadCrump; set => Set(() => this.BreadCrump, ref _breadCrump, value); }

        public bool Menubar { get => _menubar; set => Set(() => this.Menubar, ref _menubar, value); }

        /// <summary>
        /// Placeholders raises no PropertyChanged on assignment and reports no changes to the
        /// list's contents; LoadProjectLogic appends loaded entries to the existing list.
        /// </summary>
        public List<PlaceholderData> Placeholders { get => _placeholders; set => _placeholders = value; }
    }
}
