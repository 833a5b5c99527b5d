/*
 * Attached to a TextBox, this behavior turns the Enter key into a move of keyboard focus to the
 * next element in tab order. Attaching subscribes to KeyDown and detaching unsubscribes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace SymeBex.NorreTro.Behaviors
{
  public class TextBoxEnterKeyUpdateBehavior : Behavior<TextBox>
  {
    protected override void OnAttached()
    {
      if (AssociatedObject != null)
      {
        base.OnAttached();
        AssociatedObject.KeyDown += AssociatedObject_KeyDown;
      }
    }

    protected override void OnDetaching()
    {
      if (AssociatedObject != null)
      {
        AssociatedObject.KeyDown -= AssociatedObject_KeyDown;
        base.OnDetaching();
      }
    }

    private void AssociatedObject_KeyDown(object sender, KeyEventArgs e)
    {
      var textBox = sender as TextBox;

      if (textBox != null)
      {
        if (e.Key == Key.Enter)
        {
          if (e.Key == Key.Enter)
          {
            // When focus leaves the TextBox, a Text binding that uses the default LostFocus
            // trigger pushes the typed text to its source.
            textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
          }
        }
      }
    }
  }
}
