using TorroZa.Logic;
using System.Windows;
using System.Windows.Controls;

namespace TorroZa.Dialogs
{
    /// <summary>
    /// Interactions logic for Header.xaml
    /// </summary>
    public partial class Header : Window
    {
        /// <summary>
        /// Gets or sets the header/footer options.
        /// </summary>
        /// 
        /// <value>The header footer options.</value>
        public HeaderFooterOptions HeaderFooterOptions { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Header"></see> class.
        /// </summary>
        /// 
        /// <param name="headerOptions">Options for controlling the header.</param>
        public Header(HeaderFooterOptions headerOptions)
        {
            // Unlike Footer, null is not replaced here, so the caller must pass an instance for
            // the section control, which inherits DataContext, to edit.
            HeaderFooterOptions = headerOptions;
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
            // This is valid only when the window was opened with ShowDialog; setting DialogResult
            // then closes it.
            this.DialogResult = true;
            this.Close();
        }
    }
}
