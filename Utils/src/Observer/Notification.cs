namespace Utils.Observer
{
    /// <summary>
    /// What an observable tells its observers: the kind of event and, where it has one, its data
    /// (e.g. the loaded page content for NodeSelected).
    /// </summary>
    public class Notification
    {
        public enum Type
        {
            ProjectLoaded,
            ProjectTreeChanged,
            ProjectFilesChanged,
            ProjectSaved,
            NodeSelected,
            NodeUnselected,
            ProjectRefreshView,
            NodeSaved,
            WORD_COUNTER
        }

        private readonly Type _type;
        private readonly object _data;

        public Notification(Type type) : this(type, null)
        {
        }

        public Notification(Type type, object data)
        {
            _type = type;
            _data = data;
        }

        public Type NotificationType
        {
            get { return _type; }
        }

        public object Data
        {
            get { return _data; }
        }
    }
}
