using System.Windows;

namespace TorroZa {
    /// <summary>
    /// Declares no members here; the rest comes from its markup and the WPF Application base.
    /// </summary>
    public partial class App : Application {
    }
}
