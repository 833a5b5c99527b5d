using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using SymeBex.Command;
using SymeBex.Messaging.Interfaces;
using SymeBex.Messaging.Models;
using SymeBex.Settings.Interfaces;

namespace SymeBex.Messaging.Services
{
    /// <summary>
    /// Provides methods for getting help from xml file.
    /// </summary>
    public class XMLHelpService : IHelpService, INotifier
    {
        private ISettingsService settings;
        private Dictionary<string, Dictionary<string, string>> helpDictionary = new Dictionary<string, Dictionary<string, string>>();
        private RelayCommand<string> getCmd;

        /// <summary>
        /// Initializes a new instance of the <see cref="XMLHelpService"/> class.
        /// </summary>
        /// <param name="settings">The settings.</param>
        public XMLHelpService(ISettingsService settings)
        {
            this.settings = settings;
            // Registering in the constructor makes every Notify raised here go to MessageIOC, and
            // the router keeps a reference to this instance.
            MessageRouter.Instance.Add(this);
        }

        /// <summary>
        /// Occurs when [source changed].
        /// </summary>
        public event EventHandler<HelpEventArgs> SourceChanged;

        /// <summary>
        /// Occurs when [notify].
        /// </summary>
        public event EventHandler<NotifyEventArgs> Notify;

        /// <summary>
        /// Gets the get help cmd.
        /// </summary>
        public RelayCommand<string> GetHelpCmd
        {
            // The command is created on first access and reused afterwards.
            get { return getCmd ?? (getCmd = new RelayCommand<string>((e) => GetHelp(e))); }
        }

        /// <summary>
        /// Gets the specified help entry.
        /// </summary>
        /// <param name="entry">The help entry.</param>
        /// <exception cref="System.NotImplementedException">Control HelpKey must be set.\nie. HelpKey=\"InitializeVideo\"</exception>
        public void GetHelp(string entry)
        {
            // Only null and empty are rejected here. A key of only spaces passes and is emptied by
            // Validate.
            if (entry == null || entry == "")
            {
                throw new NotImplementedException("Control HelpKey must be set.\nie. HelpKey=\"InitializeVideo\"");
            }

            // Cache and settings use the stripped key, so "Init Video" and "InitVideo" share one
            // entry.
            entry = Validate(entry);

            var settingInfo = settings.Load(entry, true);

            // The first cached value per attribute wins, and later loads never overwrite it.
            foreach (var attribute in settingInfo.Attributes)
            {
                // The entry is created inside the loop, so an entry without attributes gets no key
                // here and falls through to the placeholder below.
                if (!helpDictionary.Keys.Contains(entry))
                {
                    helpDictionary.Add(entry, new Dictionary<string, string>());
                }

                if (!helpDictionary[entry].ContainsKey(attribute.Key))
                {
                    helpDictionary[entry].Add(attribute.Key, attribute.Value);
                }
            }

            // A placeholder with empty value and fixed title and info is written to settings and
            // cached, so later lookups find it.
            if (!helpDictionary.ContainsKey(entry))
            {
                settings.Update(
                    entry,
                    "",
                    new Dictionary<string, string>
                    {
                        { "title", "Entry does not exist." },
                        { "info", "Entry does not exist." }
                    });

                helpDictionary.Add(entry, new Dictionary<string, string>());
                helpDictionary[entry].Add("title", "Entry does not exist.");
                helpDictionary[entry].Add("info", "Entry does not exist.");
            }

            // This throws KeyNotFoundException if the entry has attributes but no "title" or
            // "info". Keys are case-sensitive.
            var title = helpDictionary[entry]["title"];
            var info = helpDictionary[entry]["info"];
            var helpEA = new HelpEventArgs(title, info);

            // SourceChanged fires before Notify. The args travel as Data, so MessageIOC passes the
            // HelpEventArgs object.
            OnSourceChanged(helpEA);
            OnNotify(new NotifyEventArgs(helpEA, MessageTypes.Help));
        }

        /// <summary>
        /// Called when [source changed].
        /// </summary>
        /// <param name="e">The helpEA arguments.</param>
        private void OnSourceChanged(HelpEventArgs e)
        {
            if (SourceChanged != null)
            {
                SourceChanged(this, e);
            }
        }

        /// <summary>
        /// Validates the specified entry and removes invalid chars (regions, memberfieldinstance etc.). 
        /// </summary>
        /// <param name="entry">The entry.</param>
        /// <returns>entry</returns>
        private string Validate(string entry)
        {
            // Spaces, ampersands and both slash kinds are removed, e.g. "Video / Init" becomes
            // "VideoInit".
            return entry.Replace(" ", "").Replace("&", "").Replace("/", "").Replace("\\", "");
        }

        /// <summary>
        /// Raises the notify event.
        /// </summary>
        /// <param name="e">The arguemnts of the notification.</param>
        public void OnNotify(NotifyEventArgs e)
        {
            if (Notify != null)
            {
                Notify(this, e);
            }
        }
    }
}
