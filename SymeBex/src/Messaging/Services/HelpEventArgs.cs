using System;

namespace SymeBex.Messaging.Services
{
    /// <summary>
    /// EventArgs transporting help
    /// </summary>
    public class HelpEventArgs : EventArgs
    {
        /// <summary>
        /// The constructor always overwrites this default, so a null title argument gives null
        /// rather than "Help".
        /// </summary>
        private string title = "Help";

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpEventArgs"/> class.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="info">The info.</param>
        public HelpEventArgs(string title, string info)
        {
            Title = title;
            Info = info;
        }

        /// <summary>
        /// Gets or sets the title of the help.
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Gets or sets the info of the help.
        /// </summary>
        public string Info { get; set; }
    }
}
