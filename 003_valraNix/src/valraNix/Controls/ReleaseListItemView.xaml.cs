/*
 * A reusable view for one release entry that exposes the release and two commands as bindable
 * properties, so a parent list template can bind its item and actions in one place.
 */
using System.Windows.Input;
using rennozo.Models.Releases;

namespace valraNix.Controls;

public partial class ReleaseListItemView : ContentView
{
	public ReleaseListItemView()
	{
		// Builds the child elements from the paired markup, so any binding inside that markup only
		// exists after this call.
		InitializeComponent();
	}

    /// <summary>
    /// Two-way mode sends a value set by the view back to the bound source, and the default starts
    /// the property as null.
    /// </summary>
    public static readonly BindableProperty ReleaseListItemProperty = BindableProperty.Create(
        nameof(ReleaseListItem), 
        typeof(ReleaseListItem), 
        typeof(ReleaseListItemView), 
        default(ReleaseListItem),
        BindingMode.TwoWay);

    public ReleaseListItem ReleaseListItem
    {
        // Bindings call GetValue and SetValue directly and skip this wrapper, so logic added here
        // would not run for bound values.
        get { return (ReleaseListItem)GetValue(ReleaseListItemProperty); }
        set { SetValue(ReleaseListItemProperty, value); }
    }

    public static readonly BindableProperty NavigateCommandProperty = BindableProperty.Create(
        nameof(NavigateCommand), 
        typeof(ICommand), 
        typeof(ReleaseListItemView), 
        default(ICommand),
        BindingMode.TwoWay);

    public ICommand NavigateCommand
    {
        get { return (ICommand)GetValue(NavigateCommandProperty); }
        set { SetValue(NavigateCommandProperty, value); }
    }

    /// <summary>
    /// Like NavigateCommand, it stays null until a parent binds it.
    /// </summary>
    public static readonly BindableProperty PlayOnSpotifyCommandProperty = BindableProperty.Create(
        nameof(PlayOnSpotifyCommand),
        typeof(ICommand),
        typeof(ReleaseListItemView),
        default(ICommand),
        BindingMode.TwoWay);

    public ICommand PlayOnSpotifyCommand
    {
        get { return (ICommand)GetValue(PlayOnSpotifyCommandProperty); }
        set { SetValue(PlayOnSpotifyCommandProperty, value); }
    }
}
