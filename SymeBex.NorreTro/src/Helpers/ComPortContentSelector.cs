/*
 * Picks a DataTemplate from the container's resources: "NullContent" for a null item, otherwise
 * "PortDescriptionContent".
 */
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Helpers;

public class ComPortContentSelector : DataTemplateSelector
{
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        return (container as FrameworkElement).FindResource(item is null ? "NullContent" : "PortDescriptionContent") as DataTemplate;
    }
}
