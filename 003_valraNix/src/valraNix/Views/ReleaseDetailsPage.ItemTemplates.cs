/*
 * Builds, in code, the row layouts for a release's track and artist lists. Each row binds its
 * controls to the current list item and sends taps to commands on the nearest ancestor whose
 * binding context is a ReleaseDetailsViewModel. FindResource looks in the page's own resources
 * first and then in the application's. The two nested template classes call back into the page
 * through their root field, so root must be set before LoadDataTemplate runs.
 */
using UserArtist = rennozo.Models.Entities.UserArtist;
using rennozo.Models.Releases;
using rennozo.Models.Resources;
using valraNix.ViewModels;

namespace valraNix.Views;

public partial class ReleaseDetailsPage : ContentPage
{
	public ReleaseDetailsPage(ReleaseDetailsViewModel viewModel)
	{
		InitializeComponent();
		// The view model set here is the ancestor binding context that the rows' tap commands
		// search for.
		BindingContext = viewModel;
	}

	/// <summary>
	/// Each call returns a new DataTemplate whose factory builds a fresh grid per item, with
	/// bindings resolved against a Track.
	/// </summary>
	private DataTemplate CreateTrackItemTemplate() => new DataTemplate(() =>
	{
		var grid = new Grid
		{
			Margin = new Thickness(0, 0, 0, 10),
			ColumnDefinitions =
			{
				new ColumnDefinition(new GridLength(22)),
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			},
			ColumnSpacing = 12
		};

		var numberLabel = new Label
		{
			FontFamily = "Figtree-ExtraBold",
			FontSize = 9,
			HorizontalTextAlignment = TextAlignment.Center,
			TextColor = Colors.White,
			VerticalTextAlignment = TextAlignment.Center
		};
		numberLabel.SetBinding(Label.TextProperty, nameof(Track.TrackNumber));

		// A corner radius of 11 on a 22 by 22 frame (22 / 2 = 11) draws the track number inside a
		// circle.
		var numberFrame = new Frame
		{
			Padding = new Thickness(0),
			BackgroundColor = (Color)FindResource("Copper"),
			CornerRadius = 11,
			HeightRequest = 22,
			HorizontalOptions = LayoutOptions.Start,
			VerticalOptions = LayoutOptions.Start,
			WidthRequest = 22,
			Content = numberLabel
		};
		Grid.SetColumn(numberFrame, 0);
		grid.Children.Add(numberFrame);

		var nameLabel = new Label
		{
			FontFamily = "Figtree-SemiBold",
			FontSize = 14,
			TextColor = Colors.White,
			VerticalOptions = LayoutOptions.Center
		};
		nameLabel.SetBinding(Label.TextProperty, nameof(Track.Name));
		Grid.SetColumn(nameLabel, 1);
		grid.Children.Add(nameLabel);

		var repeatFrame = new Frame
		{
			Style = (Style)FindResource("itemtype-frame")
		};
		Grid.SetColumn(repeatFrame, 2);
		// The repeat badge is visible only while the track's Repeat value is true.
		repeatFrame.SetBinding(VisualElement.IsVisibleProperty, nameof(Track.Repeat));

		var repeatTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
		// The relative source skips the track's own context and climbs to the page's view model.
		// No command parameter is bound, so the command does not receive the track.
		repeatTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(
			"DisplayRepeatTrackInfoCommand",
			source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ReleaseDetailsViewModel))));
		repeatFrame.GestureRecognizers.Add(repeatTap);

		repeatFrame.Content = new Label
		{
			HorizontalOptions = LayoutOptions.Center,
			Style = (Style)FindResource("itemtype-label"),
			Text = UIResources.ReleaseDetailsRepeatTrack,
			VerticalOptions = LayoutOptions.Center
		};
		grid.Children.Add(repeatFrame);

		return grid;
	});

	/// <summary>
	/// If the key is in neither dictionary, the application indexer throws. A value of the wrong
	/// type fails at the caller's cast.
	/// </summary>
	private object FindResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
			return value;
		return Application.Current.Resources[key];
	}

	private class TrackItemTemplate
	{
		public ReleaseDetailsPage root;

		/// <summary>
		/// Each call builds a new template and creates its content at once, so every row gets its
		/// own view tree.
		/// </summary>
		public object LoadDataTemplate() => root.CreateTrackItemTemplate().CreateContent();
	}

	private class ArtistItemTemplate
	{
		public ReleaseDetailsPage root;

		public object LoadDataTemplate()
		{
			var grid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition(new GridLength(48)),
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(GridLength.Auto)
				},
				ColumnSpacing = 12
			};

			var image = new Image { Aspect = Aspect.AspectFill, HeightRequest = 48, WidthRequest = 48 };
			image.SetBinding(Image.SourceProperty, nameof(UserArtist.Image));
			// No column is set for this frame, so it sits in column 0, the 48-wide image column.
			grid.Children.Add(new Frame
			{
				BackgroundColor = (Color)root.FindResource("ImageFrameBackground"),
				HeightRequest = 48,
				Padding = new Thickness(0),
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 48,
				Content = image
			});

			var nameLabel = new Label
			{
				FontFamily = "Figtree-SemiBold",
				FontSize = 16,
				TextColor = Colors.White,
				VerticalOptions = LayoutOptions.Center
			};
			nameLabel.SetBinding(Label.TextProperty, nameof(UserArtist.Name));
			// When UserArtistId matches "0", the name turns SubBlue.
			nameLabel.Triggers.Add(new DataTrigger(typeof(Label))
			{
				Binding = new Binding(nameof(UserArtist.UserArtistId)),
				Value = "0",
				Setters = { new Setter { Property = Label.TextColorProperty, Value = root.FindResource("SubBlue") } }
			});
			Grid.SetColumn(nameLabel, 1);
			grid.Children.Add(nameLabel);

			// The add icon starts hidden, and the trigger below shows it under the same "0"
			// condition.
			var addImage = new Image
			{
				IsVisible = false,
				Source = ImageSource.FromFile("add"),
				Style = (Style)root.FindResource("icon"),
				VerticalOptions = LayoutOptions.Center
			};
			addImage.Triggers.Add(new DataTrigger(typeof(Image))
			{
				Binding = new Binding(nameof(UserArtist.UserArtistId)),
				Value = "0",
				Setters = { new Setter { Property = VisualElement.IsVisibleProperty, Value = true } }
			});
			Grid.SetColumn(addImage, 2);
			grid.Children.Add(addImage);

			var frame = new Frame { Margin = new Thickness(0, 0, 0, 16), Content = grid };
			// This is the third trigger on the same condition, so these rows also get a different
			// background.
			frame.Triggers.Add(new DataTrigger(typeof(Frame))
			{
				Binding = new Binding(nameof(UserArtist.UserArtistId)),
				Value = "0",
				Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = root.FindResource("NotItemFrameBackground") } }
			});

			var tap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(
				"ArtistTappedCommand",
				source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(ReleaseDetailsViewModel))));
			// The "." path passes the whole UserArtist item as the command parameter.
			tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			frame.GestureRecognizers.Add(tap);

			// The tap recognizer sits on this outer frame, so a tap anywhere in the row runs
			// ArtistTappedCommand.
			return frame;
		}
	}
}
