/*
 * Exposes the release shown by a list item and the two commands its taps run as bindable
 * properties. The release list item template reads them back by name through its templated-parent
 * binding context.
 */
using System.Windows.Input;
using rennozo.Models.Releases;

namespace valraNix.Controls;

public partial class ReleaseListItemView : ContentView
{
    public ReleaseListItem ReleaseListItem
    {
        get { return (ReleaseListItem)GetValue(InformationalReleaseListItemProperty); }
        set { SetValue(InformationalReleaseListItemProperty, value); }
    }

    /// <summary>
    /// Registered as "ReleaseListItem" rather than under the field's name. Template paths such as
    /// "ReleaseListItem.DateSent" resolve through that string, so the two must match. No default
    /// value is given, so it reads null until bound.
    /// </summary>
    public static readonly BindableProperty InformationalReleaseListItemProperty =
        BindableProperty.Create(propertyName: "ReleaseListItem",
            returnType: typeof(ReleaseListItem),
            declaringType: typeof(ReleaseListItemView)
        );

    public ICommand NavigateCommand
    {
        get { return (ICommand)GetValue(NavigateCommandProperty); }
        set { SetValue(NavigateCommandProperty, value); }
    }

    /// <summary>
    /// Run by a tap on the card or its artwork, with the bound ReleaseListItem as the parameter.
    /// </summary>
    public static readonly BindableProperty NavigateCommandProperty =
        BindableProperty.Create(propertyName: "NavigateCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(ReleaseListItemView)
        );

    public ICommand PlayOnSpotifyCommand
    {
        get { return (ICommand)GetValue(PlayOnSpotifyCommandProperty); }
        set { SetValue(PlayOnSpotifyCommandProperty, value); }
    }

    public static readonly BindableProperty PlayOnSpotifyCommandProperty =
        BindableProperty.Create(propertyName: "PlayOnSpotifyCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(ReleaseListItemView)
        );

    public ReleaseListItemView()
    {
		InitializeComponent();
    }
}
