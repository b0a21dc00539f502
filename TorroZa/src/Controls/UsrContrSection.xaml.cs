/*
 * Edits the left, middle and right text areas of a section, each backed by a string dependency
 * property mirrored into a text box. Setting a property fires its static change callback, which
 * raises PropertyChanged and then copies the new value into the matching text box; this file
 * copies only in that direction. The toolbar buttons insert a placeholder string from the
 * application resources into whichever of the three text boxes has focus, replacing any selected
 * text.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using TorroZa.Properties;
using Telerik.Windows.Controls;

namespace TorroZa.Controls
{
    /// <summary>
    /// Interaction logic for UsrContrSection.xaml
    /// </summary>
    public partial class UsrContrSection : UserControl, INotifyPropertyChanged
    {

        /// <summary>
        /// Raised by the change callbacks below, alongside WPF's own dependency property
        /// notification.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region "Dependency-Properties"

        // TextLeft
        public static readonly DependencyProperty TextLeftProperty = DependencyProperty.Register(
            "TextLeft", typeof(string), typeof(UsrContrSection), new PropertyMetadata("", OnTextLeftPropertyChanged));
        /// <summary>
        /// WPF does not call the change callback for the empty-string default, so the text box is
        /// not written until a different value is set.
        /// </summary>
        public string TextLeft
        {
            get { return (string)GetValue(TextLeftProperty); }
            set { SetValue(TextLeftProperty, value); }
        }

        // TextMiddle
        public static readonly DependencyProperty TextMiddleProperty = DependencyProperty.Register(
            "TextMiddle", typeof(string), typeof(UsrContrSection), new PropertyMetadata("", OnTextMiddlePropertyChanged));
        public string TextMiddle
        {
            get { return (string)GetValue(TextMiddleProperty); }
            set { SetValue(TextMiddleProperty, value); }
        }

        // TextRight
        public static readonly DependencyProperty TextRightProperty = DependencyProperty.Register(
            "TextRight", typeof(string), typeof(UsrContrSection), new PropertyMetadata("", OnTextRightPropertyChanged));
        public string TextRight
        {
            get { return (string)GetValue(TextRightProperty); }
            set { SetValue(TextRightProperty, value); }
        }


        #endregion "DependencyProperties"



        // CONSTRUCTOR
        public UsrContrSection()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered only for UsrContrSection, so the as cast yields this control type. It
        /// notifies listeners first and then updates the text box.
        /// </summary>
        private static void OnTextLeftPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            (dependencyObject as UsrContrSection).OnPropertyChanged("TextLeft");
            (dependencyObject as UsrContrSection).OnTextLeftPropertyChanged(e);
        }
        private void OnTextLeftPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            // Reads the property rather than e.NewValue; inside the callback both hold the same
            // new value.
            txtLeft.Text = TextLeft;
        }

        private static void OnTextMiddlePropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            (dependencyObject as UsrContrSection).OnPropertyChanged("TextMiddle");
            (dependencyObject as UsrContrSection).OnTextMiddlePropertyChanged(e);
        }
        private void OnTextMiddlePropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            txtMiddle.Text = TextMiddle;
        }

        private static void OnTextRightPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            (dependencyObject as UsrContrSection).OnPropertyChanged("TextRight");
            (dependencyObject as UsrContrSection).OnTextRightPropertyChanged(e);
        }
        private void OnTextRightPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            txtRight.Text = TextRight;
        }


        /// <summary>
        /// Replaces the selection in the focused text box with the placeholder and puts the caret
        /// right after it. Example: for text "abcdef" with SelectionStart 2 and SelectionLength 3,
        /// removing "cde" gives "abf", inserting "XY" gives "abXYf", and the caret lands at 4. With
        /// no focused box nothing changes.
        /// </summary>
        private void InsertPlaceholder(string placeholder)
        {
            TextBox selectedTextBox = GetSelectedTextBox();
            if (selectedTextBox != null)
            {
                // Selection is read before Text is replaced, because assigning Text resets the
                // text box's selection.
                int selectionLength = selectedTextBox.SelectionLength;
                int selectionStart = selectedTextBox.SelectionStart;

                string text = selectedTextBox.Text;

                if (selectionLength > 0)
                {
                    text = text.Remove(selectionStart, selectionLength);
                }

                text = text.Insert(selectionStart, placeholder);
                selectedTextBox.Text = text;

                // Set after the new text is assigned so the caret follows the placeholder instead
                // of staying where the text assignment left it.
                selectedTextBox.SelectionStart = selectionStart + placeholder.Length;
            }
        }
        /// <summary>
        /// Checks the boxes in left, middle, right order and returns the first one that has focus,
        /// or null when none has it.
        /// </summary>
        private TextBox GetSelectedTextBox()
        {
            if (txtLeft.IsFocused)
            {
                return txtLeft;
            }
            else if (txtMiddle.IsFocused)
            {
                return txtMiddle;
            }
            else if (txtRight.IsFocused)
            {
                return txtRight;
            }
            return null; // Wenn keine TextBox den Fokus hat
        }


        #region "toolbar"

        private void toolBtnPage_Click(object sender, RoutedEventArgs e)
        {
            // Each toolbar handler differs only in which resource string it passes to
            // InsertPlaceholder.
            InsertPlaceholder(Properties.Resources.PlaceholderPageNumber);
        }
        private void toolBtnPages_Click(object sender, RoutedEventArgs e)
        {
            InsertPlaceholder(Properties.Resources.PlaceholderPageNumbers);
        }
        private void toolBtnPath_Click(object sender, RoutedEventArgs e)
        {
            InsertPlaceholder(Properties.Resources.PlaceholderPath);
        }
        private void toolBtnFilename_Click(object sender, RoutedEventArgs e)
        {
            InsertPlaceholder(Properties.Resources.PlaceholderFilename);
        }
        private void toolBtnDate_Click(object sender, RoutedEventArgs e)
        {
            InsertPlaceholder(Properties.Resources.PlaceholderDate);
        }
        private void toolBtnTime_Click(object sender, RoutedEventArgs e)
        {
            InsertPlaceholder(Properties.Resources.PlaceholderTime);
        }
        private void toolBtnTitle_Click(object sender, RoutedEventArgs e)
        {
            InsertPlaceholder(Properties.Resources.PlaceholderTitle);
        }
        private void toolBtnAuthor_Click(object sender, RoutedEventArgs e)
        {
            // Like the other handlers, this does nothing when no section text box has focus.
            InsertPlaceholder(Properties.Resources.PlaceholderAuthor);
        }

        #endregion "toolbar"
    }
}
