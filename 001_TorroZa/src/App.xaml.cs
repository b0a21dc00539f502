using System.Windows;

namespace TorroZa {
    /// <summary>
    /// Declares no members; all behaviour comes from the WPF Application base.
    /// </summary>
    public class App : Application {
    }
}
