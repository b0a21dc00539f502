/*
 * Describes one template placeholder: an Id, a name, description, content and default flag, all
 * observable. FullIdString wraps the Id in an HTML comment marker, and Clone produces an
 * independent copy with the same values.
 */
using GalaSoft.MvvmLight;

namespace InformationManagerLogic.Model.Template
{
    public class PlaceholderData : ObservableObject
    {
        private string _name = "";
        private string _description = "";
        private string _id = "";
        private string _content = "";

        private bool _default = false;

        public PlaceholderData()
        {
            // The fields already hold these values, so Set sees no change and no PropertyChanged
            // is raised during construction.
            this.Id = string.Empty;
            this.Name = string.Empty;
            this.Description = string.Empty;
            this.Content = string.Empty;
            this.Default = false;
        }

        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                Set(() => this.Name, ref _name, value);
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }

            set
            {
                Set(() => this.Description, ref _description, value);
            }
        }

        public string Id
        {
            get
            {
                return _id;
            }

            set
            {
                Set(() => this.Id, ref _id, value);
            }
        }

        public string Content
        {
            get
            {
                return _content;
            }

            set
            {
                Set(() => this.Content, ref _content, value);
            }
        }

        public bool Default
        {
            get
            {
                return _default;
            }

            set
            {
                Set(() => this.Default, ref _default, value);
            }
        }

        public string FullIdString
        {
            get
            {
                // Computed on each read, e.g. Id "footer" gives "<!--footer-->"; changing Id
                // raises PropertyChanged for Id only, not for this property.
                return $"<!--{this.Id}-->";
            }
        }

        public PlaceholderData Clone()
        {
            // Strings are immutable, so copying the references yields a fully independent copy;
            // event subscribers of the original are not carried over.
            PlaceholderData cloneData = new PlaceholderData()
            {
                Id = this.Id,
                Name = this.Name,
                Default = this.Default,
                Content = this.Content,
                Description = this.Description
            };
            return cloneData;
        }
    }
}
