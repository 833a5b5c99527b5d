using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using SoldeNia.Standard.Extensions;

namespace SymeBex.NorreTro.Controls.Extenders
{
    /// <summary>
    /// Class AutoRefresh.
    /// Implements the <see cref="System.Windows.DependencyObject" />
    /// </summary>
    /// <seealso cref="System.Windows.DependencyObject" />
    internal class AutoRefresh : DependencyObject
    {
        /// <summary>
        /// The get new source
        /// </summary>
        private readonly Func<IEnumerable<string>> getNewSource;

        /// <summary>
        /// The refresh timer
        /// </summary>
        private readonly DispatcherTimer refreshTimer = new DispatcherTimer();

        /// <summary>
        /// The refresh time property
        /// </summary>
        public static readonly DependencyProperty RefreshTimeProperty = DependencyProperty.Register("RefreshTime", typeof(int), typeof(AutoRefresh), new PropertyMetadata(5));

        /// <summary>
        /// The source
        /// </summary>
        private ObservableCollection<string> source = new ObservableCollection<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoRefresh" /> class.
        /// </summary>
        /// <param name="getNewSource">Gives the current items; called on each tick.</param>
        public AutoRefresh(Func<IEnumerable<string>> getNewSource)
        {
            this.getNewSource = getNewSource;
            // The interval is read once, here, from RefreshTime's default of 5 seconds. Setting
            // RefreshTime later does not change the running timer.
            refreshTimer.Interval = TimeSpan.FromSeconds(RefreshTime);
            refreshTimer.Tick += this.RefreshTimer_Tick;
            // DispatcherTimer ticks on the dispatcher thread that created it, so the tick can
            // refill Source without marshalling.
            refreshTimer.Start();
        }

        /// <summary>
        /// Gets or sets the refresh time.
        /// </summary>
        /// <value>The refresh time.</value>
        public int RefreshTime
        {
            get => (int)this.GetValue(RefreshTimeProperty);
            set => this.SetValue(RefreshTimeProperty, value);
        }

        /// <summary>
        /// Gets or sets the source.
        /// </summary>
        /// <value>The source.</value>
        public ObservableCollection<string> Source { get => source; set => source = value; }

        /// <summary>
        /// Refreshes the timer tick.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void RefreshTimer_Tick(object sender, EventArgs e)
        {
            // The collection is refilled only when ScrambledEquals reports a difference. It stays
            // the same instance, so views bound to it see the new items.
            IEnumerable<string> newSource = this.getNewSource();
            if (!this.Source.ScrambledEquals(newSource))
            {
                this.Source.Clear();
                foreach (string item in newSource)
                {
                    this.Source.Add(item);
                }
            }
        }
    }
}
