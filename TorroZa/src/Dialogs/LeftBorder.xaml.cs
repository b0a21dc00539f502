using TorroZa.Logic;
using TorroZa.Properties;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace TorroZa.Dialogs
{
    /// <summary>
    /// Interactions logic for LeftBorder.xaml
    /// </summary>
    public partial class LeftBorder : Window
    {
        /// <summary>
        /// Gets or sets the left border options.
        /// </summary>
        /// 
        /// <value>The left border options.</value>
        public LeftBorderOptions LeftBorderOptions { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LeftBorder"></see> class.
        /// </summary>
        /// 
        /// <param name="leftBorderOptions">Options for controlling the left border.</param>
        public LeftBorder(LeftBorderOptions leftBorderOptions)
        {
            LeftBorderOptions = leftBorderOptions;
            InitializeComponent();
            radioBtnNone.IsChecked = LeftBorderOptions?.PrintFoldMarks == DINType.none;
            radioBtnTypeA.IsChecked = LeftBorderOptions?.PrintFoldMarks == DINType.A4TypeA;
            radioBtnTypeB.IsChecked = LeftBorderOptions?.PrintFoldMarks == DINType.A4TypeB;
            // The text box and check box bind two-way to this instance, so edits land in the
            // passed object at once and Cancel does not undo them.
            this.DataContext = LeftBorderOptions;
        }

        /// <summary>
        /// Inserts a placeholder described by placeholder.
        /// </summary>
        /// 
        /// <param name="placeholder">The placeholder.</param>
        private void InsertPlaceholder(string placeholder)
        {
            // A placeholder is inserted only while the text box has focus; otherwise the click has
            // no effect.
            if (txtVerticalText.IsFocused)
            {
                // Selected text is replaced by the placeholder. Example: text "abcdef" with
                // SelectionStart 2 and SelectionLength 3 gives "ab" + placeholder + "f", with the
                // caret at 2 plus the placeholder length.
                int selectionLength = txtVerticalText.SelectionLength;
                int selectionStart = txtVerticalText.SelectionStart;
                string text = txtVerticalText.Text;

                // With no selection nothing is removed, and the placeholder goes in at the caret.
                if (selectionLength > 0)
                    text = text.Remove(selectionStart, selectionLength);

                text = text.Insert(selectionStart, placeholder);

                // With UpdateSourceTrigger=PropertyChanged, this assignment writes straight
                // through to LeftBorderOptions.Text.
                txtVerticalText.Text = text;
                // Assigning Text moves the caret to the start, so it is put back right after the
                // inserted placeholder.
                txtVerticalText.SelectionStart = selectionStart + placeholder.Length;

            }
        }

        /// <summary>
        /// Tool button page click.
        /// </summary>
        /// 
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Routed event information.</param>
        private void toolBtnPage_Click(object sender, RoutedEventArgs e)
        {
            // The inserted text is whatever the resource string holds, and each toolbar button
            // maps to one resource.
            InsertPlaceholder(TorroZa.Properties.Resources.PlaceholderPageNumber);
        }

        /// <summary>
        /// Tool button pages click.
        /// </summary>
        /// 
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Routed event information.</param>
        private void toolBtnPages_Click(object sender, RoutedEventArgs e)
        {
            InsertPlaceholder(TorroZa.Properties.Resources.PlaceholderPageNumbers);
        }

        /// <summary>
        /// Tool button path click.
        /// </summary>
        /// 
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Routed event information.</param>
        private void toolBtnPath_Click(object sender, RoutedEventArgs e)
        {
            InsertPlaceholder(TorroZa.Properties.Resources.PlaceholderPath);
        }

        /// <summary>
        /// Tool button filename click.
        /// </summary>
        /// 
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Routed event information.</param>
        private void toolBtnFilename_Click(object sender, RoutedEventArgs e)
        {
            InsertPlaceholder(TorroZa.Properties.Resources.PlaceholderFilename);
        }

        /// <summary>
        /// Tool button date click.
        /// </summary>
        /// 
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Routed event information.</param>
        private void toolBtnDate_Click(object sender, RoutedEventArgs e)
        {
            InsertPlaceholder(TorroZa.Properties.Resources.PlaceholderDate);
        }

        /// <summary>
        /// Tool button time click.
        /// </summary>
        /// 
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Routed event information.</param>
        private void toolBtnTime_Click(object sender, RoutedEventArgs e)
        {
            InsertPlaceholder(TorroZa.Properties.Resources.PlaceholderTime);
        }

        /// <summary>
        /// Tool button title click.
        /// </summary>
        /// 
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Routed event information.</param>
        private void toolBtnTitle_Click(object sender, RoutedEventArgs e)
        {
            InsertPlaceholder(TorroZa.Properties.Resources.PlaceholderTitle);
        }

        /// <summary>
        /// Tool button author click.
        /// </summary>
        /// 
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Routed event information.</param>
        private void toolBtnAuthor_Click(object sender, RoutedEventArgs e)
        {
            InsertPlaceholder(TorroZa.Properties.Resources.PlaceholderAuthor);
        }

        /// <summary>
        /// Sets the fold marks to the DIN type of the checked radio button.
        /// </summary>
        private void radioBtnFoldMarks_Checked(object sender, RoutedEventArgs e)
        {
            LeftBorderOptions.PrintFoldMarks = sender == radioBtnTypeA ? DINType.A4TypeA : sender == radioBtnTypeB ? DINType.A4TypeB : DINType.none;
        }

        /// <summary>
        /// Executes the button click action.
        /// </summary>
        /// 
        /// <param name="sender">Source of the event.</param>
        /// <param name="e">Routed event information.</param>
        private void btnOkay_Click(object sender, RoutedEventArgs e)
        {
            // This is valid only when the window was opened with ShowDialog; otherwise setting
            // DialogResult throws InvalidOperationException.
            this.DialogResult = true;
            this.Close();
        }
    }
}
