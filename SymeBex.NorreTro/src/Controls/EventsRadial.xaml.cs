/*
 * Drives a radial blade menu, ApertureRadial, together with a list of event names that slides in
 * beside it. Each ItemsSource entry supplies one blade's icon and name. Clicking a blade copies
 * the values of that entry's children into ListSource and slides the list down. Clicking a list
 * item raises the bubbling EventClicked event, carrying the item name and the selected blade.
 * Setting IsShown to true fades the radial in and starts tweakTimer, which plays random
 * AdjustFocus animations. Setting it false stops the timer, plays Snap if an event was clicked and
 * FadeOut otherwise, slides the list up and clears the selection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using SoldeNia.Standard.Extensions;
using SymeBex.NorreTro.Models;
using Colors = System.Windows.Media.Colors;
using UserControl = System.Windows.Controls.UserControl;

namespace SymeBex.NorreTro.Controls;

/// <summary>
///     Interaction logic for EventsRadial.xaml
/// </summary>
public partial class EventsRadial : UserControl, INotifyPropertyChanged
{
    #region Events

    // Declare a routed event
    public static readonly RoutedEvent EventClickedEvent = EventManager.RegisterRoutedEvent("EventClicked",
        RoutingStrategy.Bubble, typeof(RoutedEventHandler),
        typeof(EventsRadial));

    #endregion

    #region Public Properties

    /// <summary>
    /// These brush properties and StrokeThickness are only stored by this class; none of its code
    /// reads them.
    /// </summary>
    public static readonly DependencyProperty FillProperty = DependencyProperty.Register(nameof(Fill),
        typeof(Brush),
        typeof(EventsRadial),
        new PropertyMetadata(Brushes.DodgerBlue));

    public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register(nameof(Foreground),
        typeof(Brush),
        typeof(EventsRadial),
        new PropertyMetadata(Brushes.White));

    public static readonly DependencyProperty HoverFillProperty = DependencyProperty.Register(nameof(HoverFill),
        typeof(Brush),
        typeof(EventsRadial),
        new PropertyMetadata(Brushes.DeepSkyBlue));

    public static readonly DependencyProperty HoverStrokeProperty = DependencyProperty.Register(nameof(HoverStroke),
        typeof(Brush),
        typeof(EventsRadial),
        new PropertyMetadata(Brushes.White));

    /// <summary>
    /// The callback runs only when the value changes, so the default of false does not call
    /// OnIsShownChanged at construction.
    /// </summary>
    public static readonly DependencyProperty IsShownProperty = DependencyProperty.Register(nameof(IsShown),
        typeof(bool),
        typeof(EventsRadial),
        new PropertyMetadata(false, OnIsShownChanged));

    /// <summary>
    /// The default collection is one instance held in the metadata and shared by every EventsRadial
    /// that never sets ItemsSource. Because it is a default, it does not trigger OnItemsChanged, so
    /// its CollectionChanged event is not hooked.
    /// </summary>
    public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(nameof(ItemsSource),
        typeof(ObservableCollection<ApertureTreeViewItem>),
        typeof(EventsRadial),
        new PropertyMetadata(
            new ObservableCollection<ApertureTreeViewItem>(),
            OnItemsChanged));

    public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(nameof(SelectedColor),
        typeof(Brush),
        typeof(EventsRadial),
        new PropertyMetadata(Brushes.DarkBlue));

    public static readonly DependencyProperty SelectedFillProperty = DependencyProperty.Register(nameof(SelectedFill),
        typeof(Brush),
        typeof(EventsRadial),
        new PropertyMetadata(Brushes.DarkBlue));

    public static readonly DependencyProperty StrokeProperty = DependencyProperty.Register(nameof(Stroke),
        typeof(Brush),
        typeof(EventsRadial),
        new PropertyMetadata(Brushes.White));

    public static readonly DependencyProperty StrokeThicknessProperty = DependencyProperty.Register(
        nameof(StrokeThickness),
        typeof(double),
        typeof(EventsRadial),
        new PropertyMetadata(1.0));

    #endregion

    /// <summary>
    /// The timer is not started until ShowRadial runs. Each tick restarts it with a new random
    /// interval, so AutoReset does not keep a fixed period. Elapsed fires off the UI thread, which
    /// is why the handler sends its UI work through Dispatcher.Invoke.
    /// </summary>
    private readonly System.Timers.Timer tweakTimer = new() { AutoReset = true };
    /// <summary>
    /// RaiseEventClicked sets this flag, and HideRadial reads and resets it to choose between Snap
    /// and FadeOut.
    /// </summary>
    private bool eventClicked;

    private string selectedBlade;

    public EventsRadial()
    {
        this.InitializeComponent();

        // Each tick plays a quick AdjustFocus pass and schedules the next tick. After 250 ms it
        // plays a slower pass that fills most of the new interval. For example, an interval of
        // 3500 ms gives a second pass of 3000 ms, which ends about 250 ms before the next tick.
        this.tweakTimer.Elapsed += async (_, _) =>
        {
            this.Dispatcher.Invoke(() =>
              {
                  var animation = this.ApertureRadial
                      .FindResource("AdjustFocus") as Storyboard;
                  // Cloning leaves the shared resource unchanged and gives a copy whose To and
                  // Duration can be set for this run only.
                  var clonedAnimation = animation.Clone();

                  foreach (var timeline in clonedAnimation.Children)
                  {
                      ((DoubleAnimation)timeline).To = (System.Random.Shared.NextDouble() * 8) + 48;
                      Storyboard.SetTarget(timeline, this.ApertureRadial);
                  }

                  clonedAnimation.Begin();
              });

            // Gives an interval in [2000,8000) ms.
            var newInterval = 2000 + (System.Random.Shared.NextDouble() * 6000);
            // Stopping before setting Interval and restarting makes the countdown begin again from
            // the new value.
            this.tweakTimer.Stop();
            this.tweakTimer.Interval = newInterval;
            this.tweakTimer.Start();

            await Task.Delay(250);
            this.Dispatcher.Invoke(() =>
               {
                   var animation = this.ApertureRadial
                       .FindResource("AdjustFocus") as Storyboard;
                   var clonedAnimation = animation.Clone();

                   foreach (var timeline in clonedAnimation.Children)
                   {
                       ((DoubleAnimation)timeline).To = (System.Random.Shared.NextDouble() * 8) + 48;
                       // The duration is the new interval minus 500 ms, so it is at least 1500 ms.
                       timeline.Duration = TimeSpan.FromMilliseconds(newInterval - 500);
                       Storyboard.SetTarget(timeline, this.ApertureRadial);
                   }

                   clonedAnimation.Begin();
               });
        };
    }

    /// <summary>
    /// This is a plain property that raises no change notification, so callers change its contents
    /// in place rather than replacing it.
    /// </summary>
    public ObservableCollection<string> ListSource { get; set; } = new ObservableCollection<string>();

    public Brush Fill
    {
        get => (Brush)this.GetValue(FillProperty);
        set => this.SetValue(FillProperty, value);
    }

    public Brush Foreground
    {
        get => (Brush)this.GetValue(ForegroundProperty);
        set => this.SetValue(ForegroundProperty, value);
    }

    public Brush HoverFill
    {
        get => (Brush)this.GetValue(HoverFillProperty);
        set => this.SetValue(HoverFillProperty, value);
    }

    public Brush HoverStroke
    {
        get => (Brush)this.GetValue(HoverStrokeProperty);
        set => this.SetValue(HoverStrokeProperty, value);
    }

    public bool IsShown
    {
        get => (bool)this.GetValue(IsShownProperty);
        set => this.SetValue(IsShownProperty, value);
    }

    public ObservableCollection<ApertureTreeViewItem> ItemsSource
    {
        get => (ObservableCollection<ApertureTreeViewItem>)this
            .GetValue(ItemsSourceProperty);
        set => this.SetValue(ItemsSourceProperty, value);
    }

    public string SelectedBlade
    {
        get => this.selectedBlade;
        // PropertyChanged is raised only when the value actually differs.
        set
        {
            if (this.selectedBlade == value) return;
            this.selectedBlade = value;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(this.SelectedBlade)));
        }
    }

    public Brush SelectedColor
    {
        get => (Brush)this.GetValue(SelectedColorProperty);
        set => this.SetValue(SelectedColorProperty, value);
    }

    public Brush SelectedFill
    {
        get => (Brush)this.GetValue(SelectedFillProperty);
        set => this.SetValue(SelectedFillProperty, value);
    }

    public Brush Stroke
    {
        get => (Brush)this.GetValue(StrokeProperty);
        set => this.SetValue(StrokeProperty, value);
    }

    public double StrokeThickness
    {
        get => (double)this.GetValue(StrokeThicknessProperty);
        set => this.SetValue(StrokeThicknessProperty, value);
    }


    #region Public Events

    public event PropertyChangedEventHandler PropertyChanged;

    // Provide CLR accessors for the event
    public event RoutedEventHandler EventClicked
    {
        add => this.AddHandler(EventClickedEvent, value);
        remove => this.RemoveHandler(EventClickedEvent, value);
    }

    #endregion


    #region Public Methods

    /// <summary>
    /// Waits 300 ms before starting SlideUp. It clears ListSource only after another second, so the
    /// items stay visible while the list slides away.
    /// </summary>
    public async void HideList()
    {
        var storyboard = this.FindResource("SlideUp") as Storyboard;

        await Task.Delay(300);
        storyboard.Begin();

        await Task.Delay(1000);
        this.ListSource.Clear();
    }

    public void HideRadial()
    {
        this.tweakTimer.Stop();
        Storyboard sb;

        // A clicked event leads to the Snap storyboard, and a plain hide leads to FadeOut.
        if (this.eventClicked)
        {
            sb = this.ApertureRadial.FindResource("Snap") as Storyboard;
        }
        else
        {
            sb = this.ApertureRadial.FindResource("FadeOut") as Storyboard;
        }

        // Resetting the flag means the next hide uses FadeOut unless another event is clicked
        // first.
        this.eventClicked = false;

        foreach (var timeline in sb.Children)
        {
            Storyboard.SetTarget(timeline, this.ApertureRadial);
        }

        sb.Begin();
    }

    public void ShowList()
    {
        var sb = this.FindResource("SlideDown") as Storyboard;
        sb.Begin();
    }

    public void ShowRadial()
    {
        // Deselects any blade left selected from the previous showing before the radial fades back
        // in.
        if (this.ApertureRadial.SelectedBlade is not null)
        {
            this.ApertureRadial.SelectedBlade.IsSelected = false;
        }

        var sb = this.ApertureRadial.FindResource("FadeIn") as Storyboard;

        foreach (var timeline in sb.Children)
        {
            Storyboard.SetTarget(timeline, this.ApertureRadial);
        }

        sb.Begin();

        // The first tick comes after 1000 to 7000 ms, and later ticks set their own intervals.
        this.tweakTimer.Interval = 1000 + (System.Random.Shared.NextDouble() * 6000);
        this.tweakTimer.Start();
    }

    #endregion

    #region Internal

    /// <summary>
    /// The event's Source is a Tuple of the clicked event name and the current SelectedBlade.
    /// HideRadial later reads the eventClicked flag set here.
    /// </summary>
    internal void RaiseEventClicked(string eventName)
    {
        this.eventClicked = true;
        var newEventArgs = new RoutedEventArgs(EventClickedEvent,
            new Tuple<string, string>(eventName, this.SelectedBlade));
        this.RaiseEvent(newEventArgs);
    }

    #endregion

    #region Handlers

    /// <summary>
    ///     Shows or hides the radial when IsShown changes.
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private static void OnIsShownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Hiding also slides the list away and sets SelectedBlade to an empty string rather than
        // null.
        if (d is not EventsRadial eventsRadial) return;
        if ((bool)e.NewValue)
        {
            eventsRadial.ShowRadial();
        }
        else
        {
            eventsRadial.HideRadial();
            eventsRadial.HideList();
            eventsRadial.SelectedBlade = string.Empty;
        }
    }

    /// <summary>
    ///     Refreshes the radial when items source changes.
    /// </summary>
    /// <param name="d"></param>
    /// <param name="e"></param>
    private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Moves the CollectionChanged subscription from the old collection to the new one, so the
        // blades also refresh when items are added to or removed from the new collection.
        var control = (EventsRadial)d;

        if (e.OldValue is ObservableCollection<ApertureTreeViewItem> oldCollection)
            oldCollection.CollectionChanged -= control.OnItemsSourceCollectionChanged;

        if (e.NewValue is ObservableCollection<ApertureTreeViewItem> newCollection)
            newCollection.CollectionChanged += control.OnItemsSourceCollectionChanged;

        control.RefreshBlades();
    }

    private void OnItemsSourceCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        this.RefreshBlades();
    }

    private void RefreshBlades()
    {
        // Icons and Names are deferred LINQ queries, so they read ItemsSource whenever they are
        // enumerated, not when this method runs.
        this.ApertureRadial.NumberOfBlades = this.ItemsSource.Count();
        this.ApertureRadial.Icons = this.ItemsSource.Select(b => b.Icon);
        this.ApertureRadial.Names = this.ItemsSource.Select(b => b.Value);
    }

    private void Bd_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Only a press of the left button raises EventClicked.
        if (e.LeftButton != MouseButtonState.Pressed) return;

        // The event name is the Border's DataContext. Any context that is not a string gives null.
        var clickedEvent = (sender as Border).DataContext as string;
        this.RaiseEventClicked(clickedEvent);
    }

    private void Lb_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        // Marking the tunneling event as handled stops it from reaching handlers that were not
        // registered for handled events, including the matching bubbling MouseDown.
        e.Handled = true;
    }

    private void OnBladeClicked(object sender, RoutedEventArgs e)
    {
        // Clicks on blades are ignored while the radial is hidden.
        if (!this.IsShown) return;
        this.SelectedBlade = e.OriginalSource as string;
        this.ListSource.Clear();
        // The first ItemsSource entry whose Value equals the blade name supplies the list. If none
        // matches, the list stays empty, but ShowList still runs.
        var events = this.ItemsSource.FirstOrDefault(i => i.Value == this.SelectedBlade)?.Children.Select(c => c.Value);
        if (events is not null) this.ListSource.AddRange(events);
        this.ShowList();
    }

    #endregion
}
