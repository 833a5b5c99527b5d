/*
 * A tree node with observable text, icon and severity, a read-only set of string fields, and an
 * observable list of child nodes for binding in a WPF tree. Value, Icon and Severity raise change
 * notifications through Set only when the new value differs. Fields is set once, in the
 * constructor, and ToString returns Value.
 */
using GalaSoft.MvvmLight;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace SymeBex.NorreTro.Models
{
    public class ApertureTreeViewItem : ObservableObject
    {
        private PathGeometry icon;

        /// <summary>
        ///     Gets the child items.
        /// </summary>
        /// <value> The child items. </value>
        public ObservableCollection<ApertureTreeViewItem> Children { get; } = new ObservableCollection<ApertureTreeViewItem>();

        private int severity;
        /// <summary>
        /// Severity defaults to 0 and fields to null, so Fields is null unless a sequence is
        /// passed.
        /// </summary>
        public ApertureTreeViewItem(string value, PathGeometry icon, int severity = 0, IEnumerable<string> fields = null)
        {
            Value = value;
            Icon = icon;
            Severity = severity;
            Fields = fields;
        }


        public PathGeometry Icon { get => icon; set => Set(ref icon, value); }
        public int Severity { get => severity; set => Set(ref severity, value); }
        public IEnumerable<string> Fields { get; }

        private string val;
        public string Value
        {
            get
            { return val; }
            set { Set(ref val, value); }
        }

        /// <summary>
        ///     Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns> </returns>
        public override string ToString() => Value;
    }
}
