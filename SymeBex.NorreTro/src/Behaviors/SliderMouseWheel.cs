using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SymeBex.NorreTro.Behaviors
{
  /// <summary>
  /// The attached Value acts as a wheel divisor. Each notch moves the slider by LargeChange * Delta
  /// / Value.
  /// </summary>
  public class SliderMouseWheel
  {
    public static double GetValue(Slider slider)
    {
      return (double)slider.GetValue(ValueProperty);
    }

    public static void SetValue(Slider slider, double value)
    {
      slider.SetValue(ValueProperty, value);
    }

    // Using a DependencyProperty as the backing store for Value.  This enables animation, styling, binding, etc...
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.RegisterAttached("Value", typeof(double), typeof(SliderMouseWheel), new UIPropertyMetadata(0.0, OnValueChanged));


    /// <summary>
    /// The wheel handler is added when the slider loads and removed when it unloads. Each change
    /// adds another Loaded handler, so it removes the wheel handler first and adds it once.
    /// </summary>
    private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var slider = d as Slider;
      slider.Loaded += (ss, ee) =>
      {
        slider.PreviewMouseWheel -= Slider_PreviewMouseWheel;
        slider.PreviewMouseWheel += Slider_PreviewMouseWheel;
      };
      slider.Unloaded += (ss, ee) =>
      {
        slider.PreviewMouseWheel -= Slider_PreviewMouseWheel;
      };
    }

    private static void Slider_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      var slider = sender as Slider;
      var value = GetValue(slider);
      // With LargeChange 10, Delta 120 and Value 120, one notch moves 10. A Value of 0 disables
      // the wheel.
      if (slider != null && value != 0)
      {
        slider.Value += slider.LargeChange * e.Delta / value;
      }
    }
  }
}
