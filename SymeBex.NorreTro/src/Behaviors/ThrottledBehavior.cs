/*
 * Attached properties limit how often a control's binding is pushed to its source and a command is
 * run. A change of Value starts a DispatcherTimer when the timer is idle and the control holds
 * mouse capture or keyboard focus. When the timer ticks after Interval, it stops, calls
 * UpdateSource on the binding of the property stored in DP, and executes Command if it can.
 * Changes that arrive while the timer runs start nothing. With an Interval of 500 ms, changes at
 * 0, 100 and 300 ms give one update at 500 ms, and that update carries the latest target value.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace SymeBex.NorreTro.Behaviors
{
  public class ThrottledBehavior
  {

    public static readonly DependencyProperty CommandProperty =
        DependencyProperty.Register("Command", typeof(ICommand), typeof(ThrottledBehavior));

    public static ICommand GetCommand(DependencyObject o)
    {
      return (ICommand)o.GetValue(CommandProperty);
    }

    public static readonly DependencyProperty DPProperty =
        DependencyProperty.RegisterAttached("DP", typeof(DependencyProperty), typeof(ThrottledBehavior),
        new PropertyMetadata(DPChanged));

    public static DependencyProperty GetDP(DependencyObject o)
    {
      return (DependencyProperty)o.GetValue(DPProperty);
    }


    private static void DPChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      SetDP(d, e.NewValue);
    }

    public static readonly DependencyProperty IntervalProperty =
        DependencyProperty.RegisterAttached("Interval", typeof(TimeSpan), typeof(ThrottledBehavior),
        new PropertyMetadata(TimeSpan.FromMilliseconds(0), IntervalChanged));

    public static TimeSpan GetInterval(DependencyObject o)
    {
      return (TimeSpan)o.GetValue(IntervalProperty);
    }

    private static void IntervalChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // Each change of Interval makes a fresh timer and stores it in Timer, replacing any earlier
      // one, and OnValueChanged then uses the new timer.
      var timer = new DispatcherTimer();
      SetTimer(d, timer);
      timer.Interval = (TimeSpan)e.NewValue;
    }

    public static readonly DependencyProperty TickEventProperty =
        DependencyProperty.Register("TickEvent", typeof(EventHandler), typeof(ThrottledBehavior));

    public static EventHandler GetTickEvent(DependencyObject o)
    {
      return (EventHandler)o.GetValue(TickEventProperty);
    }

    public static readonly DependencyProperty TimerProperty =
        DependencyProperty.RegisterAttached("Timer", typeof(DispatcherTimer), typeof(ThrottledBehavior));

    public static DispatcherTimer GetTimer(DependencyObject o)
    {
      return (DispatcherTimer)o.GetValue(TimerProperty);
    }

    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.RegisterAttached("Value", typeof(object), typeof(ThrottledBehavior), new PropertyMetadata(OnValueChanged));

    private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      DispatcherTimer timer = (DispatcherTimer)d.GetValue(TimerProperty);
      if (timer == null)
      {
        // No Interval was set, so IntervalChanged made no timer: one is made here, with the
        // default Interval of 0.
        timer = new DispatcherTimer();
        SetTimer(d, timer);
      }
      if (!timer.IsEnabled)
      {
        var sender = d as Control;
        // A change that arrives while the control holds no mouse capture, on itself or within, and
        // no keyboard focus starts no timer.
        if (!sender.IsMouseCaptured && !sender.IsMouseCaptureWithin && !sender.IsKeyboardFocused)
          return;
        var dp = GetDP(d);
        var command = GetCommand(d);
        var tickHandler = GetTickEvent(d);
        timer.Start();
        // This removes the handler left by the previous cycle, read from TickEvent, so the timer
        // carries only one. Without it each cycle would add another handler, and every tick would
        // update and execute once per handler.
        timer.Tick -= tickHandler;
        // The handler captures dp and command as they are read now, so later changes to DP or
        // Command only take effect in the next cycle.
        tickHandler = (object s, System.EventArgs eventArgs) =>
        {
          // Stopping first leaves the timer idle, so the next change of Value can start a new
          // cycle.
          timer.Stop();
          if (dp != null)
          {
            sender.GetBindingExpression(dp).UpdateSource();
          }
          if (command != null && command.CanExecute(null))
          {
            command.Execute(null);
          }
        };
        SetTickEvent(d, tickHandler);
        timer.Tick += tickHandler;
      }
    }

    public static object GetValue(DependencyObject o)
    {
      return o.GetValue(ValueProperty);
    }

    public static void SetCommand(DependencyObject o, object value)
    {
      o.SetValue(CommandProperty, (ICommand)value);
    }

    public static void SetDP(DependencyObject o, object value)
    {
      o.SetValue(DPProperty, value);
    }

    public static void SetInterval(DependencyObject o, object value)
    {
      o.SetValue(IntervalProperty, (TimeSpan)value);
    }

    public static void SetTickEvent(DependencyObject o, object value)
    {
      o.SetValue(TickEventProperty, (EventHandler)value);
    }

    public static void SetTimer(DependencyObject o, object value)
    {
      o.SetValue(TimerProperty, (DispatcherTimer)value);
    }

    public static void SetValue(DependencyObject o, object value)
    {
      o.SetValue(ValueProperty, value);
    }

  }
}
