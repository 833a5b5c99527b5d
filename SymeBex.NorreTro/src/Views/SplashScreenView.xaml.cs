/*
 * Shows the splash view model's status with a EULA notice, and fades out before closing. The first
 * close request is cancelled and starts the FadeOut storyboard. When it completes,
 * Storyboard_Completed sets a flag and closes again, and that second close goes through. Each
 * Closing call, including the cancelled one, also unsubscribes the view model from trace messages.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Media.Animation;
using DravaFen.ViewModels;

namespace SymeBex.NorreTro.Views
{
    /// <summary>
    /// Interaction logic for SplashScreenView.xaml
    /// </summary>
    public partial class SplashScreenView : Window
    {
        private readonly Storyboard closeStoryBoard;
        private bool closeStoryBoardCompleted;

        public string EulaLink { get; private set; } = "Disclaimer: By using SoldeNia software, you are bound to the terms in the EULA. \nPlease click here to read more.";

        public bool IsEulaFound { get; private set; } = false;

        public SplashScreenView()
        {
            InitializeComponent();
            this.DataContext = new SplashScreenViewModel();
            // FindResource throws if FadeOut is missing, and the as-cast yields null if the
            // resource is not a Storyboard.
            this.closeStoryBoard = this.FindResource("FadeOut") as Storyboard;

            // This is set only here, at construction, and raises no change notification.
            this.IsEulaFound = File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\EULA.txt");
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            this.closeStoryBoardCompleted = true;
            this.Close();
        }

        private void TextBlock_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The file is checked again at click time, so a EULA removed since startup is not
            // opened.
            if (File.Exists(AppDomain.CurrentDomain.BaseDirectory + "\\EULA.txt"))
            {
                Process.Start("notepad.exe", AppDomain.CurrentDomain.BaseDirectory + "\\EULA.txt");
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The flag is still false on the first close, so the close is cancelled while the fade
            // runs; the second close, made after completion, is let through.
            if (!this.closeStoryBoardCompleted)
            {
                this.closeStoryBoard.Begin();
                e.Cancel = true;
            }

            var vm = this.DataContext as SplashScreenViewModel;
            vm?.Close();
        }
    }
}
