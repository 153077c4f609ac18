/*
 * A MAUI content view for one artist entry, exposing the UserArtist entity and a navigation
 * command as bindable properties that default to TwoWay binding.
 */
using rennozo.Models.Entities;
using System.Windows.Input;

namespace valraNix.Controls;

public partial class UserArtistListView : ContentView
{
	public UserArtistListView()
	{
		InitializeComponent();
	}

    public static readonly BindableProperty ArtistProperty = BindableProperty.Create(
        nameof(Artist), 
        typeof(UserArtist), 
        typeof(UserArtistListView), 
        default(UserArtist), 
        BindingMode.TwoWay);

    /// <summary>
    /// Reads and writes go through GetValue and SetValue, so a value set here and a bound value are
    /// the same one.
    /// </summary>
    public UserArtist Artist
    {
        get { return (UserArtist)GetValue(ArtistProperty); }
        set { SetValue(ArtistProperty, value); }
    }

    public static readonly BindableProperty NavigateCommandProperty = BindableProperty.Create(
      nameof(NavigateCommand), 
      typeof(ICommand), 
      typeof(UserArtistListView), 
      default(ICommand), 
      BindingMode.TwoWay);

    public ICommand NavigateCommand
    {
        get { return (ICommand)GetValue(NavigateCommandProperty); }
        set { SetValue(NavigateCommandProperty, value); }
    }
}
