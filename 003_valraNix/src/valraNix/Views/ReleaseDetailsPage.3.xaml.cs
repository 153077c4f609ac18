using rennozo.Models.Releases;
using rennozo.Models.Resources;
using valraNix.ViewModels;

namespace valraNix.Views;

public partial class ReleaseDetailsPage : ContentPage
{
	public ReleaseDetailsPage(ReleaseDetailsViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = viewModel;
	}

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
			TextColor = new Color(1f, 1f, 1f, 1f),
			VerticalTextAlignment = TextAlignment.Center
		};
		numberLabel.SetBinding(Label.TextProperty, nameof(Track.TrackNumber));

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
			TextColor = new Color(1f, 1f, 1f, 1f),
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
		repeatFrame.SetBinding(VisualElement.IsVisibleProperty, nameof(Track.Repeat));

		var repeatTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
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

	private object FindResource(string key)
	{
		if (Resources.TryGetValue(key, out var value))
			return value;
		return Application.Current.Resources[key];
	}
}
