/*
 * Defines a header content view with a bindable heading, an icon string and a command for that
 * icon. The accessors only wrap the bindable store, and the class adds no logic.
 */
using System.Windows.Input;

namespace valraNix.Controls;

public class HeaderView : ContentView
{
    public string Heading
    {
        get { return (string)GetValue(HeadingProperty); }
        set { SetValue(HeadingProperty, value); }
    }

    public string Icon
    {
        get { return (string)GetValue(IconProperty); }
        set { SetValue(IconProperty, value); }
    }

    public ICommand IconCommand
    {
        get { return (ICommand)GetValue(IconCommandProperty); }
        set { SetValue(IconCommandProperty, value); }
    }

    /// <summary>
    /// No default value is given for any of the three properties, so each reads as null until it is
    /// bound or set.
    /// </summary>
    public static readonly BindableProperty HeadingProperty =
        BindableProperty.Create(nameof(Heading), typeof(string), typeof(HeaderView));

    public static readonly BindableProperty IconProperty =
        BindableProperty.Create(nameof(Icon), typeof(string), typeof(HeaderView));

    public static readonly BindableProperty IconCommandProperty =
        BindableProperty.Create(nameof(IconCommand), typeof(ICommand), typeof(HeaderView));

    public HeaderView()
	{
	}
}
