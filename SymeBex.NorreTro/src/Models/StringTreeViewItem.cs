using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;

namespace SymeBex.NorreTro.Models
{
    /// <summary>
    /// A tree node holding only a string. Children start empty.
    /// </summary>
    public class StringTreeViewItem : ObservableObject
    {

        /// <summary>
        ///     Gets the child items.
        /// </summary>
        /// <value> The child items. </value>
        public ObservableCollection<StringTreeViewItem> Children { get; } = new ObservableCollection<StringTreeViewItem>();


        public StringTreeViewItem(string value)
        {
            Value = value;

        }

        private string val;
        public string Value
        {
            get
            { return val; }
            // PropertyChanged is raised only when the new string differs from the current one.
            set { Set(ref val, value); }
        }



        /// <summary>
        ///     Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns> </returns>
        public override string ToString() => Value;
    }
}
