/*
 * A progress bar that turns its Value into an Angle in degrees and animates toward each new value.
 * Every ValueChanged starts a 500 ms animation on Angle; StrokeThickness is only stored for use by
 * the template.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SymeBex.NorreTro.Controls
{
    public class CircularProgressBar : ProgressBar
    {
        #region Public Fields

        public static readonly DependencyProperty AngleProperty =
                    DependencyProperty.Register(nameof(Angle), typeof(double), typeof(CircularProgressBar), new PropertyMetadata(0.0));

        public static readonly DependencyProperty StrokeThicknessProperty =
                    DependencyProperty.Register(nameof(StrokeThickness), typeof(double), typeof(CircularProgressBar), new PropertyMetadata(10.0));

        #endregion Public Fields

        #region Public Constructors

        public CircularProgressBar()
        {
            ValueChanged += CircularProgressBar_ValueChanged;
        }

        #endregion Public Constructors

        #region Public Properties

        public double Angle
        {
            get => (double)GetValue(AngleProperty);
            set => SetValue(AngleProperty, value);
        }

        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }

        #endregion Public Properties

        #region Private Methods

        private void CircularProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            var progressBar = sender as CircularProgressBar;
            var before = progressBar.Angle;
            // Value is scaled to just under a full turn, so a full bar stops at 359.999 rather
            // than 360. Example: Maximum 100 and Value 25 give 89.99975.
            var after = (e.NewValue / progressBar.Maximum) * 359.999;
            // Starting from the current Angle, which may be mid-animation, lets rapid updates
            // continue smoothly, because BeginAnimation replaces the animation that is running.
            var animation = new DoubleAnimation(before, after, TimeSpan.FromMilliseconds(500));
            progressBar.BeginAnimation(AngleProperty, animation);
        }

        #endregion Private Methods
    }
}
