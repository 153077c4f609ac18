/*
 * A MAUI content view for one selectable artist entry, exposing the artist model, a navigate
 * command, a select command and a selected flag as bindable properties. Each CLR wrapper goes
 * through GetValue and SetValue, so bound values and values set in code share one store. Every
 * property defaults to TwoWay binding, so changes made inside the control flow back to the bound
 * source.
 */
using System.Windows.Input;
using valraNix.Models;

namespace valraNix.Controls;

public partial class SelectableUserArtistListView : ContentView
{
	public SelectableUserArtistListView()
	{
		// Builds the elements declared in the paired XAML before the control is shown.
		InitializeComponent();
	}

    public static readonly BindableProperty ArtistProperty = BindableProperty.Create(
        nameof(Artist), 
        typeof(SelectableUserArtist), 
        typeof(SelectableUserArtistListView), 
        default(SelectableUserArtist), 
        BindingMode.TwoWay);

    public SelectableUserArtist Artist
    {
        get { return (SelectableUserArtist)GetValue(ArtistProperty); }
        set { SetValue(ArtistProperty, value); }
    }

    public static readonly BindableProperty NavigateCommandProperty = BindableProperty.Create(
      nameof(NavigateCommand), 
      typeof(ICommand), 
      typeof(SelectableUserArtistListView), 
      default(ICommand), 
      BindingMode.TwoWay);

    public ICommand NavigateCommand
    {
        get { return (ICommand)GetValue(NavigateCommandProperty); }
        set { SetValue(NavigateCommandProperty, value); }
    }

    /// <summary>
    /// Kept separate from NavigateCommand, so a page can bind different actions for selecting and
    /// for navigating.
    /// </summary>
    public static readonly BindableProperty SelectCommandProperty = BindableProperty.Create(
     nameof(SelectCommand),
     typeof(ICommand),
     typeof(SelectableUserArtistListView),
     default(ICommand),
     BindingMode.TwoWay);

    public ICommand SelectCommand
    {
        get { return (ICommand)GetValue(SelectCommandProperty); }
        set { SetValue(SelectCommandProperty, value); }
    }

    public static readonly BindableProperty SelectedProperty = BindableProperty.Create(
        nameof(Selected),
        typeof(bool),
        typeof(SelectableUserArtistListView),
        null,
        BindingMode.TwoWay);

    /// <summary>
    /// The getter casts the stored value to bool.
    /// </summary>
    public bool Selected
    {
        get { return (bool)GetValue(SelectedProperty); }
        set { SetValue(SelectedProperty, value); }
    }
}
