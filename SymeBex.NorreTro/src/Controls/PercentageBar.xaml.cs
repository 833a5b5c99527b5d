/*
 * A user control that holds a minimum, a maximum, a percentage and a title. Max, Min and
 * Percentage are dependency properties, so they can be set by bindings and styles. Title is a
 * plain field. Percentage and Title also raise INotifyPropertyChanged, so listeners watching this
 * object see changes made through their setters.
 */
#nullable disable
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls
{
    public partial class PercentageBar : UserControl, INotifyPropertyChanged
    {
        private string title;

        public PercentageBar()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Max defaults to 100 and Min to 0, so an unconfigured bar has the range 0 to 100.
        /// </summary>
        public static readonly DependencyProperty MaxProperty = 
            DependencyProperty.Register(nameof(Max), typeof(int), typeof(PercentageBar), new(100));

        public static readonly DependencyProperty MinProperty = 
            DependencyProperty.Register(nameof(Min), typeof(int), typeof(PercentageBar), new(0));

        /// <summary>
        /// Percentage starts at 0.
        /// </summary>
        public static readonly DependencyProperty PercentageProperty = 
            DependencyProperty.Register(nameof(Percentage), typeof(double), typeof(PercentageBar), new(0D));

        public event PropertyChangedEventHandler PropertyChanged;

        public int Max
        {
            get => (int)GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }

        public int Min
        {
            get => (int)GetValue(MinProperty);
            set => SetValue(MinProperty, value);
        }

        public double Percentage
        {
            get => (double)GetValue(PercentageProperty);
            // Equal values return early, so setting 40 twice raises PropertyChanged once. Bindings
            // and animations call SetValue directly and skip this setter, so changes made that way
            // raise no PropertyChanged.
            set
            {
                if (Percentage == value)
                    return;

                SetValue(PercentageProperty, value);

                OnPropertyChanged(nameof(Percentage));
            }
        }

        /// <summary>
        /// Title is not a dependency property, so it cannot be the target of a binding. It starts
        /// null and notifies listeners only when the value really changes.
        /// </summary>
        public string Title
        {
            get => title;
            set
            {
                if (title != value)
                {
                    title = value;
                    OnPropertyChanged(nameof(Title));
                }
            }
        }

        private void OnPropertyChanged(
            string propertyName) 
        {
            PropertyChanged?.Invoke(this,new PropertyChangedEventArgs(propertyName));
        }
    }
}
