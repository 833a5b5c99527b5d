/*
 * Holds the display state of one blade: brushes, angle, icon, closed percentage and selection. It
 * turns a mouse click, bound to BladeClickedCommand, into the BladeClicked event for its owner.
 * Only ClosedPercent, Icon and IsSelected raise PropertyChanged. The brushes, Angle, Name,
 * NumberOfBlades and StrokeThickness do not, so changing them after the view has bound will not
 * refresh it.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.CommandWpf;

namespace SymeBex.NorreTro.ViewModels
{
    public class ApertureBladeVM : INotifyPropertyChanged
    {
        public event EventHandler BladeClicked;
        public event PropertyChangedEventHandler PropertyChanged;

        RelayCommand<MouseButtonEventArgs> bladeClickedCommand;
        public double Angle { get; set; }

        public RelayCommand<MouseButtonEventArgs> BladeClickedCommand
        {
            get
            {
                // Built on first access and reused afterwards. The handler marks the mouse event
                // handled, so it stops routing to parent elements once the blade has reported the
                // click.
                return bladeClickedCommand ?? (bladeClickedCommand = new RelayCommand<MouseButtonEventArgs>(
                    e => {
                        BladeClicked?.Invoke(this, EventArgs.Empty);
                        e.Handled = true;
                    }));
            }
        }

        double closedPercent;
        public double ClosedPercent
        {
            get => closedPercent;
            set
            {
                // Setting the same value again raises no notification; the comparison is exact
                // double equality.
                if (closedPercent == value) return;
                closedPercent = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ClosedPercent)));
            }
        }
        /// <summary>
        /// These defaults are the shared system brushes, which are frozen, so they can be replaced
        /// but not modified in place.
        /// </summary>
        public Brush Fill { get; set; } = Brushes.DodgerBlue;
        public Brush Foreground { get; set; } = Brushes.White;
        public Brush HoverFill { get; set; } = Brushes.DeepSkyBlue;
        public Brush HoverStroke { get; set; } = Brushes.White;
        public Brush Stroke { get; set; } = Brushes.White;
        public double StrokeThickness {get; set; } = 1.0d;


        PathGeometry icon;
        public PathGeometry Icon
        {
            get => icon;
            set
            {
                // PathGeometry is compared by reference, so a new geometry with identical figures
                // still raises a notification.
                if (icon == value) return;
                icon = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Icon)));
            }
        }


        bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value) return;
                isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }

        public string Name { get; set; }
        public int NumberOfBlades { get; set; }
    }
}
