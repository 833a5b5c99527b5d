/*
 * Implements a WPF integer spinner that keeps Value between Min and Max and mirrors it in a text
 * box. Writes to the value property go through a coercion callback that clamps the number and
 * rewrites the text, or shows an infinity sign while IsInfinity is set. The Min and Max change
 * callbacks adjust each other and the value so the three stay ordered. Text box handlers filter
 * typed characters, select all text on focus and commit the parsed text to Value on Enter or lost
 * focus. The commands read the current text, step it by IncrementBy and assign the result back
 * through Value.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using System.Globalization;
using System.ComponentModel;

namespace SymeBex.NorreTro.Controls;

public partial class NumericUpDown : UserControl
{
    // HelpKey HelpKey DependencyProperty
    public static readonly DependencyProperty HelpKeyProperty =
        DependencyProperty.RegisterAttached("HelpKey", typeof(string), typeof(NumericUpDown), new PropertyMetadata(""));

    // IncrementBy DependencyProperty
    public static readonly DependencyProperty IncrementByProperty =
        DependencyProperty.Register(nameof(IncrementBy), typeof(int), typeof(NumericUpDown), new PropertyMetadata(1));

    // Value DependencyProperty
    public static readonly DependencyProperty IntValueProperty =
        DependencyProperty.Register(nameof(Value), typeof(int), typeof(NumericUpDown),
            new FrameworkPropertyMetadata(0,
                FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                null, CoerceValue));

    // IsInfinity DependencyProperty
    public static readonly DependencyProperty IsInfinityProperty =
        DependencyProperty.Register(nameof(IsInfinity), typeof(bool), typeof(NumericUpDown), new PropertyMetadata(false, InfinityChanged));

    // Maximum DependencyProperty
    public static readonly DependencyProperty MaxProperty =
        DependencyProperty.Register(nameof(Max), typeof(int), typeof(NumericUpDown), new PropertyMetadata(100, MaxValueChanged));

    // Minimum DependencyProperty
    public static readonly DependencyProperty MinProperty =
        DependencyProperty.Register(nameof(Min), typeof(int), typeof(NumericUpDown), new PropertyMetadata(0, MinValueChanged));

    // MouseHold DependencyProperty
    public static readonly DependencyProperty MouseHoldProperty =
        DependencyProperty.Register(nameof(MouseHold), typeof(bool), typeof(NumericUpDown), new PropertyMetadata(true));

    /// <summary>
    /// Anchored, so the whole string must be an optional minus followed by digits. A lone minus
    /// also matches, which lets a negative number be typed one character at a time.
    /// </summary>
    private readonly Regex numMatch = new("^-?\\d*$");
    /// <summary>
    /// Backing fields for DecrementCmd and IncrementCmd, created on first access.
    /// </summary>
    private RelayCommand decrement;

    private RelayCommand increment;

    public NumericUpDown()
    {
        InitializeComponent();

        // Passing true runs the handlers even when the TextBox has already marked the event
        // handled. A first click on an unfocused box focuses it and swallows the click, so placing
        // the caret does not undo the select-all done on focus.
        TextBoxValue.AddHandler(PreviewMouseLeftButtonDownEvent, (MouseButtonEventHandler) SelectivelyIgnoreMouseButton, true);
        TextBoxValue.AddHandler(GotKeyboardFocusEvent, (RoutedEventHandler) SelectAllText, true);
        TextBoxValue.AddHandler(MouseDoubleClickEvent, (RoutedEventHandler) SelectAllText, true);
    }

    /// <summary>
    /// Both events are raised only from the Value setter, not when the callbacks below call
    /// SetValue directly.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    public event EventHandler ValueChanged;

    /// <summary>
    /// The can-execute check uses the committed Value, not text still being typed.
    /// </summary>
    public RelayCommand DecrementCmd => decrement ??= new RelayCommand(DecrementValue, () => Value > Min);

    public int IncrementBy
    {
        get => (int) GetValue(IncrementByProperty);
        set => SetValue(IncrementByProperty, value);
    }

    public RelayCommand IncrementCmd => increment ??= new RelayCommand(IncrementValue, () => Value < Max);

    public bool IsInfinity
    {
        get => (bool) GetValue(IsInfinityProperty);
        set => SetValue(IsInfinityProperty, value);
    }

    public int Max
    {
        get => (int) GetValue(MaxProperty);
        set => SetValue(MaxProperty, value);
    }

    public int Min
    {
        get => (int) GetValue(MinProperty);
        set => SetValue(MinProperty, value);
    }

    public bool MouseHold { get => (bool) GetValue(MouseHoldProperty); set => SetValue(MouseHoldProperty, value); }

    public int Value
    {
        get => (int) GetValue(IntValueProperty);
        set
        {
            // The comparison uses the uncoerced input. With Min 0, Max 100 and Value 50, setting
            // 150 passes the check, is clamped to 100, and then both events fire.
            if (Value != value)
            {
                var coercedValue = Math.Min(Math.Max(value, Min), Max);

                SetValue(IntValueProperty, coercedValue);

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));

                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public static string GetHelpKey(DependencyObject d) => (string) d.GetValue(HelpKeyProperty);

    public static void SetHelpKey(DependencyObject d, string value) => d.SetValue(HelpKeyProperty, value);

    /// <summary>
    /// Runs on every write to the value property, including bindings and the Min/Max callbacks.
    /// Besides clamping, it refreshes the text box so the display follows the committed number.
    /// With Min 0, Max 10 and base value 15, it returns 10 and the text becomes "10".
    /// </summary>
    private static object CoerceValue(DependencyObject element, object baseValue)
    {
        var updown = element as NumericUpDown;

        var newValue = (int) baseValue;

        updown.CoerceValueToBounds(ref newValue);

        updown.TextBoxValue.Text = !updown.IsInfinity
            ? newValue.ToString(CultureInfo.CurrentCulture)
            : "∞";

        return newValue;
    }

    /// <summary>
    /// Only switches the display; Value itself is unchanged.
    /// </summary>
    private static void InfinityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var updown = d as NumericUpDown;

        if (updown.IsInfinity)
            updown.TextBoxValue.Text = "∞";
        else
            updown.TextBoxValue.Text = updown.Value.ToString(CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// With Min 5 and Value 8, setting Max to 3 first lowers Min to 3. MinValueChanged then finds
    /// neither condition true, and Value is pulled down to 3.
    /// </summary>
    private static void MaxValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var updown = (NumericUpDown) d;
        var newMax = (int) e.NewValue;

        if (newMax < updown.Min)
            updown.Min = newMax;

        if (newMax <= updown.Value)
            updown.SetValue(IntValueProperty, newMax);
    }

    /// <summary>
    /// Mirrors MaxValueChanged. With Max 10 and Value 2, setting Min to 12 raises Max to 12, and
    /// then Value becomes 12.
    /// </summary>
    private static void MinValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        var updown = (NumericUpDown) d;
        var newMin = (int) e.NewValue;

        if (newMin > updown.Max)
            updown.Max = newMin;

        if (newMin >= updown.Value)
            updown.SetValue(IntValueProperty, newMin);
    }

    private static void SelectAllText(object sender, RoutedEventArgs e)
    {
        if (e.OriginalSource is TextBox tb)
            tb.SelectAll();
    }

    private static void SelectivelyIgnoreMouseButton(object sender, MouseButtonEventArgs e)
    {
        if (sender is TextBox tb && !tb.IsKeyboardFocusWithin)
        {
            tb.Focus();
            e.Handled = true;
        }
    }

    /// <summary>
    /// Checks Min first, then Max.
    /// </summary>
    private void CoerceValueToBounds(ref int value) => value = value < Min
        ? Min
        : value > Max
            ? Max
            : value;

    /// <summary>
    /// Steps from the text so that an uncommitted typed number is used. While IsInfinity is set the
    /// text is the infinity sign, so Value is used instead. With Min 0, IncrementBy 5 and text "3",
    /// the result is -2, which the setter clamps to 0.
    /// </summary>
    private void DecrementValue()
    {
        var currentValue = IsInfinity
            ? Value
            : StringToInt(TextBoxValue.Text);

        if (currentValue >= Min)
            currentValue -= IncrementBy;

        Value = currentValue;
    }

    private void IncrementValue()
    {
        var currentValue = IsInfinity
            ? Value
            : StringToInt(TextBoxValue.Text);

        // Clamping first means an out-of-range typed number starts from a bound. With Max 100 and
        // text "250", the value becomes 100, then 101, and the setter clamps it back to 100.
        CoerceValueToBounds(ref currentValue);

        if (currentValue >= Min)
            currentValue += IncrementBy;

        Value = currentValue;
    }

    private void ResetText(TextBox tb)
    {
        tb.Text = 0 < Min ? Min.ToString() : "0";
        tb.SelectAll();
    }

    private int StringToInt(string source)
    {
        // int.TryParse leaves 0 on failure, so a lone minus, the infinity sign or a number outside
        // int range all become 0.
        _ = int.TryParse(source, out var value);

        return value;
    }

    #region Events

    private void TextBoxValue_KeyDown(object sender, KeyEventArgs e)
    {
        // Enter commits the typed text at once rather than waiting for focus to leave.
        if (e.Key is Key.Enter)
            Value = StringToInt(TextBoxValue.Text);
    }

    private void TextBoxValue_KeyUp(object sender, KeyEventArgs e)
    {
        //// This is to make sure that the Textbox always has a valid value at any given time.
        if (TextBoxValue.Text == string.Empty)
        {
            // If Value already equals Min, the setter changes nothing and the coercion does not
            // rewrite the text, so the text is also written directly.
            Value = Min;
            TextBoxValue.Text = Min.ToString();
        }
    }

    private void TextBoxValue_LostFocus(object sender, RoutedEventArgs e)
    {
        // The infinity sign would parse to 0, so it is not committed. Once the user replaces it
        // with digits, those digits are committed.
        if (!IsInfinity || TextBoxValue.Text != "∞")
            Value = StringToInt(TextBoxValue.Text);
    }

    /// <summary>
    /// The regex is anchored, so it accepts only an optional leading minus sign followed by
    /// digits. The typed text replaces the selection.
    /// </summary>
    private void TextBoxValue_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        var tb = (TextBox) sender;

        if (!numMatch.IsMatch(e.Text))
            e.Handled = true;
        else
        {
            // Builds the text as it would look after the input. With "12", the "1" selected and
            // "-" typed, the result is "-2" and is accepted. Typing "-" between the digits with
            // nothing selected gives "1-2", which is rejected.
            var newText = tb.Text.Remove(tb.SelectionStart, tb.SelectionLength).Insert(tb.SelectionStart, e.Text);

            e.Handled = !numMatch.IsMatch(newText);
        }
    }

    #endregion
}
