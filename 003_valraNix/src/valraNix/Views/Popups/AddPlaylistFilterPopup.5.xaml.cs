using valraNix.ViewModels.Popups;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Mopups.Pages;

namespace valraNix.Views.Popups;

/// <summary>
/// Represents a popup page in a cross-platform mobile application built using .NET MAUI.
/// </summary>
/// <remarks>AddPlaylistFilterPopup is used to display a popup for adding playlist filters within the application.
/// It inherits from Mopups' PopupPage, allowing integration with the standard popup page lifecycle and appearance.</remarks>
public partial class AddPlaylistFilterPopup : PopupPage
{
	/// <summary>
	/// Initializes a new instance of the AddPlaylistFilterPopup class.
	/// </summary>
	/// <remarks>Call this constructor to create a popup page for adding playlist filters. The page
	/// components are initialized automatically as part of object construction.</remarks>
	public AddPlaylistFilterPopup()
	{
		InitializeComponent();
	}

	/// <summary>
	/// Creates the template for a selectable artist search result.
	/// </summary>
	private DataTemplate CreateGenreArtistResultTemplate()
	{
		return new DataTemplate(() =>
		{
			var resultBorder = new Border
			{
				Margin = new Thickness(0, 0, 0, 16)
			};

			var selectedTrigger = new DataTrigger(typeof(Border))
			{
				Binding = new Binding("Selected"),
				Value = true
			};
			selectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("ItemSelectedBackground") });
			resultBorder.Triggers.Add(selectedTrigger);

			var notSelectedTrigger = new DataTrigger(typeof(Border))
			{
				Binding = new Binding("Selected"),
				Value = false
			};
			notSelectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromArgb("#3c4755") });
			resultBorder.Triggers.Add(notSelectedTrigger);

			var tapGesture = new TapGestureRecognizer
			{
				NumberOfTapsRequired = 1
			};
			tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(
				"GenreArtistResultSelectedCommand",
				source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(AddPlaylistFilterViewModel))));
			tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
			resultBorder.GestureRecognizers.Add(tapGesture);

			var grid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition(GridLength.Auto),
					new ColumnDefinition(GridLength.Star),
					new ColumnDefinition(new GridLength(20))
				},
				ColumnSpacing = 12,
				RowSpacing = 0
			};

			var imageFrame = new Border
			{
				Padding = new Thickness(0),
				HeightRequest = 48,
				VerticalOptions = LayoutOptions.Start,
				WidthRequest = 48
			};
			Grid.SetColumn(imageFrame, 0);

			var frameDisabledTrigger = new DataTrigger(typeof(Border))
			{
				Binding = new Binding("Disabled"),
				Value = true
			};
			frameDisabledTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
			frameDisabledTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.FromArgb("#f5f5f5") });
			imageFrame.Triggers.Add(frameDisabledTrigger);

			var frameNotSelectedTrigger = new DataTrigger(typeof(Border))
			{
				Binding = new Binding("Selected"),
				Value = false
			};
			frameNotSelectedTrigger.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("ImageFrameBackground") });
			imageFrame.Triggers.Add(frameNotSelectedTrigger);

			var artistImage = new Image
			{
				Aspect = Aspect.AspectFill
			};
			artistImage.SetBinding(Image.SourceProperty, new Binding("Image"));

			var imageDisabledTrigger = new DataTrigger(typeof(Image))
			{
				Binding = new Binding("Disabled"),
				Value = true
			};
			imageDisabledTrigger.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.5 });
			artistImage.Triggers.Add(imageDisabledTrigger);

			imageFrame.Content = artistImage;
			grid.Children.Add(imageFrame);

			var textStack = new VerticalStackLayout
			{
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(textStack, 0);
			Grid.SetColumn(textStack, 1);

			var nameLabel = new Label
			{
				Margin = new Thickness(0, 1, 0, 0),
				FontFamily = "Figtree-SemiBold",
				FontSize = 16,
				TextColor = Colors.White
			};
			Grid.SetRow(nameLabel, 0);
			Grid.SetColumn(nameLabel, 1);
			nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));

			var nameNotSelectedTrigger = new DataTrigger(typeof(Label))
			{
				Binding = new Binding("Selected"),
				Value = false
			};
			nameNotSelectedTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.FromArgb("#fff") });
			nameLabel.Triggers.Add(nameNotSelectedTrigger);

			var nameDisabledTrigger = new DataTrigger(typeof(Label))
			{
				Binding = new Binding("Disabled"),
				Value = true
			};
			nameDisabledTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("DisabledText") });
			nameLabel.Triggers.Add(nameDisabledTrigger);

			textStack.Children.Add(nameLabel);

			var genreLabel = new Label
			{
				Margin = new Thickness(0, 4, 0, 0),
				FontSize = 12,
				TextColor = FindResource("SubBlue") as Color,
				TextType = TextType.Html
			};
			genreLabel.SetBinding(Label.TextProperty, new Binding("GenreList"));
			textStack.Children.Add(genreLabel);

			grid.Children.Add(textStack);

			var selectedTick = new Image
			{
				HeightRequest = 20,
				HorizontalOptions = LayoutOptions.End,
				Source = ImageSource.FromFile("selectedtick"),
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 20
			};
			Grid.SetColumn(selectedTick, 2);
			selectedTick.SetBinding(VisualElement.IsVisibleProperty, new Binding("Selected"));
			grid.Children.Add(selectedTick);

			resultBorder.Content = grid;
			return resultBorder;
		});
	}

	private object FindResource(string key)
	{
		if (Resources != null && Resources.TryGetValue(key, out var value))
			return value;

		if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
			return value;

		return null;
	}
}
