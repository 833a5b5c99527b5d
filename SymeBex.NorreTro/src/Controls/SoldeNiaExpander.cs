/*
 * An expander that remembers whether it was open. Its ID is built from the DataContext's type
 * name, its Header and the DataContext's integer ID property. Each change of ID loads a saved bool
 * from the settings service, and the main window's Closing writes IsExpanded back under the same
 * ID. A close button in the template unhooks the handlers and then runs CloseAction and the Close
 * event.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Ioc;
using SymeBex.Settings;
using SymeBex.Settings.Interfaces;

namespace SymeBex.NorreTro.Controls
{
    public class SoldeNiaExpander : Expander
    {
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(SoldeNiaExpander));

        public static readonly DependencyProperty CloseActionProperty =
            DependencyProperty.Register("CloseAction", typeof(Action), typeof(SoldeNiaExpander));

        public static readonly DependencyProperty IDProperty =
            DependencyProperty.Register("ID", typeof(string), typeof(SoldeNiaExpander), new PropertyMetadata("Expander", IDChanged));

        private readonly ISettingsService settings;

        public SoldeNiaExpander()
            : base()
        {
            if (SimpleIoc.Default != null && SimpleIoc.Default.IsRegistered<ISettingsService>())
            {
                settings = SimpleIoc.Default.GetInstance<ISettingsService>();
            }
            else
            {
                // With no registered ISettingsService, each expander makes its own SubCXDoc on the
                // Settings\\Settings.xml path.
                settings = new SubCXDoc("Settings\\Settings.xml", false);
            }

            DataContextChanged += SoldeNiaExpander_DataContextChanged;
            Initialized += SoldeNiaExpander_Initialized;

            // Hooked only when a main window exists at construction; without one, the state is
            // never saved.
            if (Application.Current?.MainWindow != null)
            {
                Application.Current.MainWindow.Closing += MainWindow_Closing;
            }
        }

        public event EventHandler Close;

        public Action CloseAction
        {
            get
            {
                return (Action)GetValue(CloseActionProperty);
            }
            set
            {
                SetValue(CloseActionProperty, value);
            }
        }

        public string ID
        {
            get
            {
                return (string)GetValue(IDProperty);
            }
            set
            {
                SetValue(IDProperty, value);
            }
        }

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        public override void OnApplyTemplate()
        {
            if (Template.FindName("CloseButton", this) is Button close)
            {
                close.Click += Close_Click;
            }

            base.OnApplyTemplate();
        }

        private static void IDChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is SoldeNiaExpander expander)
            {
                // When nothing is stored under the ID, IsExpanded keeps its current value.
                if (expander.settings.TryLoad(expander.ID, out bool value))
                {
                    expander.IsExpanded = value;
                }
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // take away all possible references to the parent so that its possible to GC this object
            DataContextChanged -= SoldeNiaExpander_DataContextChanged;
            // Assumes a main window exists here; Application.Current is not checked.
            Application.Current.MainWindow.Closing -= MainWindow_Closing;
            CloseAction?.Invoke();
            Close?.Invoke(this, EventArgs.Empty);
        }

        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stored as the text True or False.
            settings.Update(ID, IsExpanded.ToString());
        }

        private void SetID()
        {
            if (DataContext is null)
            {
                return;
            }

            var property = DataContext.GetType().GetProperty("ID");
            // Example: a DataContext of type Order with Header Items and ID 7 gives OrderItems7. A
            // missing or non-integer ID property leaves ID unchanged, while a null ID value throws
            // on ToString.
            if (property != null && int.TryParse(property.GetValue(DataContext, null).ToString(), out int id))
            {
                ID = DataContext.GetType().Name + Header?.ToString() + id.ToString();
            }
        }

        private void SoldeNiaExpander_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SetID();
        }

        private void SoldeNiaExpander_Initialized(object sender, EventArgs e)
        {
            // Also builds the ID once initialization ends, so any Header set by then becomes part
            // of it.
            SetID();
        }
    }
}
