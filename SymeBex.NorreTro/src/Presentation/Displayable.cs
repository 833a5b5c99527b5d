using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SymeBex.NorreTro.Presentation;

/// <summary>
/// An object that has a DisplayName property.
/// </summary>
public abstract class Displayable : NotifyPropertyChanged
{
    /// <summary>
    /// Stores the display name.
    /// </summary>
    private string displayName;

    /// <summary>
    /// Gets or sets a friendly name for this object.
    /// </summary>
    public string DisplayName
    {
        get
        {
            return displayName;
        }

        set
        {
            // String equality means assigning an equal name raises no PropertyChanged.
            if (displayName != value)
            {
                displayName = value;
                OnPropertyChanged("DisplayName");
            }
        }
    }
}

public class Link: Displayable
{
    private System.Uri source;
    public System.Uri Source { get => source; set {
            // Uri's == compares by value, so assigning an equivalent Uri raises no notification.
            if (source != value)
            {
                source = value;
                OnPropertyChanged("Source");
            }
        } }
}

/// <summary>
/// Base class for an object that raises <see cref="PropertyChanged"/>.
/// </summary>
public abstract class NotifyPropertyChanged : INotifyPropertyChanged
{
    /// <summary>
    /// Invoked when a property value has changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises the <see cref="PropertyChanged"/> event.
    /// </summary>
    /// <param name="propertyName">
    /// Name of the property whose value was changed.
    /// </param>
    protected virtual void OnPropertyChanged(string propertyName)
    {
        // The handler is copied to a local so an unsubscribe between the null check and the call
        // cannot make the call on null.
        var handler = PropertyChanged;
        if (handler != null)
        {
            handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Returns true only when the stored value changed and PropertyChanged was raised. The
    /// comparison uses object.Equals. Called from a setter, CallerMemberName supplies the property
    /// name.
    /// </summary>
    protected bool Set<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
    {
        if (Equals(storage, value))
        {
            return false;
        }

        storage = value;
        OnPropertyChanged(propertyName);
        return true;
    }
}
