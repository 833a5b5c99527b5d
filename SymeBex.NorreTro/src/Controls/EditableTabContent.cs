/*
 * A content control with a tab header that can be renamed in place through its PART_TabHeader text
 * box. A double-click turns on edit mode and, once the dispatcher is idle, focuses the box and
 * selects its text. Return, Escape or losing focus turns edit mode off. Escape first restores the
 * text saved when edit mode last changed. Turning edit mode off writes the header text to the
 * settings service under a key built from ID, if that service is registered.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Ioc;
using SymeBex.Settings.Interfaces;

namespace SymeBex.NorreTro.Controls
{
    [TemplatePart(Name = "PART_TabHeader", Type = typeof(TextBox))]
    public class EditableTabContent : ContentControl
    {
        /// <summary>
        /// Stays null when no settings service is registered, and then edits are not saved.
        /// </summary>
        private readonly ISettingsService? settings;
        private TextBox? textBoxHeader;
        /// <summary>
        /// The header text as of the last IsInEditMode assignment; Escape and a blank entry both
        /// fall back to it.
        /// </summary>
        private string oldText = string.Empty;

        public static readonly DependencyProperty IDProperty =
            DependencyProperty.Register("ID", typeof(string), typeof(EditableTabContent));
        private static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(EditableTabContent));

        public EditableTabContent()
        {
            if(SimpleIoc.Default is not null && SimpleIoc.Default.IsRegistered<ISettingsService>())
                settings = SimpleIoc.Default.GetInstance<ISettingsService>();
        }

        public string ID
        {
            get => (string)GetValue(IDProperty);
            set => SetValue(IDProperty, value);
        }
        public bool IsInEditMode
        {
            get => (bool)GetValue(IsInEditModeProperty);
            set
            {
                if (string.IsNullOrEmpty(textBoxHeader.Text))
                    textBoxHeader.Text = oldText;

                oldText = textBoxHeader.Text;
                if(value == false)
                    // Edit was finished, write setting to memory
                    settings?.Update($@"Tabs\TabItem{ID}", textBoxHeader.Text);

                SetValue(IsInEditModeProperty, value);
            }
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Handlers are attached only when the template has the part: focus loss on the whole
            // control, keys on the text box and mouse presses on the control.
            this.textBoxHeader = this.Template.FindName("PART_TabHeader", this) as TextBox;
            if (this.textBoxHeader != null)
            {
                this.LostFocus += this.TextBoxLostFocus;
                textBoxHeader.KeyDown += this.TextBoxKeyDown;
                this.MouseDown += this.EditableTabHeaderControlMouseClick;
            }
        }

        private void EditableTabHeaderControlMouseClick(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && e.ClickCount == 2)
            {
                this.IsInEditMode = true;
                // ContextIdle defers focusing until work queued at higher priority, such as layout
                // after edit mode changes, has run.
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new System.Action(() =>
                {
                    this.textBoxHeader.Focus();
                    this.textBoxHeader.SelectAll();
                }));
                e.Handled = true;
            }
            else
                e.Handled = false;
        }

        private void TextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // The old text is restored before leaving edit mode, because leaving saves
                // whatever the box holds.
                this.textBoxHeader.Text = oldText;
                this.IsInEditMode = false;
                e.Handled = true;
            }
            else if (e.Key == Key.Return)
                this.IsInEditMode = false;
        }
        private void TextBoxLostFocus(object sender, RoutedEventArgs e) => this.IsInEditMode = false;
    }
}
