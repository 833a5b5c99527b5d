/*
 * A styled replacement for a message box. The static Show, ShowDialog and ShowInputDialog
 * overloads turn both MessageBoxButton and SoldeNiaMessageBoxButtons values into one int code.
 * GetDialog builds a window with the title and text, and GetButtons picks the buttons that match
 * the code. Each button is made lazily by CreateCloseDialogButton and runs closeCommand, which
 * stores that button's MessageBoxResult in dialogResult and closes the window; the helpers then
 * return that field. Every close raises the static MessageClosed with the dialog's Text, and a
 * static flag set on the main window's first StateChanged decides whether later dialogs take the
 * main window as Owner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using GalaSoft.MvvmLight.CommandWpf;
using SymeBex.Helpers;

namespace SymeBex.NorreTro.Controls
{
    public class SoldeNiaDialog : Window
    {
        public static readonly DependencyProperty ButtonsProperty =
            DependencyProperty.Register("Buttons", typeof(IEnumerable<Button>), typeof(SoldeNiaDialog));

        public static readonly DependencyProperty ShowInputBoxProperty =
            DependencyProperty.Register("ShowInputBox", typeof(bool), typeof(SoldeNiaDialog), new PropertyMetadata(false));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(SoldeNiaDialog));

        public static readonly DependencyProperty UserInputProperty =
            DependencyProperty.Register("UserInput", typeof(string), typeof(SoldeNiaDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Static, so it fires for every dialog of this type; the string passed is the dialog's
        /// Text, which lets a listener match the close to the message it opened.
        /// </summary>
        public static event EventHandler<string> MessageClosed;

        /// <summary>
        /// Shared by all dialogs: false until the main window first changes state, then true for
        /// the rest of the run. From then on, new dialogs get the main window as Owner and stop
        /// hooking StateChanged.
        /// </summary>
        private static bool mainWindowShown;

        private readonly ICommand closeCommand;
        /// <summary>
        /// Stays None when the window is closed by its own title-bar button or by the Close button,
        /// whose command parameter is None.
        /// </summary>
        private MessageBoxResult dialogResult = MessageBoxResult.None;
        private Button okButton;
        private Button cancelButton;
        private Button yesButton;
        private Button noButton;
        private Button closeButton;
        private Button dontShowAgainButton;

        private SoldeNiaDialog()
        {
            // Makes WPF use the default style keyed on this type, whose template supplies the
            // TopBar part that OnApplyTemplate looks for.
            DefaultStyleKey = typeof(SoldeNiaDialog);
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // The one command behind every button; each button's CommandParameter is its
            // MessageBoxResult, stored before Close so it is already set when ShowDialog returns.
            closeCommand = new RelayCommand<MessageBoxResult>((o) =>
            {
                dialogResult = o;
                Close();
            }, false);
            // Raised on every close, the window's own close button included.
            Closed += (s, e) => MessageClosed?.Invoke(this, Text);

            // A single Close button until GetDialog replaces the set with the one chosen by
            // GetButtons.
            Buttons = new Button[]
            {
                CloseButton
            };

            if (!mainWindowShown)
            {
                // Runs without a null check, so it throws if Application.Current or its MainWindow
                // is null.
                // One static handler, taken off before it is added, so dialogs do not pile up on it.
                Application.Current.MainWindow.StateChanged -= MainWindow_StateChanged;
                Application.Current.MainWindow.StateChanged += MainWindow_StateChanged;
            }
            // Owner is set only once the flag is true, and never on the main window itself; an
            // owned window stays above its owner and is minimized with it.
            if (Application.Current != null && Application.Current.MainWindow != this && mainWindowShown)
            {
                Owner = Application.Current.MainWindow;
            }
        }

        /// <summary>
        /// GetDialog assigns a lazy iterator here, so the buttons are built when the template first
        /// enumerates it; enumerating again gives the same instances because each getter caches its
        /// button.
        /// </summary>
        public IEnumerable<Button> Buttons
        {
            get
            {
                return (IEnumerable<Button>)GetValue(ButtonsProperty);
            }
            set
            {
                SetValue(ButtonsProperty, value);
            }
        }

        /// <summary>
        /// Shares the cancelButton field with LaterButton: whichever getter runs first fixes the
        /// label, so one dialog holds either a Cancel or a Later button.
        /// </summary>
        public Button CancelButton
        {
            get
            {
                if (cancelButton == null)
                {
                    cancelButton = CreateCloseDialogButton("Cancel", false, true, MessageBoxResult.Cancel);
                }
                return cancelButton;
            }
        }

        /// <summary>
        /// IsDefault, so Enter presses it, and its result is None, the same as an untouched
        /// dialogResult.
        /// </summary>
        public Button CloseButton
        {
            get
            {
                if (closeButton == null)
                {
                    closeButton = CreateCloseDialogButton("Close", true, false, MessageBoxResult.None);
                }
                return closeButton;
            }
        }

        public ICommand CloseCommand
        {
            get
            {
                return closeCommand;
            }
        }

        /// <summary>
        /// Returns Cancel, like Cancel and Later, and is the Escape button in the
        /// YesNoDontShowAgain set.
        /// </summary>
        public Button DontShowAgainButton
        {
            get
            {
                if (dontShowAgainButton == null)
                {
                    dontShowAgainButton = CreateCloseDialogButton("Don't show again", false, true, MessageBoxResult.Cancel);
                }
                return dontShowAgainButton;
            }
        }

        public Button LaterButton
        {
            get
            {
                if (cancelButton == null)
                {
                    cancelButton = CreateCloseDialogButton("Later", false, true, MessageBoxResult.Cancel);
                }
                return cancelButton;
            }
        }

        public Button NoButton
        {
            get
            {
                if (noButton == null)
                {
                    noButton = CreateCloseDialogButton("No", false, true, MessageBoxResult.No);
                }
                return noButton;
            }
        }

        public Button OkButton
        {
            get
            {
                if (okButton == null)
                {
                    okButton = CreateCloseDialogButton("OK", true, false, MessageBoxResult.OK);
                }
                return okButton;
            }
        }

        public bool ShowInputBox
        {
            get
            {
                return (bool)GetValue(ShowInputBoxProperty);
            }
            set
            {
                SetValue(ShowInputBoxProperty, value);
            }
        }

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        public string UserInput
        {
            get
            {
                return (string)GetValue(UserInputProperty);
            }
            set
            {
                SetValue(UserInputProperty, value);
            }
        }

        public Button YesButton
        {
            get
            {
                if (yesButton == null)
                {
                    yesButton = CreateCloseDialogButton("Yes", true, false, MessageBoxResult.Yes);
                }
                return yesButton;
            }
        }

        public static MessageBoxResult Show(string text, string title, MessageBoxButton buttons)
        {
            return Show(text, title, (int)buttons);
        }

        public static MessageBoxResult Show(string text, string title, SoldeNiaMessageBoxButtons buttons)
        {
            return Show(text, title, (int)buttons);
        }

        /// <summary>
        /// Returns OK without showing anything when there is no loaded main window, so callers on
        /// this path carry on as if the user had confirmed.
        /// </summary>
        public static MessageBoxResult Show(string text, string title, int buttons)
        {
            if (Application.Current?.MainWindow?.IsLoaded != true)
            {
                return MessageBoxResult.OK;
            }

            SoldeNiaDialog dlg = GetDialog(text, title, buttons);

            // The window opens modeless and control returns at once, so the result read back is
            // what dialogResult holds at that moment, which is still None.
            return Show(dlg);
        }

        public static MessageBoxResult ShowDialog(string text, string title, MessageBoxButton buttons)
        {
            return ShowDialog(text, title, (int)buttons);
        }

        public static MessageBoxResult ShowDialog(string text, string title, SoldeNiaMessageBoxButtons buttons)
        {
            return ShowDialog(text, title, (int)buttons);
        }

        public static MessageBoxResult ShowDialog(string text, string title, int buttons)
        {
            if (Application.Current?.MainWindow?.IsLoaded != true)
            {
                return MessageBoxResult.OK;
            }

            SoldeNiaDialog dlg = GetDialog(text, title, buttons);

            // Blocks until the window closes, then returns the clicked button's result, or None if
            // the window was closed another way.
            return ShowDialog(dlg);
        }

        public static MessageBoxResult ShowInputDialog(string title, MessageBoxButton buttons, out string text)
        {
            return ShowInputDialog(title, (int)buttons, out text);
        }

        public static MessageBoxResult ShowInputDialog(string title, SoldeNiaMessageBoxButtons buttons, out string text)
        {
            return ShowInputDialog(title, (int)buttons, out text);
        }

        public static MessageBoxResult ShowInputDialog(string title, int buttons, out string text)
        {
            text = string.Empty;

            if (Application.Current?.MainWindow?.IsLoaded != true)
            {
                return MessageBoxResult.Cancel;
            }

            // The text is the fixed key UserInput. That is the value MessageClosed passes on
            // close, and the entry SoldeNiaDialogService adds to its list of open messages.
            SoldeNiaDialog dlg = GetDialog("UserInput", title, buttons);
            dlg.ShowInputBox = true;

            var result = ShowDialog(dlg);
            // Read after the modal window closes, whichever button closed it, so a Cancel still
            // hands back whatever was typed.
            text = dlg.UserInput;
            return result;
        }

        public override void OnApplyTemplate()
        {
            // The drag handle is optional: a template without a Rectangle named TopBar gives a
            // window that cannot be dragged this way.
            if (GetTemplateChild("TopBar") is Rectangle topBar)
            {
                topBar.MouseDown += (s, e) =>
                {
                    // DragMove is called only while the left button is down, because WPF's
                    // DragMove throws otherwise.
                    if (e.LeftButton == MouseButtonState.Pressed)
                    {
                        DragMove();
                    }
                };
            }

            base.OnApplyTemplate();
        }

        /// <summary>
        /// Maps the code to buttons in display order; a code that matches none of the branches
        /// yields an empty set and leaves the dialog with no buttons. As an iterator, this runs
        /// only when Buttons is enumerated.
        /// </summary>
        private static IEnumerable<Button> GetButtons(SoldeNiaDialog owner, int button)
        {
            if (button == (int)MessageBoxButton.OK)
            {
                yield return owner.OkButton;
            }
            else if (button == (int)MessageBoxButton.OKCancel)
            {
                yield return owner.OkButton;
                yield return owner.CancelButton;
            }
            else if (button == (int)SoldeNiaMessageBoxButtons.YesNoDontShowAgain)
            {
                yield return owner.YesButton;
                yield return owner.NoButton;
                yield return owner.DontShowAgainButton;
            }
            else if (button == (int)MessageBoxButton.YesNo)
            {
                yield return owner.YesButton;
                yield return owner.NoButton;
            }
            else if (button == (int)MessageBoxButton.YesNoCancel)
            {
                yield return owner.YesButton;
                yield return owner.NoButton;
                yield return owner.CancelButton;
            }
            else if (button == (int)SoldeNiaMessageBoxButtons.YesNoLater)
            {
                yield return owner.YesButton;
                yield return owner.NoButton;
                yield return owner.LaterButton;
            }
        }

        private static SoldeNiaDialog GetDialog(string text, string title, int buttons)
        {
            // Built before GetButtons is called, so the buttons are made on this instance and
            // bound to its own closeCommand.
            SoldeNiaDialog dlg = new SoldeNiaDialog { Title = title, Text = text };
            dlg.Buttons = GetButtons(dlg, buttons);

            return dlg;
        }

        private static MessageBoxResult Show(SoldeNiaDialog dlg)
        {
            dlg.Show();
            return dlg.dialogResult;
        }

        private static MessageBoxResult ShowDialog(SoldeNiaDialog dlg)
        {
            dlg.ShowDialog();
            return dlg.dialogResult;
        }

        /// <summary>
        /// isDefault makes Enter press the button and isCancel makes Escape press it; the margin
        /// gives each button a 4-unit gap on its left.
        /// </summary>
        private Button CreateCloseDialogButton(string content, bool isDefault, bool isCancel, MessageBoxResult result)
        {
            Button closeButton = new Button();
            closeButton.Content = content;
            closeButton.Command = CloseCommand;
            closeButton.CommandParameter = result;
            closeButton.IsDefault = isDefault;
            closeButton.IsCancel = isCancel;
            closeButton.MinHeight = 21d;
            closeButton.MinWidth = 65d;
            closeButton.Margin = new Thickness(4, 0, 0, 0);

            return closeButton;
        }

        /// <summary>
        /// Sets the shared flag and unhooks itself, so it runs once; dialogs made afterwards skip
        /// the hook because the flag is already true.
        /// </summary>
        private static void MainWindow_StateChanged(object sender, EventArgs e)
        {
            mainWindowShown = true;
            Application.Current.MainWindow.StateChanged -= MainWindow_StateChanged;
        }
    }
}
