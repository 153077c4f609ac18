using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Converters;
using valraNix.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

namespace valraNix.Views;

public class PlaylistDetailsPage : ContentPage
{
	public PlaylistDetailsPage()
	{
		InitializeComponent();
		
		BindingContext = MauiProgram.Services?.GetRequiredService<PlaylistDetailsViewModel>();
	}

	private void InitializeComponent()
	{
		var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
		appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(PlaylistDetailsViewModel.LoadPlaylistDetailsCommand));
		Behaviors.Add(appearingBehavior);

		var backButton = new Button();
		backButton.SetBinding(Button.CommandProperty, nameof(PlaylistDetailsViewModel.GoBackCommand));
		backButton.SetBinding(IsEnabledProperty, nameof(PlaylistDetailsViewModel.IsNotBusy));

		var menuButton = new Button();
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

		var defaultInfo = new Label();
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

		var recreateButton = new Button();
		recreateButton.SetBinding(Button.CommandProperty, nameof(PlaylistDetailsViewModel.DisplayRecreatePlaylistCommand));
		recreateButton.SetBinding(IsVisibleProperty, nameof(PlaylistDetailsViewModel.PlaylistDefault));

		var deleteButton = new Button();
		deleteButton.SetBinding(IsVisibleProperty, nameof(PlaylistDetailsViewModel.PlaylistDefault), converter: new InvertedBoolConverter());
		deleteButton.SetBinding(Button.CommandProperty, nameof(PlaylistDetailsViewModel.DisplayDeletePlaylistCommand));

		var filtersHeader = new Label();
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
				tracksIndicator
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
}
