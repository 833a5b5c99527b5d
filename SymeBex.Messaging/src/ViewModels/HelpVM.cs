namespace SymeBex.Messaging.ViewModels
{
    using SymeBex.Messaging.Interfaces;
    using SymeBex.Messaging.Services;

    /// <summary>
    /// Help Control View Model
    /// </summary>
    /// <seealso cref="SymeBex.Messaging.ViewModels.ViewModelBase" />
    public class HelpVM : ViewModelBase
    {
        /// <summary>
        /// These must match the property names for change notifications to reach bindings.
        /// </summary>
        public const string TitlePropertyName = "Title";
        public const string InfoPropertyName = "Info";

        /// <summary>
        /// The title
        /// </summary>
        private string title = "Help";
        /// <summary>
        /// The help information
        /// </summary>
        private string info = "Information";

        /// <summary>
        /// The help service
        /// </summary>
        private IHelpService helpService;

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpVM" /> class.
        /// </summary>
        /// <param name="helpService">The help service.</param>
        public HelpVM(IHelpService helpService)
        {
            this.helpService = helpService;
            // Subscribes for the life of the service and never unsubscribes, so the service keeps
            // this view model alive.
            helpService.SourceChanged += helpService_SourceChanged;
        }

        /// <summary>
        /// Handles the SourceChanged event of the helpService control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="HelpEventArgs"/> instance containing the event data.</param>
        private void helpService_SourceChanged(object sender, HelpEventArgs e)
        {
            Title = e.Title;
            Info = e.Info;
        }

        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                // Set raises property change notifications for bindings, using the property name
                // passed in.
                Set<string>(TitlePropertyName, ref title, value);
            }
        }

        public string Info
        {
            get
            {
                return info;
            }

            set
            {
                Set<string>(InfoPropertyName, ref info, value);
            }
        }
    }
}
