// Stand-in for the Microsoft.Xaml.Behaviors.Wpf package, which is not served here. Plain WPF,
// with only the members that ConfigCreate calls.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/xaml/behaviors", "Microsoft.Xaml.Behaviors")]

namespace Microsoft.Xaml.Behaviors;

public static class Interaction
{
    // Not public under the name BehaviorsProperty, so XAML reaches the collection through
    // GetBehaviors, which creates it.
    private static readonly DependencyProperty ShadowBehaviorsProperty = DependencyProperty.RegisterAttached(
        "ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction));

    /// <summary>
    /// The behaviors of obj, created on first get.
    /// </summary>
    public static BehaviorCollection GetBehaviors(DependencyObject obj)
    {
        if (obj.GetValue(ShadowBehaviorsProperty) is not BehaviorCollection behaviors)
        {
            behaviors = new BehaviorCollection(obj);
            obj.SetValue(ShadowBehaviorsProperty, behaviors);
        }
        return behaviors;
    }
}

/// <summary>
/// Attaches each behavior added to it to its element, and detaches each one removed.
/// </summary>
public class BehaviorCollection : Collection<Behavior>
{
    private readonly DependencyObject associated_object;

    internal BehaviorCollection(DependencyObject associated_object)
    {
        this.associated_object = associated_object;
    }

    protected override void InsertItem(int index, Behavior item)
    {
        base.InsertItem(index, item);
        item.Attach(associated_object);
    }

    protected override void RemoveItem(int index)
    {
        this[index].Detach();
        base.RemoveItem(index);
    }
}
