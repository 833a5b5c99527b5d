/*
 * A tab item that adds one bindable flag, IsBlackBoxRecording, as a dependency property so styles
 * and bindings can react to it; nothing else is changed from TabItem.
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Controls
{
    public class SoldeNiaBlackBoxTabItem : TabItem
    {
        public SoldeNiaBlackBoxTabItem()
            : base()
        {

        }

        /// <summary>
        /// Registered without metadata, so the flag defaults to false.
        /// </summary>
        public static readonly DependencyProperty IsBlackBoxRecordingProperty =
            DependencyProperty.Register("IsBlackBoxRecording", typeof(bool), typeof(SoldeNiaBlackBoxTabItem));

        public bool IsBlackBoxRecording
        {
            get
            {
                return (bool)GetValue(IsBlackBoxRecordingProperty);
            }
            set
            {
                SetValue(IsBlackBoxRecordingProperty, value);
            }
        }
    }
}
