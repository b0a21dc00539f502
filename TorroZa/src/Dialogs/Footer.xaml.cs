using TorroZa.Logic;
using System.Windows;
using System.Windows.Controls;

namespace TorroZa.Dialogs
{
    /// <summary>
    /// Interactions logic for Footer.xaml
    /// </summary>
    public partial class Footer : Window
    {
        /// <summary>
        /// Gets or sets the header/footer options.
        /// </summary>
        /// 
        /// <value>The header footer options.</value>
        public HeaderFooterOptions HeaderFooterOptions { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Footer"></see> class.
        /// </summary>
        /// 
        /// <param name="footerOptions">Options for controlling the footer.</param>
        public Footer(HeaderFooterOptions footerOptions)
        {
            // A null argument is replaced with a fresh instance, so DataContext is never null.
            // Callers should read HeaderFooterOptions afterwards to get the edited object.
            if (footerOptions != null)
                HeaderFooterOptions = footerOptions;
            else HeaderFooterOptions = new HeaderFooterOptions();

            this.DataContext = HeaderFooterOptions;
            InitializeComponent();
        }

        /// <summary>
        /// Executes the button click action.
        /// </summary>
        /// 
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Routed event information.</param>
        private void btnOkay_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult is valid only when the window was opened with ShowDialog;
            // otherwise it throws InvalidOperationException.
            this.DialogResult = true;
            this.Close();
        }
    }
}
