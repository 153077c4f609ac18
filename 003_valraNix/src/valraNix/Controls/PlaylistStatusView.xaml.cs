/*
 * A MAUI content view for a playlist's status, exposing a checked flag, an exists flag, a display
 * flag, a tap command and that command's parameter as bindable properties for a parent page to
 * bind. Each CLR property only wraps GetValue and SetValue, so bindings, styles and code setters
 * all share one stored value. Every property defaults to TwoWay binding, so a binding that names
 * no mode also writes changes made inside the control back to its source.
 */
using System.Windows.Input;

namespace valraNix.Controls;

public partial class PlaylistStatusView : ContentView
{
	public PlaylistStatusView()
	{
		// Builds the elements declared in the paired XAML, so it has to run before any of them are
		// used.
		InitializeComponent();
	}

    public static readonly BindableProperty StatusCheckedProperty = BindableProperty.Create(
        nameof(StatusChecked), typeof(bool), typeof(PlaylistStatusView), default(bool), BindingMode.TwoWay);

    public bool StatusChecked
    {
        get { return (bool)GetValue(StatusCheckedProperty); }
        set { SetValue(StatusCheckedProperty, value); }
    }

    public static readonly BindableProperty ExistsProperty = BindableProperty.Create(
        nameof(Exists), typeof(bool), typeof(PlaylistStatusView), default(bool), BindingMode.TwoWay);

    public bool Exists
    {
        get { return (bool)GetValue(ExistsProperty); }
        set { SetValue(ExistsProperty, value); }
    }

    /// <summary>
    /// Unlike the other flags, this one starts as true when nothing sets or binds it.
    /// </summary>
    public static readonly BindableProperty DisplayOnlyIfNotExistsProperty = BindableProperty.Create(
      nameof(DisplayOnlyIfNotExists), typeof(bool), typeof(PlaylistStatusView), true, BindingMode.TwoWay);

    public bool DisplayOnlyIfNotExists
    {
        get { return (bool)GetValue(DisplayOnlyIfNotExistsProperty); }
        set { SetValue(DisplayOnlyIfNotExistsProperty, value); }
    }

    public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(
        nameof(TapCommand), typeof(ICommand), typeof(PlaylistStatusView), default(ICommand), BindingMode.TwoWay);

    public ICommand TapCommand
    {
        get { return (ICommand)GetValue(TapCommandProperty); }
        set { SetValue(TapCommandProperty, value); }
    }

    public static readonly BindableProperty TapCommandParameterProperty = BindableProperty.Create(
        nameof(TapCommandParameter), typeof(object), typeof(PlaylistStatusView), default(object), BindingMode.TwoWay);

    /// <summary>
    /// Typed as object, so any value can be handed on with the tap command.
    /// </summary>
    public object TapCommandParameter
    {
        get { return GetValue(TapCommandParameterProperty); }
        set { SetValue(TapCommandParameterProperty, value); }
    }
}
