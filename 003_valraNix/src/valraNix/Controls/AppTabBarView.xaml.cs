/*
 * Defines a tab bar content view with three bindable properties: the current tab name, the command
 * to run for navigation, and a string parameter for that command. The accessors only wrap GetValue
 * and SetValue, and the class adds no behaviour of its own.
 */
using System.Windows.Input;

namespace valraNix.Controls;

public class AppTabBarView : ContentView
{
    public string CurrentTab
    {
        get { return (string)GetValue(CurrentTabProperty); }
        set { SetValue(CurrentTabProperty, value); }
    }

    public ICommand NavigateCommand
    {
        get { return (ICommand)GetValue(NavigateCommandProperty); }
        set { SetValue(NavigateCommandProperty, value); }
    }

    public string NavigateParameter
    {
        get { return (string)GetValue(NavigateParameterProperty); }
        set { SetValue(NavigateParameterProperty, value); }
    }

    /// <summary>
    /// None of the three properties has a default value, so CurrentTab, NavigateCommand and
    /// NavigateParameter are all null until bound or set.
    /// </summary>
    public static readonly BindableProperty CurrentTabProperty =
        BindableProperty.Create(nameof(CurrentTab), typeof(string), typeof(AppTabBarView));

    public static readonly BindableProperty NavigateCommandProperty =
        BindableProperty.Create(nameof(NavigateCommand), typeof(ICommand), typeof(AppTabBarView));

    public static readonly BindableProperty NavigateParameterProperty =
        BindableProperty.Create(nameof(NavigateParameter), typeof(string), typeof(AppTabBarView));

    public AppTabBarView()
	{
	}
}
