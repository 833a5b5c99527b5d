namespace SymeBex.Messaging.Services
{
    using SymeBex.Command;
    using SymeBex.Messaging.Interfaces;
    using SymeBex.Settings.Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class XMLHelpService : IHelpService
    {
        private ISettingsService settings;
        private RelayCommand<string> getCmd;

        /// <summary>
        /// Initializes a new instance of the <see cref="XMLHelpService"/> class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public XMLHelpService(ISettingsService settings)
        {
            this.settings = settings;
        }

        /// <summary>
        /// Occurs when [source changed].
        /// </summary>
        public event EventHandler<HelpEventArgs> SourceChanged;

        /// <summary>
        /// The help dictionary
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> helpDictionary = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>
        /// Gets the get help command.
        /// </summary>
        /// <value>The get help command.</value>
        public RelayCommand<string> GetHelpCmd
        {
            get
            {
                // Created once on first access and then reused, so bindings see the same command
                // instance.
                return getCmd ?? (getCmd = new RelayCommand<string>((e) =>
                {
                    this.GetHelp(e);
                }));
            }
        }

        /// <summary>
        /// Gets the help.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <exception cref="System.NotImplementedException">Control HelpKey must be set.
        /// ie. HelpKey="InitializeVideo"</exception>
        public void GetHelp(string entry)
        {
            // An empty key throws, so a control without HelpKey fails loudly instead of showing
            // blank help.
            if (entry == null || entry == "")
            {
                throw new NotImplementedException("Control HelpKey must be set.\nie. HelpKey=\"InitializeVideo\"");
            }

            // The cleaned key is used both for the store and for the cache, so "Init Video" and
            // "InitVideo" share one entry.
            entry = Validate(entry);

            // Attributes already cached are not overwritten, so later changes in the store are not
            // picked up for known keys.
            foreach (var attr in settings.Load(entry, true).Attributes)
            {
                if (!helpDictionary.Keys.Contains(entry))
                {
                    helpDictionary.Add(entry, new Dictionary<string, string>());
                }
                if (!helpDictionary[entry].ContainsKey(attr.Key))
                {
                    helpDictionary[entry].Add(attr.Key, attr.Value);
                }
            }

            // Reached when the store returned no attributes. A placeholder is saved to the store
            // so the entry can be filled in later, and it is also cached for this session.
            if (!helpDictionary.ContainsKey(entry))
            {
                settings.Update(entry, "", new Dictionary<string, string>()
                {
                    { "title", "Entry does not exist." },
                    { "info", "Entry does not exist." }
                });
                helpDictionary.Add(entry, new Dictionary<string, string>());
                helpDictionary[entry].Add("title", "Entry does not exist.");
                helpDictionary[entry].Add("info", "Entry does not exist.");
            }

            // Throws KeyNotFoundException if a stored entry lacks a "title" or "info" attribute.
            string title = helpDictionary[entry]["title"];
            string info = helpDictionary[entry]["info"];

            OnSourceChanged(title, info);
        }

        /// <summary>
        /// Raises the <see cref="SourceChanged" /> event.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="info">The information.</param>
        private void OnSourceChanged(string title, string info)
        {
            if (SourceChanged != null)
            {
                SourceChanged(this, new HelpEventArgs(title, info));
            }
        }

        /// <summary>
        /// Validates the specified entry by removing special characters and white space.
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns>System.String.</returns>
        private string Validate(string entry)
        {
            // Removes spaces, '&', '/' and '\'. Other characters pass through unchanged.
            return entry.Replace(" ", "").Replace("&", "").Replace("/", "").Replace(@"\", "");
        }
    }
}
