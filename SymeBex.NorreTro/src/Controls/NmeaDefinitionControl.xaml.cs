/*
 * Exposes a Fields dependency property that holds a sequence of NmeaField values for the control's
 * markup to present.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using SymeBex.Models;

namespace SymeBex.NorreTro.Controls
{
    public partial class NmeaDefinitionControl : UserControl
    {
        /// <summary>
        /// The empty array given as the default is one instance shared by every control that never
        /// sets Fields, so reads return an empty sequence instead of null.
        /// </summary>
        public static readonly DependencyProperty FieldsProperty = DependencyProperty.Register(
            "Fields", 
            typeof(IEnumerable<NmeaField>),
            typeof(NmeaDefinitionControl), 
            new PropertyMetadata(new NmeaField[] { })
        );
                                                       
        public IEnumerable<NmeaField> Fields
        {
            get { return (IEnumerable<NmeaField>)GetValue(FieldsProperty); }
            set { SetValue(FieldsProperty, value); }
        }

        public NmeaDefinitionControl()
        {
            InitializeComponent();
        }
    }
}
