/*
 * Declares a WPF window whose constructor adds nothing to the Window base.
 */
using System.Windows;
using System.Windows.Controls;

namespace TorroZa {
    public class MainWindow : Window {
        public MainWindow() {
        }
    }
}
