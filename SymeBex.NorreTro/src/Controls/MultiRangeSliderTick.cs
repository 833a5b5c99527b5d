/*
 * Describes one tick with a text Description and a numeric Position. Both are stored as dependency
 * properties on a DependencyObject, so they can take part in bindings.
 */
using System.Windows;

namespace SymeBex.NorreTro.Controls;

public class MultiRangeSliderTick : DependencyObject
{
    #region Dependency Properties

    /// <summary>
    /// Registered as an attached property but read and written through the instance wrappers below.
    /// Description defaults to an empty string.
    /// </summary>
    public static readonly DependencyProperty DescriptionProperty = DependencyProperty.RegisterAttached(
        nameof(Description),
        typeof(string),
        typeof(MultiRangeSliderTick),
        new FrameworkPropertyMetadata(
            string.Empty,
            new PropertyChangedCallback(DescriptionChanged)));

    /// <summary>
    /// Position defaults to double.MinValue rather than 0, so a tick whose position was never set
    /// can be told apart from one at zero.
    /// </summary>
    public static readonly DependencyProperty PositionProperty = DependencyProperty.RegisterAttached(
        nameof(Position),
        typeof(double),
        typeof(MultiRangeSliderTick),
        new FrameworkPropertyMetadata(
            double.MinValue,
            new PropertyChangedCallback(PositionChanged)));

    #endregion Dependency Properties

    #region Properties

    public string Description
    {
        get => (string)GetValue(DescriptionProperty);
        set => SetValue(DescriptionProperty, value);
    }

    public double Position
    {
        get => (double)GetValue(PositionProperty);
        set => SetValue(PositionProperty, value);
    }

    #endregion Properties

    #region Methods

    private static void DescriptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    private static void PositionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
    }

    #endregion Methods
}
