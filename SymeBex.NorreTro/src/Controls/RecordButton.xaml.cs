/*
 * Code-behind for a record button that carries a help key and a recording state as dependency
 * properties that XAML can set or bind.
 */
#nullable disable
using System.Windows;

namespace SymeBex.NorreTro.Controls
{
    public partial class RecordButton 
    {
        public RecordButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The help key is "Record" unless it is set.
        /// </summary>
        public static readonly DependencyProperty HelpKeyProperty =
            DependencyProperty.Register(nameof(HelpKey), typeof(string), typeof(RecordButton),
                new PropertyMetadata("Record"));

        /// <summary>
        /// A nullable bool with no default, so IsRecording starts as null and can hold three
        /// states: null, true and false.
        /// </summary>
        public static readonly DependencyProperty IsRecordingProperty =
            DependencyProperty.Register(nameof(IsRecording), typeof(bool?), typeof(RecordButton));

        public string HelpKey
        {
            get => (string)GetValue(HelpKeyProperty);
            set => SetValue(HelpKeyProperty, value);
        }

        public bool? IsRecording
        {
            get => (bool?)GetValue(IsRecordingProperty);
            set => SetValue(IsRecordingProperty, value);
        }
    }
}
