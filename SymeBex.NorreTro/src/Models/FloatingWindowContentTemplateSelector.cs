/*
 * Chooses a header template for a docking-layout document by the type name of its content.
 */
using AvalonDock.Layout;
using System.Windows;
using System.Windows.Controls;

namespace SymeBex.NorreTro.Models;

public class FloatingWindowContentTemplateSelector : DataTemplateSelector
{
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
        var v = item as LayoutDocument;
        var contentType = v?.Content?.GetType();

        // Looks up "<content type name>HeaderTemplate": content of type Foo gives
        // "FooHeaderTemplate". A non-document item or null content gives "DocumentHeaderTemplate".
        var res = (container as FrameworkElement).TryFindResource((contentType?.Name ?? "Document") + "HeaderTemplate") as DataTemplate;
        // Falls back to the general header template when no type-specific one exists.
        // TryFindResource returns null rather than throwing, so the result can still be null.
        if (res == null)
        {
            res = (container as FrameworkElement).TryFindResource("DocumentHeaderTemplate") as DataTemplate;
        }

        return res;
    }
}
