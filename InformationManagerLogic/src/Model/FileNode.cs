/*
 * Observable file entry under a DirectoryNode: Label and Parent raise PropertyChanged through Set
 * only when the new value differs. Parent is only a back-link, and the folder's Files list is not
 * updated here.
 */
using GalaSoft.MvvmLight;

namespace InformationManagerLogic.Model
{
    public class FileNode : ObservableObject
    {
        private string _label = "";
        private DirectoryNode _parent;

        public string Label
        {
            get
            {
                return _label;
            }

            set
            {
                Set(() => this.Label, ref _label, value);
            }
        }

        public DirectoryNode Parent
        {
            get
            {
                return _parent;
            }

            set
            {
                Set(() => this.Parent, ref _parent, value);
            }
        }
    }
}
