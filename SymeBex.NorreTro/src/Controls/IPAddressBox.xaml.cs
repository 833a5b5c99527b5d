/*
 * Splits IPv4 entry across four text boxes, Octet1 to Octet4, and keeps the Address property in
 * step with them. Key_Pressed filters keys and moves focus from one octet to the next on a dot,
 * Tab or a third digit. TextChanged and TouchLeave both send the box through Validate, which
 * writes back a clamped octet text. Each validation also tries to parse the four texts joined with
 * dots and, on success, sets Address, which raises PropertyChanged. Focusing an octet clears its
 * text.
 */
#nullable enable

using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SymeBex.NorreTro.Controls;

public partial class IPAddressBox : UserControl, System.ComponentModel.INotifyPropertyChanged
{
    #region Fields

    /// <summary>
    /// Maps both main-row and keypad digit keys to their value. Key_Pressed indexes it directly, so
    /// any other key throws KeyNotFoundException, which is caught there.
    /// </summary>
    private static readonly Dictionary<Key, int> NumericKeys = new Dictionary<Key, int>
            {
                { Key.D0, 0 },
                { Key.D1, 1 },
                { Key.D2, 2 },
                { Key.D3, 3 },
                { Key.D4, 4 },
                { Key.D5, 5 },
                { Key.D6, 6 },
                { Key.D7, 7 },
                { Key.D8, 8 },
                { Key.D9, 9 },
                { Key.NumPad0, 0 },
                { Key.NumPad1, 1 },
                { Key.NumPad2, 2 },
                { Key.NumPad3, 3 },
                { Key.NumPad4, 4 },
                { Key.NumPad5, 5 },
                { Key.NumPad6, 6 },
                { Key.NumPad7, 7 },
                { Key.NumPad8, 8 },
                { Key.NumPad9, 9 }
            };

    /// <summary>
    /// Backing field for Address. It stays unset until the four octets first form a parsable
    /// address.
    /// </summary>
    private IPAddress address;

    #endregion Fields

    #region Constructors

    public IPAddressBox()
    {
        InitializeComponent();

        // Entering an octet empties it, so focusing a filled octet again starts it over. When the
        // box held text, that clearing is a text change and goes through Validate like any other
        // edit.
        Octet1.GotFocus += (s, e) => Octet1.Text = string.Empty;
        Octet1.TouchLeave += (s, e) => Validate(s);
        Octet1.TextChanged += (s, e) => Validate(s);
        Octet1.KeyDown += Key_Pressed;
        Octet2.GotFocus += (s, e) => Octet2.Text = string.Empty;
        Octet2.TouchLeave += (s, e) => Validate(s);
        Octet2.TextChanged += (s, e) => Validate(s);
        Octet2.KeyDown += Key_Pressed;
        Octet3.GotFocus += (s, e) => Octet3.Text = string.Empty;
        Octet3.TouchLeave += (s, e) => Validate(s);
        Octet3.TextChanged += (s, e) => Validate(s);
        Octet3.KeyDown += Key_Pressed;
        Octet4.GotFocus += (s, e) => Octet4.Text = string.Empty;
        Octet4.TouchLeave += (s, e) => Validate(s);
        Octet4.TextChanged += (s, e) => Validate(s);
        Octet4.KeyDown += Key_Pressed;
    }

    #endregion Constructors

    #region Events

    public event PropertyChangedEventHandler? PropertyChanged;

    #endregion Events

    #region Properties

    public IPAddress Address
    {
        get => this.address;

        set
        {
            // PropertyChanged is raised on every set, even when the same address is assigned
            // again.
            this.address = value;
            OnPropertyChanged(nameof(Address));
        }
    }

    #endregion Properties

    #region Methods

    protected void OnPropertyChanged(string name)
    {
        // The handler is copied to a local first, so a subscriber removed between the check and
        // the call cannot leave a null to invoke.
        PropertyChangedEventHandler? handler = this.PropertyChanged;
        if (handler != null)
        {
            handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Checks for special characters and ignores/fixes them.
    /// Also splits the workflow between the 4 octets to handle
    /// automatically moving to the next one when full.
    /// </summary>
    private void Key_Pressed(object sender, KeyEventArgs e)
    {
        // Per octet, '.' (keypad Decimal or main-keyboard OemPeriod), Tab, or a digit typed into a
        // two-character octet moves focus on. The digit is then appended to the octet it was typed
        // in, not the next one. Example: "19" plus 2 moves focus to Octet2 and leaves Octet1 as
        // "192".
        if (sender.Equals(Octet1))
        {
            if (e.Key == Key.Decimal || e.Key == Key.OemPeriod || e.Key == Key.Tab || (Octet1.Text.Length == 2 && ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))))
            {
                // A dot moves on only from a non-empty octet, so a leading dot is swallowed. Tab
                // always moves, even from an empty octet.
                if (Octet1.Text.Length > 0 || e.Key == Key.Tab)
                {
                    Octet2.Focus();
                }

                try
                {
                    // Dots and Tab are not in NumericKeys, so for them this throws and nothing
                    // is appended.
                    Octet1.Text += NumericKeys[e.Key].ToString();
                }
                catch
                {
                }

                e.Handled = true;
            }
            else
            {
                // Outside the move-on case, a key that is not a digit, such as a letter, is marked
                // handled so it does not reach the box.
                if (!((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)))
                {
                    e.Handled = true;
                }
            }
        }
        else if (sender.Equals(Octet2))
        {
            if (e.Key == Key.Decimal || e.Key == Key.OemPeriod || e.Key == Key.Tab || (Octet2.Text.Length == 2 && ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))))
            {
                if (Octet2.Text.Length > 0 || e.Key == Key.Tab)
                {
                    Octet3.Focus();
                }

                try
                {
                    Octet2.Text += NumericKeys[e.Key].ToString();
                }
                catch
                {
                }

                e.Handled = true;
            }
            else
            {
                if (!((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)))
                {
                    e.Handled = true;
                }
            }
        }
        else if (sender.Equals(Octet3))
        {
            if (e.Key == Key.Decimal || e.Key == Key.OemPeriod || e.Key == Key.Tab || (Octet3.Text.Length == 2 && ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))))
            {
                if (Octet3.Text.Length > 0 || e.Key == Key.Tab)
                {
                    Octet4.Focus();
                }

                try
                {
                    Octet3.Text += NumericKeys[e.Key].ToString();
                }
                catch
                {
                }

                e.Handled = true;
            }
            else
            {
                if (!((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9)))
                {
                    e.Handled = true;
                }
            }
        }
        else if (sender.Equals(Octet4))
        {
            // Octet4 has no Tab case and no else branch, so Tab and non-digit keys are left
            // unhandled here. A dot or a third digit sends focus to stackpanel instead of another
            // octet.
            if (e.Key == Key.Decimal || e.Key == Key.OemPeriod || (Octet4.Text.Length == 2 && ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))))
            {
                if (Octet4.Text.Length > 0)
                {
                    stackpanel.Focus();
                }

                try
                {
                    Octet4.Text += NumericKeys[e.Key].ToString();
                }
                catch
                {
                }

                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// Only the four octet boxes are wired to this, so the cast is expected to succeed. The clamped
    /// text is written back into the same box.
    /// </summary>
    private void Validate(object sender)
    {
        TextBox textbox = sender as TextBox;
        textbox!.Text = this.ValidateOctet(textbox.Text);
    }

    /// <summary>
    /// Clamps one octet's text to 0..255. For example, "300" gives "255", "-5" gives "0" and "007"
    /// gives "7". Non-numeric text, including a number too large for int such as "99999999999",
    /// gives "0", and empty text stays empty.
    /// </summary>
    private string ValidateOctet(string input)
    {
        string output = string.Empty;

        if (int.TryParse(input, out int value))
        {
            if (value > 255)
            {
                value = 255;
            }

            if (value < 0)
            {
                value = 0;
            }

            output = value.ToString();
        }
        else
        {
            if (!string.IsNullOrEmpty(input))
            {
                output = "0";
            }
        }

        // Address is rebuilt from the boxes' current texts, which do not yet hold the output
        // returned here. If the joined text does not parse, Address keeps its previous value.
        if (IPAddress.TryParse($"{Octet1.Text}.{Octet2.Text}.{Octet3.Text}.{Octet4.Text}", out IPAddress? ip))
        {
            this.Address = ip;
        }

        return output;
    }

    #endregion Methods
}
