using System;

namespace SymeBex.Messaging.Services
{
    /// <summary>
    /// HelpEvent to notify views of help information to display
    /// </summary>
    public class HelpEventArgs : EventArgs
    {
        /// <summary>
        /// Passing title here overwrites the "Help" initializer, even when title is null.
        /// </summary>
        public HelpEventArgs(string title, string info)
        {
            Title = title;
            Info = info;
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; set; } = "Help";

        /// <summary>
        /// Gets or sets the help information.
        /// </summary>
        /// <value>The help file text.</value>
        public string Info { get; set; }
    }
}
