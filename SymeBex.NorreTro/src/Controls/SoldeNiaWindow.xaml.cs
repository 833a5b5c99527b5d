/*
 * A base window with custom chrome, whose style is keyed to this type and supplies a template
 * whose named parts OnApplyTemplate wires to handlers. The Show* flags and the item lists are
 * dependency properties that hold per-window settings for that template. Title-bar actions run
 * through the standard SystemCommands, bound in the constructor with can-execute checks driven by
 * ResizeMode. Pinning keeps a plain field raised through INotifyPropertyChanged and copies it into
 * Topmost. Messages leave through the Notify event; the window registers with the MessageRouter
 * and subscribes to the AppearanceManager on construction, dropping that subscription in OnClosed.
 */
using GalaSoft.MvvmLight.CommandWpf;
using SoldeNia.Core.Desktop.IOC;
using SymeBex.Diagnostics;
using SymeBex.Enums;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;
using SymeBex.Settings.Interfaces;
using SymeBex.NorreTro.Presentation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for SoldeNiaWindow.xaml
    /// </summary>
    public class SoldeNiaWindow : Window, INotifier, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for IsPinned. It is a plain field, not a dependency property, so bindings
        /// learn of changes only through PropertyChanged.
        /// </summary>
        bool isPinned;

        /// <summary>
        /// Created on first read of PinCmd and reused afterwards.
        /// </summary>
        RelayCommand pinCmd;

        public SoldeNiaWindow()
        {
            // Hands this window, as an INotifier, to the shared MessageRouter instance; the
            // returned value is discarded.
            _ = MessageRouter.Instance.Add(this);

            // Gives each window its own lists. Without this, every window would share the single
            // List instance stored as the default in the property metadata.
            StatusBarItems = new List<object>();
            AncilliaryItems = new List<object>();

            // Points the window at the style keyed to SoldeNiaWindow, which supplies the template
            // and the named parts looked up in OnApplyTemplate.
            DefaultStyleKey = typeof(SoldeNiaWindow);

            // Each binding pairs a SystemCommands command with its handler; maximize, minimize and
            // restore also get a can-execute check, so controls bound to those commands disable
            // themselves when ResizeMode forbids the action.
            CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, OnCloseWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, OnMaximizeWindow, OnCanResizeWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, OnMinimizeWindow, OnCanMinimizeWindow));
            CommandBindings.Add(new CommandBinding(SystemCommands.RestoreWindowCommand, OnRestoreWindow, OnCanResizeWindow));

            // The handler is removed in OnClosed so the appearance manager's event does not keep a
            // reference to a closed window.
            AppearanceManager.Current.PropertyChanged += OnAppearanceManagerPropertyChanged;
        }

        /// <summary>
        /// This one List object is the shared default for every instance; the constructor replaces
        /// it per window.
        /// </summary>
        public static readonly DependencyProperty AncilliaryItemsProperty = DependencyProperty.Register("AncilliaryItems", typeof(IList), typeof(SoldeNiaWindow), new PropertyMetadata(new List<object>()));

        /// <summary>
        /// The default is the name of the MSIX enum member, stored as a string.
        /// </summary>
        public static readonly DependencyProperty DeploymentEnvironmentProperty = DependencyProperty.Register("DeploymentEnvironment", typeof(string), typeof(SoldeNiaWindow), new PropertyMetadata(DeploymentEnvironments.MSIX.ToString()));

        /// <summary>
        /// Defaults to true
        /// </summary>
        public static readonly DependencyProperty ShowCloseProperty = DependencyProperty.Register("ShowClose", typeof(bool), typeof(SoldeNiaWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowDVRHelpProperty = DependencyProperty.Register("ShowDVRHelp", typeof(bool), typeof(SoldeNiaWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowHelpProperty = DependencyProperty.Register("ShowHelp", typeof(bool), typeof(SoldeNiaWindow), new PropertyMetadata(false));

        /// <summary>
        /// Defaults to true
        /// </summary>
        public static readonly DependencyProperty ShowMinProperty = DependencyProperty.Register("ShowMin", typeof(bool), typeof(SoldeNiaWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowOverlayHelpProperty = DependencyProperty.Register("ShowOverlayHelp", typeof(bool), typeof(SoldeNiaWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowPinProperty = DependencyProperty.Register("ShowPin", typeof(bool), typeof(SoldeNiaWindow), new PropertyMetadata(false));

        /// <summary>
        /// Defaults to true
        /// </summary>
        public static readonly DependencyProperty ShowRestoreProperty = DependencyProperty.Register("ShowRestore", typeof(bool), typeof(SoldeNiaWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowSendRequestProperty = DependencyProperty.Register("ShowSendRequest", typeof(bool), typeof(SoldeNiaWindow), new PropertyMetadata(false));

        /// <summary>
        /// Set to true to show the status bar
        /// </summary>
        public static readonly DependencyProperty ShowStatusBarProperty = DependencyProperty.Register("ShowStatusBar", typeof(bool), typeof(SoldeNiaWindow));

        /// <summary>
        /// Defaults to true; set to false to hide the top bar
        /// </summary>
        public static readonly DependencyProperty ShowTopBarProperty = DependencyProperty.Register("ShowTopBar", typeof(bool), typeof(SoldeNiaWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowTutorialsProperty = DependencyProperty.Register("ShowTutorials", typeof(bool), typeof(SoldeNiaWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty ShowUpdateProperty = DependencyProperty.Register("ShowUpdate", typeof(bool), typeof(SoldeNiaWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty StatusBarItemsProperty = DependencyProperty.Register("StatusBarItems", typeof(IList), typeof(SoldeNiaWindow), new PropertyMetadata(new List<object>()));

        /// <summary>
        /// The StatusBar DockPanel has no default, so it is null unless set.
        /// </summary>
        public static readonly DependencyProperty StatusBarProperty = DependencyProperty.Register("StatusBar", typeof(DockPanel), typeof(SoldeNiaWindow));

        /// <summary>
        /// Raised only through OnNotify.
        /// </summary>
        public event EventHandler<NotifyEventArgs> Notify;

        public event PropertyChangedEventHandler PropertyChanged;

        public IList AncilliaryItems { get => (IList)GetValue(AncilliaryItemsProperty); set => SetValue(AncilliaryItemsProperty, value); }

        /// <summary>
        /// Looked up on each read; it is null before the template is applied or when the template
        /// has no ItemsControl of that name.
        /// </summary>
        public ItemsControl AncilliaryItemsContainer { get => GetTemplateChild("AncilliaryItemsContainer") as ItemsControl; }

        public string DeploymentEnvironment
        {
            get
            {
                return (string)GetValue(DeploymentEnvironmentProperty);
            }
            set
            {
                SetValue(DeploymentEnvironmentProperty, value);
            }
        }

        /// <summary>
        /// Repeated sets of the same value return early, so PropertyChanged fires only on a real
        /// change.
        /// </summary>
        public bool IsPinned
        {
            get => isPinned;

            set
            {
                if (isPinned == value)
                {
                    return;
                }

                isPinned = value;

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsPinned"));
            }
        }

        /// <summary>
        /// Toggles IsPinned and then copies the new field value into Topmost, so a pinned window
        /// stays above others and an unpinned one does not.
        /// </summary>
        public RelayCommand PinCmd => pinCmd ?? (pinCmd = new RelayCommand(() => { IsPinned = !IsPinned; Topmost = isPinned; }));

        public bool ShowClose { get => (bool)GetValue(ShowCloseProperty); set => SetValue(ShowCloseProperty, value); }

        public bool ShowDVRHelp { get => (bool)GetValue(ShowDVRHelpProperty); set => SetValue(ShowDVRHelpProperty, value); }

        public bool ShowHelp { get => (bool)GetValue(ShowHelpProperty); set => SetValue(ShowHelpProperty, value); }

        public bool ShowMin { get => (bool)GetValue(ShowMinProperty); set => SetValue(ShowMinProperty, value); }

        public bool ShowOverlayHelp { get => (bool)GetValue(ShowOverlayHelpProperty); set => SetValue(ShowOverlayHelpProperty, value); }

        public bool ShowPin { get => (bool)GetValue(ShowPinProperty); set => SetValue(ShowPinProperty, value); }

        public bool ShowRestore { get => (bool)GetValue(ShowRestoreProperty); set => SetValue(ShowRestoreProperty, value); }

        public bool ShowSendRequest { get => (bool)GetValue(ShowSendRequestProperty); set => SetValue(ShowSendRequestProperty, value); }

        public bool ShowStatusBar { get => (bool)GetValue(ShowStatusBarProperty); set => SetValue(ShowStatusBarProperty, value); }

        public bool ShowTopBar { get => (bool)GetValue(ShowTopBarProperty); set => SetValue(ShowTopBarProperty, value); }

        public bool ShowTutorials { get => (bool)GetValue(ShowTutorialsProperty); set => SetValue(ShowTutorialsProperty, value); }

        public bool ShowUpdate { get => (bool)GetValue(ShowUpdateProperty); set => SetValue(ShowUpdateProperty, value); }

        public DockPanel StatusBar { get => (DockPanel)GetValue(StatusBarProperty); set => SetValue(StatusBarProperty, value); }

        public IList StatusBarItems { get => (IList)GetValue(StatusBarItemsProperty); set => SetValue(StatusBarItemsProperty, value); }

        /// <summary>
        /// Registers T as its own implementation on first use, then resolves it. T must therefore
        /// be a class SimpleIoc can construct, and later calls get the same default instance back.
        /// </summary>
        public T GetInstance<T>() where T : class
        {
            if (!SimpleIoc.Default.IsRegistered<T>())
            {
                _ = SimpleIoc.Default.Register<T>();
            }

            return SimpleIoc.Default.GetInstance<T>();
        }

        /// <summary>
        /// The `is` pattern skips any part that is missing or of another type, so a template may
        /// leave out any of these six parts without failing.
        /// </summary>
        public override void OnApplyTemplate()
        {
            if (GetTemplateChild("SendReqButton") is Button sendReqButton) { sendReqButton.Click += SendRequest_Click; }
            if (GetTemplateChild("HelpButton") is Button helpButton) { helpButton.Click += HelpButton_Click; }
            if (GetTemplateChild("DVRHelp") is TextBlock dvrHelp) { dvrHelp.MouseDown += DvrHelp_MouseDown; }
            if (GetTemplateChild("OverlayHelp") is TextBlock overlayHelp) { overlayHelp.MouseDown += OverlayHelp_MouseDown; }
            if (GetTemplateChild("Tutorials") is TextBlock tutorials) { tutorials.MouseDown += Tutorials_MouseDown; }
            if (GetTemplateChild("TopBar") is Rectangle topBar) { topBar.MouseDown += TopBar_MouseDown; }

            base.OnApplyTemplate();
        }

        protected virtual void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);

            // Removes the handler added in the constructor.
            AppearanceManager.Current.PropertyChanged -= OnAppearanceManagerPropertyChanged;
        }

        /// <summary>
        /// The message type defaults to Informational; with no subscriber, nothing happens.
        /// </summary>
        protected void OnNotify(string message, MessageTypes messageType = MessageTypes.Informational)
        {
            Notify?.Invoke(this, new NotifyEventArgs(message, messageType));
        }

        /// <summary>
        /// Empty hooks; a derived window can override them to act on the matching help link or
        /// button.
        /// </summary>
        protected virtual void OpenDVRHelp()
        {
        }

        protected virtual void OpenHelp()
        {
        }

        [Obsolete("The DVR+O Overlay manual is all in one file now")]
        protected virtual void OpenOverlayHelp()
        {
        }

        protected virtual void OpenTutorials()
        {
        }

        private void DvrHelp_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OpenDVRHelp();
        }

        private void HelpButton_Click(object sender, RoutedEventArgs e)
        {
            OpenHelp();
        }

        /// <summary>
        /// Maximized goes to Normal; Normal or Minimized goes to Maximized.
        /// </summary>
        private void Maximize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState == WindowState.Maximized ? WindowState.Normal : WindowState.Maximized;
        }

        private void Minimize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void OnAppearanceManagerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Only NoResize blocks minimizing; CanMinimize, CanResize and CanResizeWithGrip all allow
        /// it.
        /// </summary>
        private void OnCanMinimizeWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ResizeMode != ResizeMode.NoResize;
        }

        /// <summary>
        /// Maximize and restore need full resizing: CanMinimize and NoResize both disable them.
        /// </summary>
        private void OnCanResizeWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = ResizeMode == ResizeMode.CanResize || ResizeMode == ResizeMode.CanResizeWithGrip;
        }

        private void OnCloseWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.CloseWindow(this);
        }

        private void OnMaximizeWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MaximizeWindow(this);
        }

        private void OnMinimizeWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(this);
        }

        private void OnRestoreWindow(object target, ExecutedRoutedEventArgs e)
        {
            SystemCommands.RestoreWindow(this);
        }

        private void OverlayHelp_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OpenOverlayHelp();
        }

        /// <summary>
        /// Resolves the ISettingsService registered under the key "config" and passes it to a new
        /// SubmitRequestDialog.
        /// </summary>
        private void SendRequest_Click(object sender, RoutedEventArgs e)
        {
            SubmitRequestDialog dialog = new SubmitRequestDialog(SimpleIoc.Default.GetInstance<ISettingsService>("config"));

            dialog = null;
        }

        /// <summary>
        /// DragMove throws unless the left button is down, which is why other buttons return first.
        /// </summary>
        private void TopBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            // DragMove returns once the button is released, so the double-click check runs after
            // the drag ends.
            DragMove();

            // A double-click toggles the state: Normal becomes Maximized, while Maximized or
            // Minimized becomes Normal.
            if (e.ClickCount == 2)
            {
                if (WindowState == WindowState.Normal)
                {
                    WindowState = WindowState.Maximized;
                }
                else
                {
                    WindowState = WindowState.Normal;
                }
            }
        }

        private void Tutorials_MouseDown(object sender, MouseButtonEventArgs e)
        {
            OpenTutorials();
        }
    }
}
