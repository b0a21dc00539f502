/*
 * Holds a parent ID and a node label as observable properties, both starting empty. Clear resets
 * them through the setters, so listeners get PropertyChanged for each value that was not already
 * empty.
 */
using GalaSoft.MvvmLight;

namespace InformationManagerLogic.Model
{
    public class RenameData : ObservableObject
    {
        private string _parentID = string.Empty;
        private string _nodeLabel = string.Empty;

        public string ParentID
        {
            get
            {
                return _parentID;
            }
            set
            {
                Set(() => this.ParentID, ref _parentID, value);
            }
        }

        public string NodeLabel
        {
            get
            {
                return _nodeLabel;
            }
            set
            {
                Set(() => this.NodeLabel, ref _nodeLabel, value);
            }
        }

        public void Clear()
        {
            this.ParentID = string.Empty;
            this.NodeLabel = string.Empty;
        }
    }
}
