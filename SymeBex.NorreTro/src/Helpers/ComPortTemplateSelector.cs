/*
 * Chooses a DataTemplate from the container's resources by the item's kind: "NullTemplate" for
 * null, "PortDescriptionTemplate" for an ICommunicator, and "StringTemplate" for anything else.
 */
using SymeBex.Communicators.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Helpers;

public class ComPortTemplateSelector : DataTemplateSelector
{
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        return (container as FrameworkElement).FindResource(item is null ? "NullTemplate" : item is ICommunicator ? "PortDescriptionTemplate" : "StringTemplate") as DataTemplate;
    }

}
