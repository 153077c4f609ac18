/*
 * Builds the label details page in code: a scrolling grid holding a header, the label name, a
 * playlist card, and lists of excluded and matching artists, with busy, failure and connectivity
 * views stacked in the same root grid cell. Every binding is a path on the view model that the
 * constructor assigns as BindingContext. The Loaded event runs LoadLabelCommand, and the failure
 * view reuses it as its retry. Both artist lists share one row factory that differs only in the
 * selection command.
 */
using System;
using CommunityToolkit.Maui.Behaviors;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using rennozo.Models.Resources;
using valraNix.Controls;
using valraNix.Converters;
using valraNix.Models;
using valraNix.ViewModels;

namespace valraNix.Views;

public partial class LabelDetailsPage : ContentPage
{
	private ScrollView ScrollView = null!;
	private Grid PageGrid = null!;
	private DetailsHeaderView Header = null!;

	public LabelDetailsPage(LabelDetailsViewModel viewModel)
	{
		// Bindings are built as bare paths, so they all resolve once BindingContext is assigned on
		// the next line.
		InitializeComponent();
		BindingContext = viewModel;
	}

	private void InitializeComponent()
	{
		BackgroundColor = (Color)GetResource("PageBackground");
		Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
		Shell.SetNavBarIsVisible(this, false);
		Shell.SetPresentationMode(this, PresentationMode.Animated);
		Shell.SetTabBarIsVisible(this, false);

		var loadedBehavior = new EventToCommandBehavior();
		loadedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "LoadLabelCommand");
		loadedBehavior.EventName = "Loaded";
		Behaviors.Add(loadedBehavior);

		Resources.Add("CollectionContainsMultiConverter", new CollectionContainsMultiConverter());

		var rootGrid = new Grid
		{
			RowDefinitions = { new RowDefinition(GridLength.Star) }
		};

		ScrollView = new ScrollView
		{
			VerticalOptions = LayoutOptions.FillAndExpand
		};

		PageGrid = new Grid
		{
			ColumnDefinitions =
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto),
				new ColumnDefinition(new GridLength(40))
			},
			ColumnSpacing = 0,
			RowDefinitions =
			{
				new RowDefinition(new GridLength(44)),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(new GridLength(41)),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(new GridLength(41)),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(new GridLength(41)),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star)
			}
		};
		PageGrid.Style = (Style)GetResource("page-grid");

		// Header
		Header = new DetailsHeaderView();
		Grid.SetRow(Header, 0);
		Grid.SetColumn(Header, 0);
		Grid.SetColumnSpan(Header, 3);
		Header.SetBinding(DetailsHeaderView.BackCommandProperty, "GoBackCommand");
		Header.SetBinding(IsVisibleProperty, "IsNotBusy");
		Header.SetBinding(DetailsHeaderView.MenuCommandProperty, "DisplayMenuCommand");
		PageGrid.Children.Add(Header);

		// Label name and type
		var titleStack = new VerticalStackLayout();
		Grid.SetRow(titleStack, 1);
		Grid.SetColumnSpan(titleStack, 3);
		titleStack.Margin = new Thickness(0, 24, 0, 0);
		titleStack.SetBinding(IsVisibleProperty, "IsNotBusy");
		titleStack.Spacing = 8;
		titleStack.VerticalOptions = LayoutOptions.End;

		var labelNameLabel = new Label();
		labelNameLabel.Style = (Style)GetResource("heading-h1");
		labelNameLabel.SetBinding(Label.TextProperty, "LabelName");
		titleStack.Children.Add(labelNameLabel);

		var customFrame = new Frame
		{
			Margin = new Thickness(0, 0, 0, 0),
			HorizontalOptions = LayoutOptions.Start
		};
		customFrame.SetBinding(IsVisibleProperty, "Label.Custom");
		customFrame.Style = (Style)GetResource("itemtype-frame");
		var customLabel = new Label();
		customLabel.Style = (Style)GetResource("itemtype-label");
		customLabel.Text = UIResources.LabelCustom;
		customFrame.Content = customLabel;
		titleStack.Children.Add(customFrame);
		PageGrid.Children.Add(titleStack);

		// Playlist
		var playlistHeading = new Label();
		Grid.SetRow(playlistHeading, 2);
		Grid.SetColumn(playlistHeading, 0);
		Grid.SetColumnSpan(playlistHeading, 3);
		playlistHeading.Margin = new Thickness(0, 16, 0, 0);
		playlistHeading.SetBinding(IsVisibleProperty, "IsNotBusy");
		playlistHeading.Style = (Style)GetResource("heading-h2");
		playlistHeading.Text = UIResources.PlaylistHeading;
		PageGrid.Children.Add(playlistHeading);

		var playlistFrame = new Frame();
		Grid.SetRow(playlistFrame, 3);
		Grid.SetColumn(playlistFrame, 0);
		Grid.SetColumnSpan(playlistFrame, 3);
		playlistFrame.Margin = new Thickness(0, 0, 0, 16);
		playlistFrame.SetBinding(IsVisibleProperty, "IsNotBusy");
		var changePlaylistTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		changePlaylistTap.SetBinding(TapGestureRecognizer.CommandProperty, "DisplayChangePlaylistCommand");
		playlistFrame.GestureRecognizers.Add(changePlaylistTap);

		var playlistGrid = new Grid
		{
			ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
			ColumnSpacing = 12,
			RowDefinitions = { new RowDefinition(GridLength.Auto) }
		};

		var playlistStack = new VerticalStackLayout
		{
			MinimumHeightRequest = 75,
			Spacing = 12
		};
		Grid.SetRow(playlistStack, 0);
		Grid.SetColumn(playlistStack, 0);
		playlistStack.Children.Add(new Label { Text = UIResources.LabelPlaylistText });

		var playlistNameFrame = new Frame { HorizontalOptions = LayoutOptions.Start };
		playlistNameFrame.Triggers.Add(CreateDataTrigger(typeof(Frame), "Playlist.Default", "True", StyleProperty, GetResource("itemtype-framepurple")));
		playlistNameFrame.Triggers.Add(CreateDataTrigger(typeof(Frame), "Playlist.Default", "False", StyleProperty, GetResource("itemtype-frameplaylist")));
		var playlistNameLabel = new Label { LineBreakMode = LineBreakMode.TailTruncation };
		playlistNameLabel.Style = (Style)GetResource("itemtype-label");
		playlistNameLabel.SetBinding(Label.TextProperty, "Playlist.Name");
		playlistNameFrame.Content = playlistNameLabel;
		playlistStack.Children.Add(playlistNameFrame);
		playlistGrid.Children.Add(playlistStack);

		var editImage = new Image();
		Grid.SetRow(editImage, 0);
		Grid.SetColumn(editImage, 1);
		editImage.Source = ImageSource.FromFile("edit");
		editImage.Style = (Style)GetResource("icon-edit");
		editImage.VerticalOptions = LayoutOptions.End;
		playlistGrid.Children.Add(editImage);

		playlistFrame.Content = playlistGrid;
		PageGrid.Children.Add(playlistFrame);

		// Excluded artists
		var excludedHeading = new Label();
		Grid.SetRow(excludedHeading, 4);
		Grid.SetColumn(excludedHeading, 0);
		Grid.SetColumnSpan(excludedHeading, 2);
		excludedHeading.Margin = new Thickness(0, 16, 0, 0);
		excludedHeading.SetBinding(IsVisibleProperty, "IsNotBusy");
		excludedHeading.Style = (Style)GetResource("heading-h2");
		excludedHeading.Text = UIResources.LabelExcludedArtistsHeading;
		PageGrid.Children.Add(excludedHeading);

		var deleteImage = new Image();
		Grid.SetRow(deleteImage, 4);
		Grid.SetColumn(deleteImage, 3);
		deleteImage.Margin = new Thickness(0, 16, 0, 0);
		deleteImage.HorizontalOptions = LayoutOptions.End;
		deleteImage.SetBinding(IsVisibleProperty, "IsNotBusy");
		deleteImage.Source = ImageSource.FromFile("delete");
		deleteImage.Style = (Style)GetResource("icon");
		var deleteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		deleteTap.SetBinding(TapGestureRecognizer.CommandProperty, "DeleteExcludedArtistsCommand");
		deleteImage.GestureRecognizers.Add(deleteTap);
		deleteImage.Triggers.Add(CreateDataTrigger(typeof(Image), "ExcludedArtistsSelected", "False", OpacityProperty, 0.3));
		PageGrid.Children.Add(deleteImage);

		var excludedArtistsStack = new VerticalStackLayout();
		Grid.SetRow(excludedArtistsStack, 5);
		Grid.SetColumn(excludedArtistsStack, 0);
		Grid.SetColumnSpan(excludedArtistsStack, 3);
		excludedArtistsStack.SetBinding(BindableLayout.ItemsSourceProperty, "SelectableExcludedArtists");
		excludedArtistsStack.SetBinding(IsVisibleProperty, "IsNotBusy");
		BindableLayout.SetItemTemplate(excludedArtistsStack, new DataTemplate(LoadExcludedArtistTemplate));

		var noExcludedArtistsLabel = new Label();
		noExcludedArtistsLabel.Style = (Style)GetResource("noitems-label");
		noExcludedArtistsLabel.Text = UIResources.LabelExcludedArtistsNoItems;
		noExcludedArtistsLabel.Triggers.Add(CreateDataTrigger(typeof(Label), "ExcludedArtistsLoading", "False", IsVisibleProperty, true));
		noExcludedArtistsLabel.Triggers.Add(CreateDataTrigger(typeof(Label), "ExcludedArtistsLoading", "True", IsVisibleProperty, false));
		BindableLayout.SetEmptyView(excludedArtistsStack, noExcludedArtistsLabel);
		PageGrid.Children.Add(excludedArtistsStack);

		// Matching artists
		var matchingHeadingStack = new HorizontalStackLayout();
		Grid.SetRow(matchingHeadingStack, 6);
		Grid.SetColumn(matchingHeadingStack, 0);
		Grid.SetColumnSpan(matchingHeadingStack, 2);
		matchingHeadingStack.Margin = new Thickness(0, 16, 0, 0);
		matchingHeadingStack.SetBinding(IsVisibleProperty, "IsNotBusy");
		matchingHeadingStack.Spacing = 16;

		var matchingHeading = new Label { Margin = new Thickness(0, 0, 0, 0) };
		matchingHeading.Style = (Style)GetResource("heading-h2");
		matchingHeading.Text = UIResources.LabelMatchingArtistsHeading;
		matchingHeadingStack.Children.Add(matchingHeading);

		var infoImage = new Image
		{
			HeightRequest = 20,
			Source = ImageSource.FromFile("info"),
			VerticalOptions = LayoutOptions.Center,
			WidthRequest = 20
		};
		var infoTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		infoTap.SetBinding(TapGestureRecognizer.CommandProperty, "DisplayArtistInfoCommand");
		infoImage.GestureRecognizers.Add(infoTap);
		matchingHeadingStack.Children.Add(infoImage);
		PageGrid.Children.Add(matchingHeadingStack);

		var removeImage = new Image();
		Grid.SetRow(removeImage, 6);
		Grid.SetColumn(removeImage, 3);
		removeImage.Margin = new Thickness(0, 16, 0, 0);
		removeImage.HorizontalOptions = LayoutOptions.End;
		removeImage.SetBinding(IsVisibleProperty, "IsNotBusy");
		removeImage.Source = ImageSource.FromFile("remove");
		removeImage.Style = (Style)GetResource("icon");
		var excludeTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		excludeTap.SetBinding(TapGestureRecognizer.CommandProperty, "ExcludeArtistsCommand");
		removeImage.GestureRecognizers.Add(excludeTap);
		removeImage.Triggers.Add(CreateDataTrigger(typeof(Image), "LabelArtistsSelected", "False", OpacityProperty, 0.3));
		PageGrid.Children.Add(removeImage);

		var labelArtistsStack = new VerticalStackLayout();
		Grid.SetRow(labelArtistsStack, 7);
		Grid.SetColumn(labelArtistsStack, 0);
		Grid.SetColumnSpan(labelArtistsStack, 3);
		labelArtistsStack.SetBinding(BindableLayout.ItemsSourceProperty, "SelectableLabelArtists");
		labelArtistsStack.SetBinding(IsVisibleProperty, "IsNotBusy");
		labelArtistsStack.Triggers.Add(CreateDataTrigger(typeof(VerticalStackLayout), "ArtistsLoading", "False", IsVisibleProperty, true));
		labelArtistsStack.Triggers.Add(CreateDataTrigger(typeof(VerticalStackLayout), "ArtistsLoading", "True", IsVisibleProperty, false));
		BindableLayout.SetItemTemplate(labelArtistsStack, new DataTemplate(LoadLabelArtistTemplate));

		var noLabelArtistsLabel = new Label();
		noLabelArtistsLabel.Style = (Style)GetResource("noitems-label");
		noLabelArtistsLabel.Text = UIResources.LabelMatchingArtistsNoItems;
		noLabelArtistsLabel.Triggers.Add(CreateDataTrigger(typeof(Label), "ArtistsLoading", "False", IsVisibleProperty, true));
		noLabelArtistsLabel.Triggers.Add(CreateDataTrigger(typeof(Label), "ArtistsLoading", "True", IsVisibleProperty, false));
		BindableLayout.SetEmptyView(labelArtistsStack, noLabelArtistsLabel);
		PageGrid.Children.Add(labelArtistsStack);

		ScrollView.Content = PageGrid;
		rootGrid.Children.Add(ScrollView);

		// Busy, failure and connectivity states
		var busyIndicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center };
		busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
		busyIndicator.SetBinding(IsVisibleProperty, "IsBusy");
		busyIndicator.VerticalOptions = LayoutOptions.Center;
		rootGrid.Children.Add(busyIndicator);

		var dataLoadFailedView = new DataLoadFailedView();
		dataLoadFailedView.SetBinding(DataLoadFailedView.IsOfflineProperty, "IsOffline");
		dataLoadFailedView.SetBinding(IsVisibleProperty, "LoadingDataFailed");
		dataLoadFailedView.SetBinding(DataLoadFailedView.RetryCommandProperty, "LoadLabelCommand");
		rootGrid.Children.Add(dataLoadFailedView);

		var connectivityMessageView = new ConnectivityMessageView();
		connectivityMessageView.SetDynamicResource(TemplatedView.ControlTemplateProperty, "InternetConnTemplate");
		connectivityMessageView.VerticalOptions = LayoutOptions.End;
		rootGrid.Children.Add(connectivityMessageView);

		Content = rootGrid;
	}

	// An excluded artist (SelectableUserLabelExcludeArtist) or a matching artist (SelectableSearchArtist): tapping selects it
	private object LoadExcludedArtistTemplate() => CreateArtistItem("ExcludedArtistSelectedCommand");

	private object LoadLabelArtistTemplate() => CreateArtistItem("LabelArtistSelectedCommand");

	private Frame CreateArtistItem(string selectedCommand)
	{
		var frame = new Frame { Margin = new Thickness(0, 0, 0, 16) };
		frame.Style = (Style)GetResource("notitem-frame");
		// Selected rows take the ItemSelectedBackground colour, and the frame style returns when
		// Selected changes back.
		frame.Triggers.Add(CreateDataTrigger(typeof(Frame), "Selected", "True", VisualElement.BackgroundColorProperty, GetResource("ItemSelectedBackground")));
		var selectTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		// A row's own BindingContext is its artist item, so the command is reached through the
		// page's BindingContext, and "." passes the tapped item as the parameter.
		selectTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext." + selectedCommand, source: this));
		selectTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
		frame.GestureRecognizers.Add(selectTap);

		var artistGrid = new Grid
		{
			ColumnDefinitions = { new ColumnDefinition(new GridLength(48)), new ColumnDefinition(GridLength.Star), new ColumnDefinition(new GridLength(20)) },
			ColumnSpacing = 12
		};

		var artistImage = new Image { Aspect = Aspect.AspectFill, HeightRequest = 48, WidthRequest = 48 };
		artistImage.SetBinding(Image.SourceProperty, "Image");
		artistGrid.Children.Add(artistImage);

		var artistName = new Label { FontFamily = "Figtree-SemiBold", FontSize = 16, VerticalOptions = LayoutOptions.Center };
		Grid.SetColumn(artistName, 1);
		artistName.SetBinding(Label.TextProperty, "Name");
		artistGrid.Children.Add(artistName);

		var selectedImage = new Image { HeightRequest = 20, Source = ImageSource.FromFile("selectedtick"), VerticalOptions = LayoutOptions.Center, WidthRequest = 20 };
		Grid.SetColumn(selectedImage, 2);
		selectedImage.SetBinding(IsVisibleProperty, "Selected");
		artistGrid.Children.Add(selectedImage);

		frame.Content = artistGrid;
		return frame;
	}

	private object GetResource(string key)
	{
		// Page resources are checked first and then the application's, and a key found in neither
		// yields null.
		if (Resources.TryGetValue(key, out var value))
			return value;
		Application.Current!.Resources.TryGetValue(key, out value);
		return value;
	}

	/// <summary>
	/// The setter applies while the bound path equals value and is undone when it no longer does.
	/// </summary>
	private static DataTrigger CreateDataTrigger(Type targetType, string path, string value, BindableProperty property, object setterValue)
	{
		var trigger = new DataTrigger(targetType)
		{
			Binding = new Binding(path),
			Value = value
		};
		trigger.Setters.Add(new Setter { Property = property, Value = setterValue });
		return trigger;
	}
}
