/*
 * Eases an inner range control named progress toward each new Value instead of letting it jump.
 * The static change callback forwards to the instance method, which builds and starts a new 150 ms
 * storyboard for every change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace SymeBex.NorreTro.Controls
{
    /// <summary>
    /// Interaction logic for AnimatedProgressBar.xaml
    /// </summary>
    public partial class AnimatedProgressBar : UserControl
    {
        public AnimatedProgressBar()
        {
            InitializeComponent();
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(AnimatedProgressBar), new PropertyMetadata(0.0, ValueChanged));

        public static void ValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var bar = (AnimatedProgressBar)sender;
            bar.ValueChanged();
        }

        private void ValueChanged()
        {
            // Only To is set, so each animation starts from the bar's current animated value. If a
            // change to 80 is still running when 50 arrives, the bar turns toward 50 from wherever
            // it has reached.
            var anime = new DoubleAnimation();
            anime.To = Value;
            anime.Duration = TimeSpan.FromMilliseconds(150);
            Storyboard.SetTarget(anime, progress);
            Storyboard.SetTargetProperty(anime, new PropertyPath(System.Windows.Controls.Primitives.RangeBase.ValueProperty));
            var story = new Storyboard();
            story.Children.Add(anime);
            story.Begin();
        }
    }
}
