using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace SymeBex.NorreTro.Windows.Media;

/// <summary>
/// Provides additional functionality to the <see cref="VisualTreeHelper" />
/// </summary>
public static class VisualTreeHelperEx
{
    /// <summary>
    /// Returns all ancestors ob this object.
    /// </summary>
    /// <param name="dependencyObject"> The dependency object. </param>
    /// <returns> </returns>
    public static IEnumerable<DependencyObject> Ancestors(this DependencyObject dependencyObject)
    {
        // This is an iterator, so the null check runs on the first MoveNext, not when Ancestors is
        // called.
        if (dependencyObject == null)
        {
            throw new ArgumentNullException("dependencyObject");
        }

        var parent = dependencyObject;
        while (true)
        {
            // The first step already moves to the parent, so the starting object itself is never
            // yielded. Enumeration ends at the root, where GetParent returns null.
            parent = VisualTreeHelper.GetParent(parent);
            if (parent != null)
            {
                yield return parent;
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Tries to get the implementation root of the dependency object
    /// ( the first child element ), for example the button template within the button or
    /// the border template within the listbox.
    /// </summary>
    /// <param name="dependencyObject"> The dependency object. </param>
    /// <returns> </returns>
    public static FrameworkElement GetImplementationRoot(this DependencyObject dependencyObject)
    {
        // Only an object with exactly one visual child has an implementation root. Zero or several
        // children give null, and so does a single child that is not a FrameworkElement.
        if (1 != VisualTreeHelper.GetChildrenCount(dependencyObject))
        {
            return null;
        }

        return VisualTreeHelper.GetChild(dependencyObject, 0) as FrameworkElement;
    }

    /// <summary>
    /// Tries to gets the first <see cref="VisualStateGroup" /> within the implementation root
    /// which matches the specified <paramref name="groupName" />
    /// of this dependency object.
    /// </summary>
    /// <param name="dependencyObject"> The dependency object. </param>
    /// <param name="groupName"> Name of the group. </param>
    /// <returns> </returns>
    public static VisualStateGroup TryGetVisualStateGroup(this DependencyObject dependencyObject, string groupName)
    {
        var implementationRoot = dependencyObject.GetImplementationRoot();
        if (implementationRoot == null)
        {
            return null;
        }

        // Names compare ordinally, so case matters. A null groupName matches only a group whose
        // Name is null. When no group matches, the result is null.
        return
            VisualStateManager.GetVisualStateGroups(implementationRoot)
                .OfType<VisualStateGroup>()
                .Where(group => string.CompareOrdinal(groupName, group.Name) == 0).FirstOrDefault();
    }
}
