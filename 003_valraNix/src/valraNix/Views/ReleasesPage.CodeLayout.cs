/*
 * Builds the releases page layout in code and binds each control to ReleasesViewModel members by
 * name. Grid row 2 stacks the refresh list, offline label, failure panel and busy indicator, so
 * visibility bindings decide which one shows.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Views;
using valraNix.ViewModels;
using rennozo.Models.Collections;
using rennozo.Models.Releases;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace valraNix.Views;

public partial class ReleasesPage : ContentPage
{
	public ReleasesPage()
	{
		InitializeComponent();
	}

	private void InitializeComponent()
	{
		var appearingBehavior = new EventToCommandBehavior { EventName = nameof(Appearing) };
		appearingBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(ReleasesViewModel.LoadReleasesCommand));
		Behaviors.Add(appearingBehavior);

		var searchToolbarItem = new ToolbarItem { Text = "Search" };
		searchToolbarItem.SetBinding(MenuItem.CommandProperty, nameof(ReleasesViewModel.ToggleSearchCommand));
		ToolbarItems.Add(searchToolbarItem);

		var searchBar = new SearchBar { Placeholder = "Search releases" };
		searchBar.SetBinding(IsVisibleProperty, nameof(ReleasesViewModel.DisplaySearch));
		searchBar.SetBinding(SearchBar.TextProperty, nameof(ReleasesViewModel.SearchTerm), BindingMode.TwoWay);
		var searchChangedBehavior = new EventToCommandBehavior
		{
			EventName = nameof(SearchBar.TextChanged),
			CommandParameter = searchBar
		};
		searchChangedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, nameof(ReleasesViewModel.SearchChangedCommand));
		searchBar.Behaviors.Add(searchChangedBehavior);

		var filtersLayout = new HorizontalStackLayout { Spacing = 8 };
		filtersLayout.SetBinding(IsVisibleProperty, nameof(ReleasesViewModel.DisplayFilters));
		filtersLayout.Add(CreateFilterButton("Singles", nameof(ReleasesViewModel.DisplaySingleFilter), "Single"));
		filtersLayout.Add(CreateFilterButton("Albums", nameof(ReleasesViewModel.DisplayAlbumFilter), "Album"));
		filtersLayout.Add(CreateFilterButton("Compilations", nameof(ReleasesViewModel.DisplayCompilationFilter), "Compilation"));

		var refreshView = new RefreshView();
		refreshView.SetBinding(RefreshView.CommandProperty, nameof(ReleasesViewModel.RefreshReleasesDataCommand));
		refreshView.SetBinding(RefreshView.IsRefreshingProperty, nameof(ReleasesViewModel.IsRefreshing), BindingMode.TwoWay);
		refreshView.SetBinding(IsEnabledProperty, nameof(ReleasesViewModel.IsNotBusy));

		var releasesView = new CollectionView { RemainingItemsThreshold = 1 };
		releasesView.SetBinding(ItemsView.ItemsSourceProperty, nameof(ReleasesViewModel.FilteredReleaseListItems));
		releasesView.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, nameof(ReleasesViewModel.LoadMoreCommand));
		refreshView.Content = releasesView;

		var offlineLabel = new Label
		{
			Text = "You are offline.",
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		offlineLabel.SetBinding(IsVisibleProperty, nameof(ReleasesViewModel.IsOffline));

		var failedLayout = new VerticalStackLayout
		{
			Spacing = 8,
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		failedLayout.SetBinding(IsVisibleProperty, nameof(ReleasesViewModel.LoadingDataFailed));
		failedLayout.Add(new Label { Text = "Loading the releases failed." });
		var retryButton = new Button { Text = "Retry" };
		retryButton.SetBinding(Button.CommandProperty, nameof(ReleasesViewModel.LoadReleasesCommand));
		failedLayout.Add(retryButton);

		var busyIndicator = new ActivityIndicator
		{
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, nameof(ReleasesViewModel.IsBusy));
		busyIndicator.SetBinding(IsVisibleProperty, nameof(ReleasesViewModel.IsBusy));

		var tabButton = new Button { Text = "Releases", CommandParameter = "Releases" };
		tabButton.SetBinding(Button.CommandProperty, nameof(ReleasesViewModel.TabNavigateCommand));

		var layout = new Grid
		{
			RowDefinitions =
			{
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star),
				new RowDefinition(GridLength.Auto)
			}
		};
		layout.Add(searchBar, 0, 0);
		layout.Add(filtersLayout, 0, 1);
		layout.Add(refreshView, 0, 2);
		layout.Add(offlineLabel, 0, 2);
		layout.Add(failedLayout, 0, 2);
		layout.Add(busyIndicator, 0, 2);
		layout.Add(tabButton, 0, 3);

		Content = layout;
	}

	private static Button CreateFilterButton(string text, string displayPath, string releaseType)
	{
		var button = new Button { Text = text, CommandParameter = releaseType };
		// Bolds the button while the view model property named by displayPath is true.
		var selectedTrigger = new DataTrigger(typeof(Button))
		{
			Binding = new Binding(displayPath),
			Value = true
		};
		selectedTrigger.Setters.Add(new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold });
		button.Triggers.Add(selectedTrigger);
		// The filter buttons share one toggle command and are told apart only by the release type
		// string in CommandParameter.
		button.SetBinding(Button.CommandProperty, nameof(ReleasesViewModel.ToggleReleaseTypeFilterCommand));
		return button;
	}
}
