/*
 * A bool attached property that, while true on a TextBox, watches its LostFocus. When focus leaves
 * and the binding on Text holds a validation error, the text is reloaded from the bound source, so
 * the invalid input is thrown away instead of staying on screen.
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Behaviors
{
  public class TextBoxRestoreOnInvalidLostFocusBehavior
  {

    #region Attached properties

    public static void SetRestoreOnInvalidLostFocus(DependencyObject element, bool value) => element.SetValue(RestoreOnInvalidLostFocusProperty, value);
    public static bool GetRestoreOnInvalidLostFocus(DependencyObject element) => (bool)element.GetValue(RestoreOnInvalidLostFocusProperty);


    public static readonly DependencyProperty RestoreOnInvalidLostFocusProperty =
        DependencyProperty.RegisterAttached("RestoreOnInvalidLostFocus", typeof(bool), typeof(TextBoxRestoreOnInvalidLostFocusBehavior), new PropertyMetadata(false, OnRestoreOnInvalidLostFocusChanged));

    #endregion
    private static void OnRestoreOnInvalidLostFocusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var textBox = d as TextBox;

      if (textBox != null)
      {
        // The callback runs only when the value actually changes, so setting true again does not
        // add the handler a second time.
        if ((bool)e.NewValue)
          textBox.LostFocus += Tb_LostFocus;
        else
          textBox.LostFocus -= Tb_LostFocus;
      }
    }

    private static void Tb_LostFocus(object sender, RoutedEventArgs e)
    {
      var tb = (TextBox)sender;
      var be = tb.GetBindingExpression(TextBox.TextProperty);


      // The expression is null when Text is not bound, and then nothing happens.
      if (be != null && be.HasError)
      {
        // Invalid input, revert back to previous value.
        be.UpdateTarget();
      }
    }
  }
}
