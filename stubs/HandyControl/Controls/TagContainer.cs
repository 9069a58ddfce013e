// Stand-in for the HandyControl package, which is not served here: plain WPF tags.
using System.Collections;
using System.Windows;
using System.Windows.Controls;

[assembly: System.Windows.Markup.XmlnsDefinition("https://handyorg.github.io/handycontrol", "HandyControl.Controls")]

namespace HandyControl.Controls;

/// <summary>
/// Shows one Tag per item of ItemsSource. Closing a tag removes its item from that list, then
/// raises Tag.ClosedEvent, which bubbles from here.
/// </summary>
public class TagContainer : ItemsControl
{
    public TagContainer()
    {
        ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(WrapPanel)));
        // Covers what lies under it, such as CreateControlOpenFile's text box.
        Background = SystemColors.WindowBrush;
    }

    protected override DependencyObject GetContainerForItemOverride() => new Tag(this);

    protected override bool IsItemItsOwnContainerOverride(object item) => item is Tag;

    protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
    {
        base.PrepareContainerForItemOverride(element, item);
        ((Tag)element).Text = item?.ToString();
    }

    internal void Close(Tag tag)
    {
        (ItemsSource as IList)?.Remove(ItemContainerGenerator.ItemFromContainer(tag));
        RaiseEvent(new RoutedEventArgs(HandyControl.Controls.Tag.ClosedEvent, tag));
    }
}

/// <summary>
/// An item's text with a button that closes it.
/// </summary>
public class Tag : DockPanel
{
    public static readonly RoutedEvent ClosedEvent = EventManager.RegisterRoutedEvent(
        "Closed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Tag));

    private readonly TextBlock text = new() { VerticalAlignment = VerticalAlignment.Center };

    internal Tag(TagContainer owner)
    {
        Margin = new Thickness(2);
        var close = new Button { Content = "×", Margin = new Thickness(4, 0, 0, 0) };
        close.Click += (s, e) => owner.Close(this);
        SetDock(close, Dock.Right);
        Children.Add(close);
        Children.Add(text);
    }

    internal string? Text
    {
        set => text.Text = value;
    }
}
