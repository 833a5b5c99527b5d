/*
 * Shows a set of named geometries in GraphicsListBox. The list box's view is sorted ascending by a
 * property named Key. Columns, with a default of 8, and Fill, with a default of true, are plain
 * stored dependency properties with no change callbacks.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SymeBex.NorreTro.Controls;

/// <summary>
///     Interaction logic for GraphicSamples.xaml
/// </summary>
public partial class GraphicSamples : UserControl
{
    public static readonly DependencyProperty ColumnsProperty = DependencyProperty.Register(nameof(Columns),
        typeof(int),
        typeof(GraphicSamples),
        new PropertyMetadata(8));

    public static readonly DependencyProperty FillProperty = DependencyProperty.Register(nameof(Fill), typeof(bool),
        typeof(GraphicSamples),
        new PropertyMetadata(true));

    /// <summary>
    /// The metadata gives no default value, so without the constructor's assignment Graphics would
    /// be null.
    /// </summary>
    public static readonly DependencyProperty GraphicsProperty = DependencyProperty.Register(nameof(Graphics),
        typeof(Dictionary<string, Geometry>),
        typeof(GraphicSamples),
        new PropertyMetadata());

    public GraphicSamples()
    {
        // Each instance gets its own empty dictionary before InitializeComponent, so Graphics is
        // never null while the component is initialized.
        this.Graphics = [];
        this.InitializeComponent();
        // This sorts the view over the list box's items, not the dictionary itself. The order
        // follows each item's Key, whatever order the items are added in.
        this.GraphicsListBox.Items.SortDescriptions.Add(new SortDescription("Key", ListSortDirection.Ascending));
    }

    public int Columns
    {
        get => (int)this.GetValue(ColumnsProperty);
        set => this.SetValue(ColumnsProperty, value);
    }

    public bool Fill
    {
        get => (bool)this.GetValue(FillProperty);
        set => this.SetValue(FillProperty, value);
    }

    public Dictionary<string, Geometry> Graphics
    {
        get => (Dictionary<string, Geometry>)this.GetValue(GraphicsProperty);
        set => this.SetValue(GraphicsProperty, value);
    }
}
