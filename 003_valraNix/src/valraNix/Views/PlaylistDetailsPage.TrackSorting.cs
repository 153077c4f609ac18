/*
 * Shows a playlist's tracks, each row drawn by a template built in code from artwork plus four
 * text labels. The constructor takes the view model that InitializeComponent placed in
 * BindingContext, passes it the playlist, and starts track population and token fetching in the
 * background. Prompt visibility flags are raised on entry and cleared in OnDisappearing.
 */
using rennozo.Models.Spotify;
using valraNix.VMs;
using CommunityToolkit.Maui.Behaviors;

namespace valraNix.Views;

public partial class PlaylistDetailsPage : ContentPage
{
	private readonly PlaylistTracksViewModel _vm;

	public PlaylistDetailsPage(Playlist playlist, List<PlaylistTrack> playlistTracks, bool prompt)
	{
		InitializeComponent();

		CollectionToSort.ItemTemplate = CreateTrackTemplate();

        Title = "Loading...";

        // The cast throws if InitializeComponent did not set a PlaylistTracksViewModel as the
        // binding context.
        _vm = (PlaylistTracksViewModel)BindingContext;
        _vm.SelectedPlaylist = playlist;
		// Gives 100 on iOS and 80 on every other platform.
		_vm.TopBarHeight = DeviceInfo.Current.Platform == DevicePlatform.iOS ? 100 : 80;
		// Neither task is awaited, so the constructor returns before tracks or tokens arrive.
		Task.Run(() => _vm.PopulatePlaylistTracksCommand.ExecuteAsync(playlistTracks));
		Task.Run(() => _vm.GetScopedAccessTokensCommand.ExecuteAsync(null));

        if (DeviceInfo.Platform == DevicePlatform.Android)
		{
			CollectionToSort.Behaviors.Add(new TouchBehavior
			{
                LongPressCommand = _vm.SortAppleTracksCommand,
				PressedScale = 0.98,
				PressedOpacity = 1,
            });
		}

		// IsPrompted stops a second prompt until OnDisappearing resets it.
		if (!_vm.IsPrompted && prompt)
		{
            _vm.IsScopedAccessTokenMessageVisible = true;
            _vm.IsAppleMusicVisible = true;
            _vm.IsSpotifyVisible = true;
            _vm.IsPrompted = true;
        }
    }

	private static DataTemplate CreateTrackTemplate()
	{
		return new DataTemplate(() =>
		{
			var artwork = new Image
			{
				WidthRequest = 50,
				HeightRequest = 50,
				Aspect = Aspect.AspectFill,
			};
			// Binds through the nested path Artwork.Url on each track.
			artwork.SetBinding(Image.SourceProperty, "Artwork.Url");

			var trackName = new Label { FontAttributes = FontAttributes.Bold };
			trackName.SetBinding(Label.TextProperty, nameof(PlaylistTrack.TrackName));

			var artists = new Label();
			artists.SetBinding(Label.TextProperty, nameof(PlaylistTrack.Artists));

			var releaseName = new Label();
			releaseName.SetBinding(Label.TextProperty, nameof(PlaylistTrack.ReleaseName));

			var dateAdded = new Label();
			dateAdded.SetBinding(Label.TextProperty, nameof(PlaylistTrack.DateAdded));

			var details = new VerticalStackLayout
			{
				Children = { trackName, artists, releaseName, dateAdded }
			};

			// The Auto column fits the 50-wide artwork, and the Star column takes the remaining
			// width for the details.
			var grid = new Grid
			{
				Padding = 5,
				ColumnSpacing = 10,
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = GridLength.Star },
				}
			};
			grid.Add(artwork, 0, 0);
			grid.Add(details, 1, 0);

			return grid;
		});
	}

    protected override void OnDisappearing()
    {
        // With null tracks the flags stay set and base.OnDisappearing is not called.
        if (_vm.PlaylistTracks == null) return;

        _vm.IsPrompted = false;
		_vm.IsScopedAccessTokenMessageVisible = false;
		_vm.IsAppleMusicVisible = false;
		_vm.IsSpotifyVisible = false;

        base.OnDisappearing();
    }
}
