/*
 * Builds the playlist details screen in code and binds each control by property-name path to the
 * PlaylistDetailsViewModel set as binding context. The Appearing event runs the load command, and
 * two static factories build the three filter rows and each track row.
 */
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Converters;
using rennozo.Models.Resources;
using PlaylistTrack = rennozo.Models.Spotify.PlaylistTrack;
using valraNix.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

namespace valraNix.Views;

public partial class PlaylistDetailsPage : ContentPage
{
	public PlaylistDetailsPage(PlaylistDetailsViewModel viewModel)
	{
		// Bindings are declared by path, so they resolve once BindingContext is assigned on the
		// next line.
		InitializeComponent();
		
		BindingContext = viewModel;
	}

	private void InitializeComponent()
	{
		var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
		appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(PlaylistDetailsViewModel.LoadPlaylistDetailsCommand));
		Behaviors.Add(appearingBehavior);

		var backButton = new Button { ImageSource = "back" };
		backButton.SetBinding(Button.CommandProperty, nameof(PlaylistDetailsViewModel.GoBackCommand));
		backButton.SetBinding(IsEnabledProperty, nameof(PlaylistDetailsViewModel.IsNotBusy));

		var menuButton = new Button { ImageSource = "menu" };
		menuButton.SetBinding(Button.CommandProperty, nameof(PlaylistDetailsViewModel.DisplayMenuCommand));
		menuButton.SetBinding(IsEnabledProperty, nameof(PlaylistDetailsViewModel.IsNotBusy));

		var header = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Auto),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			}
		};
		header.Add(backButton, 0);
		header.Add(menuButton, 2);

		var nameLabel = new Label();
		nameLabel.SetBinding(Label.TextProperty, nameof(PlaylistDetailsViewModel.PlaylistName));

		var defaultInfo = new Label { Text = UIResources.PlaylistDefault };
		defaultInfo.SetBinding(IsVisibleProperty, nameof(PlaylistDetailsViewModel.PlaylistDefault));
		var defaultInfoTap = new TapGestureRecognizer();
		defaultInfoTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PlaylistDetailsViewModel.DisplayDefaultInfoCommand));
		defaultInfo.GestureRecognizers.Add(defaultInfoTap);

		var tracksLabel = new Label();
		tracksLabel.SetBinding(Label.TextProperty, "Playlist.NumberOfTracksText");

		var descriptionLabel = new Label();
		descriptionLabel.SetBinding(IsVisibleProperty, nameof(PlaylistDetailsViewModel.PlaylistDescription), converter: new IsStringNotNullOrEmptyConverter());
		descriptionLabel.SetBinding(Label.TextProperty, nameof(PlaylistDetailsViewModel.PlaylistDescription));

		var playlistImage = new Image();
		playlistImage.SetBinding(IsEnabledProperty, nameof(PlaylistDetailsViewModel.IsNotBusy));
		playlistImage.SetBinding(Image.SourceProperty, "Playlist.Image");
		var imageTap = new TapGestureRecognizer { CommandParameter = playlistImage };
		imageTap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(PlaylistDetailsViewModel.AnimatePlaylistImageCommand));
		playlistImage.GestureRecognizers.Add(imageTap);

		var recreateButton = new Button { ImageSource = "recreate" };
		recreateButton.SetBinding(Button.CommandProperty, nameof(PlaylistDetailsViewModel.DisplayRecreatePlaylistCommand));
		recreateButton.SetBinding(IsVisibleProperty, nameof(PlaylistDetailsViewModel.PlaylistDefault));

		var deleteButton = new Button { ImageSource = "delete" };
		deleteButton.SetBinding(IsVisibleProperty, nameof(PlaylistDetailsViewModel.PlaylistDefault), converter: new InvertedBoolConverter());
		deleteButton.SetBinding(Button.CommandProperty, nameof(PlaylistDetailsViewModel.DisplayDeletePlaylistCommand));

		var filtersHeader = new Label { Text = UIResources.PlaylistFiltersHeading };
		filtersHeader.SetBinding(IsVisibleProperty, nameof(PlaylistDetailsViewModel.DisplayFilters));

		var artistFilter = CreateFilterRow(
			nameof(PlaylistDetailsViewModel.NavigateToArtistFiltersCommand),
			nameof(PlaylistDetailsViewModel.ArtistFilterCount),
			nameof(PlaylistDetailsViewModel.ArtistFilterHeading));

		var labelFilter = CreateFilterRow(
			nameof(PlaylistDetailsViewModel.NavigateToLabelFiltersCommand),
			nameof(PlaylistDetailsViewModel.LabelFilterCount),
			nameof(PlaylistDetailsViewModel.LabelFilterHeading));

		var genreFilter = CreateFilterRow(
			nameof(PlaylistDetailsViewModel.NavigateToGenreFiltersCommand),
			nameof(PlaylistDetailsViewModel.GenreFilterCount),
			nameof(PlaylistDetailsViewModel.GenreFilterHeading));

		var tracksIndicator = new ActivityIndicator();
		tracksIndicator.SetBinding(IsEnabledProperty, nameof(PlaylistDetailsViewModel.IsNotBusy));
		tracksIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(PlaylistDetailsViewModel.TracksLoading));
		tracksIndicator.SetBinding(IsVisibleProperty, nameof(PlaylistDetailsViewModel.TracksLoading));

		var tracksHeading = new Label { Text = UIResources.PlaylistLatestTracksHeading };
		var tracksList = new VerticalStackLayout();
		BindableLayout.SetItemTemplate(tracksList, new DataTemplate(CreateTrackRow));
		BindableLayout.SetEmptyView(tracksList, new Label { Text = UIResources.PlaylistLatestTracksNoItems });
		tracksList.SetBinding(BindableLayout.ItemsSourceProperty, nameof(PlaylistDetailsViewModel.PlaylistTracks));
		tracksList.SetBinding(IsVisibleProperty, nameof(PlaylistDetailsViewModel.TracksLoaded));

		var loadMoreButton = new Button { Text = UIResources.LoadMore };
		loadMoreButton.SetBinding(Button.CommandProperty, nameof(PlaylistDetailsViewModel.LoadMoreTracksCommand));
		loadMoreButton.SetBinding(IsVisibleProperty, nameof(PlaylistDetailsViewModel.DisplayLoadMore));
		loadMoreButton.SetBinding(IsEnabledProperty, nameof(PlaylistDetailsViewModel.IsNotLoadingMore));

		Content = new ScrollView
		{
			Content = new VerticalStackLayout
			{
				header,
				nameLabel,
				defaultInfo,
				tracksLabel,
				descriptionLabel,
				playlistImage,
				recreateButton,
				deleteButton,
				filtersHeader,
				artistFilter,
				labelFilter,
				genreFilter,
				tracksIndicator,
				tracksHeading,
				tracksList,
				loadMoreButton
			}
		};
	}

	private static View CreateFilterRow(string commandPath, string countPath, string headingPath)
	{
		var row = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			}
		};
		// Each row binds DisplayFilters itself, so the rows hide together with the filters
		// heading.
		row.SetBinding(IsVisibleProperty, nameof(PlaylistDetailsViewModel.DisplayFilters));

		var tap = new TapGestureRecognizer();
		tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
		row.GestureRecognizers.Add(tap);

		var countLabel = new Label();
		countLabel.SetBinding(Label.TextProperty, countPath);

		var headingLabel = new Label();
		headingLabel.SetBinding(Label.TextProperty, headingPath);

		row.Add(headingLabel, 0);
		row.Add(countLabel, 1);
		return row;
	}

	/// <summary>
	/// Serves as the DataTemplate factory, called once per track, with bindings resolving against
	/// that PlaylistTrack.
	/// </summary>
	private static View CreateTrackRow()
	{
		var artwork = new Image { WidthRequest = 48, HeightRequest = 48 };
		artwork.SetBinding(Image.SourceProperty, "Artwork.Url");

		var details = new VerticalStackLayout();
		foreach (var path in new[] { nameof(PlaylistTrack.TrackName), nameof(PlaylistTrack.Artists), nameof(PlaylistTrack.ReleaseName) })
		{
			var label = new Label();
			label.SetBinding(Label.TextProperty, path);
			details.Add(label);
		}
		var dateAdded = new Label();
		// "{0:d}" shows only the short date in the current culture.
		dateAdded.SetBinding(Label.TextProperty, nameof(PlaylistTrack.DateAdded), stringFormat: "{0:d}");
		details.Add(dateAdded);

		var row = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Auto),
				new ColumnDefinition(GridLength.Star)
			}
		};
		row.Add(artwork, 0);
		row.Add(details, 1);
		return row;
	}
}
