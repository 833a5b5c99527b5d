/*
 * Holds one severity filter option: a number, a display name and a checked state. Setters go
 * through MvvmLight's Set, which raises PropertyChanged only when the value changes.
 */
using GalaSoft.MvvmLight;

namespace SymeBex.NorreTro.Models {
    public class SeverityFilterItem : ObservableObject {
        private int value;
        private string name;
        private bool isChecked;
        /// <summary>
        /// Assigns the fields directly, so construction raises no notifications.
        /// </summary>
        public SeverityFilterItem(int val, string name, bool chk) {
            this.value = val;
            this.name = name;
            this.isChecked = chk;
        }
        public int Value { 
            get => value; 
            set => Set(ref this.value, value);
        }
        public string Name {
            get => name;
            set => Set(ref name, value);
        }
        public bool IsChecked {
            get => isChecked;
            set => Set(ref isChecked, value);
        }
    }
}
