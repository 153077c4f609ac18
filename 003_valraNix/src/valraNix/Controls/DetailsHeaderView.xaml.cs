/*
 * Defines a header content view with a bindable heading string and two bindable commands, one for
 * back and one for a menu. The properties only wrap GetValue and SetValue, and the class adds no
 * behaviour of its own.
 */
using System.Windows.Input;

namespace valraNix.Controls;

public class DetailsHeaderView : ContentView
{
    public string Heading
    {
        get { return (string)GetValue(HeadingProperty); }
        set { SetValue(HeadingProperty, value); }
    }


    public ICommand BackCommand
    {
        get { return (ICommand)GetValue(BackCommandProperty); }
        set { SetValue(BackCommandProperty, value); }
    }

    public ICommand MenuCommand
    {
        get { return (ICommand)GetValue(MenuCommandProperty); }
        set { SetValue(MenuCommandProperty, value); }
    }


    /// <summary>
    /// None of these properties has a default value, so the heading and both commands are null
    /// until they are bound or set.
    /// </summary>
    public static readonly BindableProperty HeadingProperty =
        BindableProperty.Create(nameof(Heading), typeof(string), typeof(DetailsHeaderView));

    public static readonly BindableProperty BackCommandProperty =
        BindableProperty.Create(nameof(BackCommand), typeof(ICommand), typeof(DetailsHeaderView));

    public static readonly BindableProperty MenuCommandProperty =
        BindableProperty.Create(nameof(MenuCommand), typeof(ICommand), typeof(DetailsHeaderView));

    public DetailsHeaderView()
    {
    }
}
