/*
 * Holds the page-layout and document-metadata values of a settings page as dependency properties,
 * so XAML can bind them, and opens modal editors for the header, footer and left border options.
 * Each of the three button handlers builds its dialog around the current property value, owned by
 * and centered over the enclosing window. It shows the dialog only when that value is not null,
 * and otherwise shows a warning box. The margins and metadata strings have no change callbacks, so
 * setting them raises no PropertyChanged from this class.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using TorroZa.Dialogs;
using Telerik.Windows.Controls;
using TorroZa.Logic;

namespace TorroZa.Controls
{
    /// <summary>
    /// Interaction logic for UsrContrPageSettings.xaml
    /// </summary>
    public partial class UsrContrPageSettings : UserControl, INotifyPropertyChanged
    {

        /// <summary>
        /// Raised through OnPropertyChanged for listeners that use INotifyPropertyChanged rather
        /// than dependency property notification.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is null when no handler is attached, so invoking it unguarded would
            // throw NullReferenceException.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        #region "Dependency-Properties"

        // LeftBorderOptions
        public static readonly DependencyProperty LeftBorderOptionsProperty = DependencyProperty.Register(
                "LeftBorderOptions", typeof(LeftBorderOptions), typeof(UsrContrPageSettings), new PropertyMetadata(null));
        /// <summary>
        /// Defaults to null, and until a LeftBorderOptions object is assigned the left-border
        /// button shows a warning instead of its dialog.
        /// </summary>
        public LeftBorderOptions LeftBorderOptions
        {
            get { return (LeftBorderOptions)GetValue(LeftBorderOptionsProperty); }
            set { SetValue(LeftBorderOptionsProperty, value); }
        }

        // Header
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
                "Header", typeof(HeaderFooterOptions), typeof(UsrContrPageSettings), new PropertyMetadata(null));
        /// <summary>
        /// Header and Footer share the HeaderFooterOptions type but are separate properties. Each
        /// defaults to null, which blocks its dialog.
        /// </summary>
        public HeaderFooterOptions Header
        {
            get { return (HeaderFooterOptions)GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        // Footer
        public static readonly DependencyProperty FooterProperty = DependencyProperty.Register(
                "Footer", typeof(HeaderFooterOptions), typeof(UsrContrPageSettings), new PropertyMetadata(null));
        public HeaderFooterOptions Footer
        {
            get { return (HeaderFooterOptions)GetValue(FooterProperty); }
            set { SetValue(FooterProperty, value); }
        }

        // BorderMarginLeft
        public static readonly DependencyProperty BorderMarginLeftProperty = DependencyProperty.Register(
                "BorderMarginLeft", typeof(double), typeof(UsrContrPageSettings), new PropertyMetadata(0.0));
        /// <summary>
        /// The registered default is written as 0.0 because WPF rejects a metadata default whose
        /// type differs from the property type. A plain 0 would box as int and make registration
        /// throw, and the same holds for the other three margins.
        /// </summary>
        public double BorderMarginLeft
        {
            get { return (double)GetValue(BorderMarginLeftProperty); }
            set { SetValue(BorderMarginLeftProperty, value); }
        }

        // BorderMarginTop
        public static readonly DependencyProperty BorderMarginTopProperty = DependencyProperty.Register(
                "BorderMarginTop", typeof(double), typeof(UsrContrPageSettings), new PropertyMetadata(0.0));
        public double BorderMarginTop
        {
            get { return (double)GetValue(BorderMarginTopProperty); }
            set { SetValue(BorderMarginTopProperty, value); }
        }

        // BorderMarginBottom
        public static readonly DependencyProperty BorderMarginBottomProperty = DependencyProperty.Register(
                "BorderMarginBottom", typeof(double), typeof(UsrContrPageSettings), new PropertyMetadata(0.0));
        public double BorderMarginBottom
        {
            get { return (double)GetValue(BorderMarginBottomProperty); }
            set { SetValue(BorderMarginBottomProperty, value); }
        }

        // BorderMarginRight
        public static readonly DependencyProperty BorderMarginRightProperty = DependencyProperty.Register(
                "BorderMarginRight", typeof(double), typeof(UsrContrPageSettings), new PropertyMetadata(0.0));
        public double BorderMarginRight
        {
            get { return (double)GetValue(BorderMarginRightProperty); }
            set { SetValue(BorderMarginRightProperty, value); }
        }

        // Title
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
                "Title", typeof(string), typeof(UsrContrPageSettings), new PropertyMetadata(""));
        /// <summary>
        /// The metadata strings default to the empty string rather than null, so readers see ""
        /// until a value is set.
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        // Author
        public static readonly DependencyProperty AuthorProperty = DependencyProperty.Register(
                "Author", typeof(string), typeof(UsrContrPageSettings), new PropertyMetadata(""));
        public string Author
        {
            get { return (string)GetValue(AuthorProperty); }
            set { SetValue(AuthorProperty, value); }
        }

        // Creator
        public static readonly DependencyProperty CreatorProperty = DependencyProperty.Register(
                "Creator", typeof(string), typeof(UsrContrPageSettings), new PropertyMetadata(""));
        public string Creator
        {
            get { return (string)GetValue(CreatorProperty); }
            set { SetValue(CreatorProperty, value); }
        }

        // Subject
        public static readonly DependencyProperty SubjectProperty = DependencyProperty.Register(
                "Subject", typeof(string), typeof(UsrContrPageSettings), new PropertyMetadata(""));
        public string Subject
        {
            get { return (string)GetValue(SubjectProperty); }
            set { SetValue(SubjectProperty, value); }
        }

        // Keywords
        public static readonly DependencyProperty KeywordsProperty = DependencyProperty.Register(
                "Keywords", typeof(string), typeof(UsrContrPageSettings), new PropertyMetadata(""));
        public string Keywords
        {
            get { return (string)GetValue(KeywordsProperty); }
            set { SetValue(KeywordsProperty, value); }
        }


        #endregion "DependencyProperties"



        // CONSTRUCTOR
        public UsrContrPageSettings()
        {
            // Builds the visual tree from the XAML; the button handlers below rely on the named
            // elements it creates.
            InitializeComponent();
        }

        private void btnHeader_Click(object sender, RoutedEventArgs e)
        {
            // Window.GetWindow finds the window that hosts this control, which becomes the modal
            // dialog's owner so the dialog opens centered over that window and stays above it.
            var header = new Header(Header)
            {
                Owner = Window.GetWindow(usrContrPageSettings),
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            // Only a present Header is shown; ShowDialog blocks this handler until the dialog
            // closes.
            if (Header != null)
            {
                var dialogResult = header.ShowDialog().Value;
            }
            else
            {
                // With no Header assigned, the user gets a warning instead of an editor.
                MessageBox.Show("There is no Header-Object to show.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void btnFooter_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the header button, using the Footer value and the Footer dialog.
            var footer = new Footer(Footer)
            {
                Owner = Window.GetWindow(usrContrPageSettings),
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            if (Footer != null)
            {
                var dialogResult = footer.ShowDialog().Value;
            }
            else
            {
                MessageBox.Show("There is no Footer-Object to show.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private void btnLeftBorderOptions_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern again for LeftBorderOptions and the LeftBorder dialog; the null check
            // below decides between showing it and warning.
            var leftBorder = new LeftBorder(LeftBorderOptions)
            {
                Owner = Window.GetWindow(usrContrPageSettings),
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };
            if (LeftBorderOptions != null)
            {
                var dialogResult = leftBorder.ShowDialog().Value;
            }
            else
            {
                MessageBox.Show("There is no LeftBorderOptions-Object to show.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
}
