/*
 * Builds the release details page in code: a scrolling grid with the header, summary tags,
 * artwork, artists, record label and tracks, all bound to the binding context. Busy, load-failure
 * and connectivity overlays share the root grid's single cell, and the page's Loaded event runs
 * LoadReleaseDetailsCommand.
 */
#nullable disable
using System.Collections.Generic;
using CommunityToolkit.Maui.Behaviors;
using CommunityToolkit.Maui.Converters;
using rennozo.Models.Resources;
using valraNix.Controls;
using valraNix.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace valraNix.Views;

public partial class ReleaseDetailsPage : ContentPage
{
	private ScrollView ScrollView;
	private DetailsHeaderView Header;
	private Image ReleaseImage;

	/// <summary>
	/// Row 6 holds both the label frame and the no-label text; triggers on IsBusy and HasLabel show
	/// only one of them.
	/// </summary>
	private void InitializeComponent()
	{
		ScrollView = new ScrollView { VerticalOptions = LayoutOptions.FillAndExpand };
		Header = new DetailsHeaderView();
		ReleaseImage = new Image { Aspect = Aspect.AspectFill, Opacity = 0 };

		var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
		NameScope.SetNameScope(this, nameScope);
		nameScope.RegisterName("ScrollView", ScrollView);
		if (ScrollView.StyleId == null)
		{
			ScrollView.StyleId = "ScrollView";
		}
		nameScope.RegisterName("Header", Header);
		if (Header.StyleId == null)
		{
			Header.StyleId = "Header";
		}
		nameScope.RegisterName("ReleaseImage", ReleaseImage);
		if (ReleaseImage.StyleId == null)
		{
			ReleaseImage.StyleId = "ReleaseImage";
		}

		BackgroundColor = (Color)FindStaticResource("PageBackground");
		Shell.SetFlyoutBehavior(this, FlyoutBehavior.Disabled);
		Shell.SetNavBarIsVisible(this, false);
		Shell.SetPresentationMode(this, PresentationMode.NotAnimated);
		Shell.SetTabBarIsVisible(this, false);

		var loadedBehavior = new EventToCommandBehavior { EventName = "Loaded" };
		loadedBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "LoadReleaseDetailsCommand");
		Behaviors.Add(loadedBehavior);

		Resources.Add("DateToStringConverter", new DateToStringConverter());
		Resources.Add("IsStringNotNullOrEmptyConverter", new IsStringNotNullOrEmptyConverter());

		var rootGrid = new Grid
		{
			RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Star))
		};

		var contentGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(new GridLength(25))),
			RowDefinitions = new RowDefinitionCollection(
				new RowDefinition(new GridLength(44)),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(new GridLength(250)),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(new GridLength(36)),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(new GridLength(36)),
				new RowDefinition(GridLength.Auto),
				new RowDefinition(GridLength.Star)),
			Style = (Style)FindStaticResource("page-grid")
		};

		// Header
		Grid.SetRow(Header, 0);
		Grid.SetColumnSpan(Header, 2);
		Header.SetBinding(DetailsHeaderView.BackCommandProperty, "GoBackCommand");
		Header.SetBinding(VisualElement.IsVisibleProperty, "IsNotBusy");
		Header.SetBinding(DetailsHeaderView.MenuCommandProperty, "DisplayMenuCommand");
		contentGrid.Children.Add(Header);

		// Date, title and release tags
		var summaryLayout = new VerticalStackLayout
		{
			Margin = new Thickness(0, 24, 0, 4),
			Spacing = 8,
			VerticalOptions = LayoutOptions.End
		};
		Grid.SetRow(summaryLayout, 1);
		Grid.SetColumnSpan(summaryLayout, 2);
		summaryLayout.SetBinding(VisualElement.IsVisibleProperty, "IsNotBusy");

		var dateFrame = new Frame
		{
			Margin = new Thickness(0),
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)FindStaticResource("itemtype-frame")
		};
		dateFrame.Triggers.Add(new DataTrigger(typeof(Frame))
		{
			Binding = new Binding("DateSent", converter: new IsTodayConverter()),
			Value = "true",
			Setters =
			{
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindStaticResource("Copper") },
				new Setter { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 4) }
			}
		});
		dateFrame.Triggers.Add(new DataTrigger(typeof(Frame))
		{
			Binding = new Binding("DateSent", converter: new IsTodayConverter()),
			Value = "false",
			Setters =
			{
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
				new Setter { Property = Microsoft.Maui.Controls.Compatibility.Layout.PaddingProperty, Value = new Thickness(0) }
			}
		});

		var dateLabel = new Label
		{
			FontSize = 13,
			Style = (Style)FindStaticResource("date-normal")
		};
		dateLabel.SetBinding(Label.TextProperty, new Binding("DateSent", converter: new DateToStringConverter()));
		dateLabel.Triggers.Add(new DataTrigger(typeof(Label))
		{
			Binding = new Binding("DateSent", converter: new LabelDateToStyleConverter()),
			Value = "date-today",
			Setters =
			{
				new Setter { Property = VisualElement.StyleProperty, Value = FindStaticResource("date-today") }
			}
		});
		dateLabel.Triggers.Add(new DataTrigger(typeof(Label))
		{
			Binding = new Binding("DateSent", converter: new LabelDateToStyleConverter()),
			Value = "date-recent",
			Setters =
			{
				new Setter { Property = VisualElement.StyleProperty, Value = FindStaticResource("date-recent") }
			}
		});
		dateFrame.Content = dateLabel;
		summaryLayout.Children.Add(dateFrame);

		var titleLabel = new Label
		{
			HorizontalOptions = LayoutOptions.Fill,
			Style = (Style)FindStaticResource("heading-h1")
		};
		titleLabel.SetBinding(Label.TextProperty, "FullRelease.Release.Title");
		summaryLayout.Children.Add(titleLabel);

		var tagsLayout = new HorizontalStackLayout
		{
			Margin = new Thickness(0, 8, 0, 6),
			HorizontalOptions = LayoutOptions.Fill,
			Spacing = 4
		};

		var playlistFrame = new Frame
		{
			HorizontalOptions = LayoutOptions.Start,
			VerticalOptions = LayoutOptions.Center
		};
		playlistFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("Playlist.PlaylistId", converter: new IsNotNullConverter()));
		var playlistTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		playlistTap.SetBinding(TapGestureRecognizer.CommandProperty, "NavigateToPlaylistCommand");
		playlistTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Playlist");
		playlistFrame.GestureRecognizers.Add(playlistTap);
		playlistFrame.Triggers.Add(new DataTrigger(typeof(Frame))
		{
			Binding = new Binding("Playlist.Default"),
			Value = "True",
			Setters =
			{
				new Setter { Property = VisualElement.StyleProperty, Value = FindStaticResource("itemtype-framepurple") }
			}
		});
		playlistFrame.Triggers.Add(new DataTrigger(typeof(Frame))
		{
			Binding = new Binding("Playlist.Default"),
			Value = "False",
			Setters =
			{
				new Setter { Property = VisualElement.StyleProperty, Value = FindStaticResource("itemtype-frameplaylist") }
			}
		});
		var playlistLabel = new Label
		{
			LineBreakMode = LineBreakMode.TailTruncation,
			Style = (Style)FindStaticResource("itemtype-label")
		};
		playlistLabel.SetBinding(Label.TextProperty, "Playlist.Name");
		playlistFrame.Content = playlistLabel;
		tagsLayout.Children.Add(playlistFrame);

		var releaseTypeFrame = new Frame
		{
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)FindStaticResource("itemtype-frameblue"),
			VerticalOptions = LayoutOptions.Center
		};
		var releaseTypeLabel = new Label { Style = (Style)FindStaticResource("itemtype-label") };
		releaseTypeLabel.SetBinding(Label.TextProperty, "FullRelease.Release.ReleaseType");
		releaseTypeFrame.Content = releaseTypeLabel;
		tagsLayout.Children.Add(releaseTypeFrame);

		var tracksCountFrame = new Frame
		{
			HorizontalOptions = LayoutOptions.Start,
			Style = (Style)FindStaticResource("itemtype-frameblue"),
			VerticalOptions = LayoutOptions.Center
		};
		var tracksCountLabel = new Label { Style = (Style)FindStaticResource("itemtype-label") };
		tracksCountLabel.SetBinding(Label.TextProperty, new Binding("FullRelease.Release.NumberOfTracks", converter: new NumberOfTracksStringConverter()));
		tracksCountFrame.Content = tracksCountLabel;
		tagsLayout.Children.Add(tracksCountFrame);

		summaryLayout.Children.Add(tagsLayout);
		contentGrid.Children.Add(summaryLayout);

		// Streaming service button
		var spotifyImage = new Image
		{
			Margin = new Thickness(0, 0, 0, 8),
			HorizontalOptions = LayoutOptions.End,
			Source = ImageSource.FromFile("spotify"),
			Style = (Style)FindStaticResource("icon"),
			VerticalOptions = LayoutOptions.End
		};
		Grid.SetRow(spotifyImage, 1);
		Grid.SetColumnSpan(spotifyImage, 2);
		spotifyImage.SetBinding(VisualElement.IsVisibleProperty, "IsNotBusy");
		var spotifyTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		spotifyTap.SetBinding(TapGestureRecognizer.CommandProperty, "PlayOnSpotifyCommand");
		spotifyImage.GestureRecognizers.Add(spotifyTap);
		contentGrid.Children.Add(spotifyImage);

		// Artwork
		var artworkFrame = new Frame
		{
			Margin = new Thickness(0),
			Padding = new Thickness(0),
			BackgroundColor = new Color(0.105882354f, 0.14509805f, 0.1882353f, 1f)
		};
		Grid.SetRow(artworkFrame, 2);
		Grid.SetColumn(artworkFrame, 0);
		Grid.SetColumnSpan(artworkFrame, 2);
		artworkFrame.SetBinding(VisualElement.IsVisibleProperty, "IsNotBusy");
		ReleaseImage.SetBinding(Image.SourceProperty, "FullRelease.Release.Artwork");
		var animateBehavior = new EventToCommandBehavior
		{
			CommandParameter = ReleaseImage,
			EventName = "Loaded"
		};
		animateBehavior.SetBinding(EventToCommandBehavior.CommandProperty, "AnimateReleaseImageCommand");
		ReleaseImage.Behaviors.Add(animateBehavior);
		artworkFrame.Content = ReleaseImage;
		contentGrid.Children.Add(artworkFrame);

		// Artists
		var artistHeadingLabel = new Label { Style = (Style)FindStaticResource("heading-h2") };
		Grid.SetRow(artistHeadingLabel, 3);
		Grid.SetColumnSpan(artistHeadingLabel, 2);
		artistHeadingLabel.SetBinding(VisualElement.IsVisibleProperty, "IsNotBusy");
		artistHeadingLabel.SetBinding(Label.TextProperty, "ArtistHeading");
		contentGrid.Children.Add(artistHeadingLabel);

		var artistsLayout = new VerticalStackLayout();
		Grid.SetRow(artistsLayout, 4);
		Grid.SetColumnSpan(artistsLayout, 2);
		artistsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "ArtistsCollection");
		artistsLayout.SetBinding(VisualElement.IsVisibleProperty, "IsNotBusy");
		BindableLayout.SetItemTemplate(artistsLayout, new DataTemplate(new ArtistItemTemplate { root = this }.LoadDataTemplate));
		contentGrid.Children.Add(artistsLayout);

		// Record label
		var labelHeadingLabel = new Label
		{
			Style = (Style)FindStaticResource("heading-h2"),
			Text = UIResources.ReleaseDetailsLabelHeading
		};
		Grid.SetRow(labelHeadingLabel, 5);
		Grid.SetColumnSpan(labelHeadingLabel, 2);
		labelHeadingLabel.SetBinding(VisualElement.IsVisibleProperty, "IsNotBusy");
		contentGrid.Children.Add(labelHeadingLabel);

		var labelFrame = new Frame { Margin = new Thickness(0, 0, 0, 16) };
		Grid.SetRow(labelFrame, 6);
		Grid.SetColumn(labelFrame, 0);
		Grid.SetColumnSpan(labelFrame, 2);
		labelFrame.SetBinding(VisualElement.IsVisibleProperty, "IsNotBusy");
		var labelTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		labelTap.SetBinding(TapGestureRecognizer.CommandProperty, "LabelTappedCommand");
		labelFrame.GestureRecognizers.Add(labelTap);
		labelFrame.Triggers.Add(new DataTrigger(typeof(Frame))
		{
			Binding = new Binding("MatchingLabelSearchExists"),
			Value = "false",
			Setters =
			{
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindStaticResource("NotItemFrameBackground") }
			}
		});
		labelFrame.Triggers.Add(new MultiTrigger(typeof(Frame))
		{
			Conditions =
			{
				new BindingCondition { Binding = new Binding("IsBusy"), Value = "false" },
				new BindingCondition { Binding = new Binding("HasLabel"), Value = "true" }
			},
			Setters =
			{
				new Setter { Property = VisualElement.IsVisibleProperty, Value = true }
			}
		});
		labelFrame.Triggers.Add(new MultiTrigger(typeof(Frame))
		{
			Conditions =
			{
				new BindingCondition { Binding = new Binding("IsBusy"), Value = "false" },
				new BindingCondition { Binding = new Binding("HasLabel"), Value = "false" }
			},
			Setters =
			{
				new Setter { Property = VisualElement.IsVisibleProperty, Value = false }
			}
		});

		var labelGrid = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection(
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)),
			RowDefinitions = new RowDefinitionCollection(new RowDefinition(GridLength.Auto))
		};

		var labelNameLabel = new Label
		{
			FontFamily = "Figtree-SemiBold",
			FontSize = 16,
			TextColor = Colors.White,
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetColumn(labelNameLabel, 0);
		labelNameLabel.SetBinding(Label.TextProperty, "FullRelease.Release.Label");
		labelNameLabel.Triggers.Add(new DataTrigger(typeof(Label))
		{
			Binding = new Binding("MatchingLabelSearchExists"),
			Value = "false",
			Setters =
			{
				new Setter { Property = Label.TextColorProperty, Value = FindStaticResource("SubBlue") }
			}
		});
		labelGrid.Children.Add(labelNameLabel);

		var addLabelImage = new Image
		{
			Source = ImageSource.FromFile("add"),
			Style = (Style)FindStaticResource("icon"),
			VerticalOptions = LayoutOptions.Center
		};
		Grid.SetColumn(addLabelImage, 1);
		addLabelImage.SetBinding(VisualElement.IsVisibleProperty, "NoMatchingLabelSearchExists");
		labelGrid.Children.Add(addLabelImage);

		labelFrame.Content = labelGrid;
		contentGrid.Children.Add(labelFrame);

		var noLabelLabel = new Label
		{
			Margin = new Thickness(0, 0, 0, 16),
			Text = UIResources.ReleaseDetailsNoLabelFound
		};
		Grid.SetRow(noLabelLabel, 6);
		Grid.SetColumn(noLabelLabel, 0);
		Grid.SetColumnSpan(noLabelLabel, 2);
		noLabelLabel.SetBinding(VisualElement.IsVisibleProperty, "IsNotBusy");
		noLabelLabel.Triggers.Add(new MultiTrigger(typeof(Label))
		{
			Conditions =
			{
				new BindingCondition { Binding = new Binding("IsBusy"), Value = "false" },
				new BindingCondition { Binding = new Binding("HasLabel"), Value = "false" }
			},
			Setters =
			{
				new Setter { Property = VisualElement.IsVisibleProperty, Value = true }
			}
		});
		noLabelLabel.Triggers.Add(new MultiTrigger(typeof(Label))
		{
			Conditions =
			{
				new BindingCondition { Binding = new Binding("IsBusy"), Value = "false" },
				new BindingCondition { Binding = new Binding("HasLabel"), Value = "true" }
			},
			Setters =
			{
				new Setter { Property = VisualElement.IsVisibleProperty, Value = false }
			}
		});
		contentGrid.Children.Add(noLabelLabel);

		// Tracks
		var tracksHeadingLabel = new Label
		{
			Style = (Style)FindStaticResource("heading-h2"),
			Text = UIResources.ReleaseDetailsTracksHeading
		};
		Grid.SetRow(tracksHeadingLabel, 7);
		Grid.SetColumnSpan(tracksHeadingLabel, 2);
		tracksHeadingLabel.SetBinding(VisualElement.IsVisibleProperty, "IsNotBusy");
		contentGrid.Children.Add(tracksHeadingLabel);

		var tracksLayout = new VerticalStackLayout { Margin = new Thickness(0) };
		Grid.SetRow(tracksLayout, 8);
		Grid.SetColumnSpan(tracksLayout, 2);
		tracksLayout.SetBinding(BindableLayout.ItemsSourceProperty, "TracksCollection");
		tracksLayout.SetBinding(VisualElement.IsVisibleProperty, "IsNotBusy");
		BindableLayout.SetItemTemplate(tracksLayout, new DataTemplate(new TrackItemTemplate { root = this }.LoadDataTemplate));
		contentGrid.Children.Add(tracksLayout);

		ScrollView.Content = contentGrid;
		rootGrid.Children.Add(ScrollView);

		// Loading, failure and connectivity overlays
		var busyIndicator = new ActivityIndicator
		{
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};
		busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
		busyIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
		rootGrid.Children.Add(busyIndicator);

		var loadFailedView = new DataLoadFailedView();
		loadFailedView.SetBinding(DataLoadFailedView.IsOfflineProperty, "IsOffline");
		loadFailedView.SetBinding(VisualElement.IsVisibleProperty, "LoadingDataFailed");
		loadFailedView.SetBinding(DataLoadFailedView.RetryCommandProperty, "LoadReleaseDetailsCommand");
		rootGrid.Children.Add(loadFailedView);

		var connectivityView = new ConnectivityMessageView { VerticalOptions = LayoutOptions.End };
		connectivityView.SetDynamicResource(TemplatedView.ControlTemplateProperty, "InternetConnTemplate");
		rootGrid.Children.Add(connectivityView);

		Content = rootGrid;
	}

	/// <summary>
	/// Looks in the page's resources first, then the application's, and throws KeyNotFoundException
	/// if neither has the key.
	/// </summary>
	private object FindStaticResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
		{
			return value;
		}
		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
		{
			return value;
		}
		throw new KeyNotFoundException($"StaticResource not found for key {key}");
	}
}
