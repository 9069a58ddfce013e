// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package, which is not served here. Plain WPF,
// with only the members that ConfigCreate calls.
using System.Windows;

namespace Microsoft.Xaml.Behaviors;

/// <summary>
/// A piece of behaviour that Interaction.Behaviors attaches to one element.
/// </summary>
public abstract class Behavior : DependencyObject
{
    internal abstract void Attach(DependencyObject associated_object);

    internal abstract void Detach();
}

/// <summary>
/// A behavior for elements of type T; OnAttached runs once AssociatedObject is set, OnDetaching
/// before it is cleared.
/// </summary>
public abstract class Behavior<T> : Behavior where T : DependencyObject
{
    protected T? AssociatedObject { get; private set; }

    protected virtual void OnAttached()
    {
    }

    protected virtual void OnDetaching()
    {
    }

    internal override void Attach(DependencyObject associated_object)
    {
        AssociatedObject = (T)associated_object;
        OnAttached();
    }

    internal override void Detach()
    {
        OnDetaching();
        AssociatedObject = null;
    }
}
