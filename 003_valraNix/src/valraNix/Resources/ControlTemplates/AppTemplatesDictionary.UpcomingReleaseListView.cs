#pragma warning disable
namespace valraNix.Resources.ControlTemplates;

using CommunityToolkit.Maui.Converters;
using valraNix.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;

public partial class AppTemplatesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
{
	private sealed partial class UpcomingReleaseListViewTemplate
	{
		internal object LoadDataTemplate()
		{
			var grid = new Grid();
			grid.Margin = new Thickness(0, 0, 0, 16);
			grid.Padding = new Thickness(0);
			grid.SetBinding(BindableObject.BindingContextProperty, new Binding(".", source: RelativeBindingSource.TemplatedParent));
			grid.ColumnDefinitions = new ColumnDefinitionCollection(new[] { new ColumnDefinition(new GridLength(76)), new ColumnDefinition(GridLength.Star) });
			grid.ColumnSpacing = 16;
			grid.HeightRequest = 100;
			var tapGestureRecognizer = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("NavigateCommand"));
			tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Release"));
			grid.GestureRecognizers.Add(tapGestureRecognizer);

			var roundRectangle = new RoundRectangle();
			roundRectangle.SetValue(Grid.RowProperty, 0);
			roundRectangle.SetValue(Grid.ColumnProperty, 0);
			roundRectangle.SetValue(Grid.ColumnSpanProperty, 2);
			roundRectangle.CornerRadius = new CornerRadius(8);
			roundRectangle.Fill = (Color)GetResource("BoxHighlightBorder");
			roundRectangle.HeightRequest = 20;
			roundRectangle.HorizontalOptions = LayoutOptions.Fill;
			roundRectangle.SetBinding(VisualElement.IsVisibleProperty, new Binding("Release.UpcomingReleaseGroup.FirstReleaseDate", converter: new IsTommorowConverter()));
			roundRectangle.VerticalOptions = LayoutOptions.Start;
			grid.Children.Add(roundRectangle);

			var roundRectangle1 = new RoundRectangle();
			roundRectangle1.SetValue(Grid.RowProperty, 0);
			roundRectangle1.SetValue(Grid.ColumnProperty, 0);
			roundRectangle1.SetValue(Grid.ColumnSpanProperty, 2);
			roundRectangle1.Margin = new Thickness(0, 2, 0, 0);
			roundRectangle1.CornerRadius = new CornerRadius(8);
			roundRectangle1.Fill = (Color)GetResource("FrameBackground");
			roundRectangle1.HeightRequest = 80;
			roundRectangle1.HorizontalOptions = LayoutOptions.Fill;
			roundRectangle1.VerticalOptions = LayoutOptions.Start;
			DataTrigger dataTrigger = new DataTrigger(typeof(RoundRectangle));
			dataTrigger.Binding = new Binding("Release.UpcomingReleaseGroup.FirstReleaseDate", converter: new IsTommorowConverter());
			dataTrigger.Value = "False";
			Setter setter = new Setter() { Property = View.MarginProperty, Value = new Thickness(0) };
			dataTrigger.Setters.Add(setter);
			roundRectangle1.Triggers.Add(dataTrigger);
			DataTrigger dataTrigger1 = new DataTrigger(typeof(RoundRectangle));
			dataTrigger1.Binding = new Binding("Release.UpcomingReleaseGroup.FirstReleaseDate", converter: new IsTommorowConverter());
			dataTrigger1.Value = "True";
			Setter setter1 = new Setter() { Property = Shape.FillProperty, Value = GetResource("BoxHighlightBackground") };
			dataTrigger1.Setters.Add(setter1);
			roundRectangle1.Triggers.Add(dataTrigger1);
			grid.Children.Add(roundRectangle1);

			var frame2 = new Frame();
			frame2.SetValue(Grid.ColumnProperty, 0);
			frame2.Margin = new Thickness(16, 16, 0, 0);
			frame2.Padding = new Thickness(0);
			frame2.BackgroundColor = new Color(0.3019608f, 0.34901962f, 0.40784314f, 1f);
			frame2.HeightRequest = 60;
			frame2.VerticalOptions = LayoutOptions.Start;
			frame2.WidthRequest = 60;
			var tapGestureRecognizer1 = new TapGestureRecognizer() { NumberOfTapsRequired = 1 };
			tapGestureRecognizer1.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("NavigateCommand"));
			tapGestureRecognizer1.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Release"));
			frame2.GestureRecognizers.Add(tapGestureRecognizer1);
			var image1 = new Image();
			image1.Margin = new Thickness(0, 0, 0, 0);
			image1.HeightRequest = 60;
			image1.WidthRequest = 60;
			DataTrigger dataTrigger3 = new DataTrigger(typeof(Image));
			dataTrigger3.Binding = new Binding("Release.UpcomingReleaseGroup.ArtworkSmall", converter: new IsStringNullOrEmptyConverter());
			dataTrigger3.Value = "True";
			Setter setter3 = new Setter() { Property = Image.SourceProperty, Value = new Binding("Release.UpcomingReleaseGroup.Artist.Image") };
			dataTrigger3.Setters.Add(setter3);
			image1.Triggers.Add(dataTrigger3);
			DataTrigger dataTrigger4 = new DataTrigger(typeof(Image));
			dataTrigger4.Binding = new Binding("Release.UpcomingReleaseGroup.ArtworkSmall", converter: new IsStringNullOrEmptyConverter());
			dataTrigger4.Value = "False";
			Setter setter4 = new Setter() { Property = Image.SourceProperty, Value = new Binding("Release.UpcomingReleaseGroup.ArtworkSmall") };
			dataTrigger4.Setters.Add(setter4);
			image1.Triggers.Add(dataTrigger4);
			frame2.Content = image1;
			grid.Children.Add(frame2);

			var stackLayout1 = new StackLayout();
			stackLayout1.SetValue(Grid.ColumnProperty, 1);
			stackLayout1.Margin = new Thickness(0, 16, 16, 0);
			stackLayout1.VerticalOptions = LayoutOptions.Start;
			var frame3 = new Frame();
			frame3.HorizontalOptions = LayoutOptions.Start;
			frame3.Style = (Style)GetResource("itemtype-frame");
			DataTrigger dataTrigger5 = new DataTrigger(typeof(Frame));
			dataTrigger5.Binding = new Binding("Release.UpcomingReleaseGroup.FirstReleaseDate", converter: new IsTommorowConverter());
			dataTrigger5.Value = "true";
			Setter setter5 = new Setter() { Property = VisualElement.BackgroundColorProperty, Value = GetResource("Tomorrow") };
			dataTrigger5.Setters.Add(setter5);
			Setter setter5a = new Setter() { Property = View.MarginProperty, Value = new Thickness(0, 0, 0, 8) };
			dataTrigger5.Setters.Add(setter5a);
			frame3.Triggers.Add(dataTrigger5);
			DataTrigger dataTrigger6 = new DataTrigger(typeof(Frame));
			dataTrigger6.Binding = new Binding("Release.UpcomingReleaseGroup.FirstReleaseDate", converter: new IsTommorowConverter());
			dataTrigger6.Value = "false";
			Setter setter6 = new Setter() { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent };
			dataTrigger6.Setters.Add(setter6);
			Setter setter7 = new Setter() { Property = Frame.PaddingProperty, Value = new Thickness(0) };
			dataTrigger6.Setters.Add(setter7);
			frame3.Triggers.Add(dataTrigger6);
			var label4 = new Label();
			label4.FontFamily = "Figtree-Bold";
			label4.FontSize = 10;
			label4.SetBinding(Label.TextProperty, new Binding("Release.UpcomingReleaseGroup.FirstReleaseDate", converter: new FutureDateToStringConverter()));
			label4.TextColor = (Color)GetResource("Copper");
			DataTrigger dataTrigger7 = new DataTrigger(typeof(Label));
			dataTrigger7.Binding = new Binding("Release.UpcomingReleaseGroup.FirstReleaseDate", converter: new IsTommorowConverter());
			dataTrigger7.Value = "true";
			Setter setter8 = new Setter() { Property = Label.TextColorProperty, Value = Colors.White };
			dataTrigger7.Setters.Add(setter8);
			Setter setter9 = new Setter() { Property = Label.FontFamilyProperty, Value = "Figtree-ExtraBold" };
			dataTrigger7.Setters.Add(setter9);
			label4.Triggers.Add(dataTrigger7);
			frame3.Content = label4;
			stackLayout1.Children.Add(frame3);
			var label6 = new Label();
			label6.Margin = new Thickness(0, 0, 0, 6);
			label6.FontFamily = "Figtree-SemiBold";
			label6.FontSize = 16;
			label6.LineBreakMode = LineBreakMode.TailTruncation;
			label6.SetBinding(Label.TextProperty, new Binding("Release.UpcomingReleaseGroup.Title"));
			label6.TextColor = Colors.White;
			stackLayout1.Children.Add(label6);
			var label7 = new Label();
			label7.FontFamily = "Figtree-SemiBold";
			label7.FontSize = 14;
			label7.LineBreakMode = LineBreakMode.TailTruncation;
			label7.SetBinding(Label.TextProperty, new Binding("Release.UpcomingReleaseGroup.Artist.Name"));
			stackLayout1.Children.Add(label7);
			grid.Children.Add(stackLayout1);

			var horizontalStackLayout1 = new HorizontalStackLayout();
			horizontalStackLayout1.SetValue(Grid.ColumnProperty, 1);
			horizontalStackLayout1.Margin = new Thickness(0, 0, 12, 8);
			horizontalStackLayout1.HorizontalOptions = LayoutOptions.End;
			horizontalStackLayout1.VerticalOptions = LayoutOptions.End;
			var image2 = new Image();
			image2.Margin = new Thickness(0, 0, 5, 4);
			image2.HeightRequest = 12;
			image2.Source = ImageSource.FromFile("added");
			image2.VerticalOptions = LayoutOptions.Center;
			image2.WidthRequest = 12;
			DataTrigger dataTrigger8 = new DataTrigger(typeof(Image));
			dataTrigger8.Binding = new Binding("Release.DateSent", converter: new IsTodayConverter());
			dataTrigger8.Value = "true";
			Setter setter10 = new Setter() { Property = Image.SourceProperty, Value = ImageSource.FromFile("addedtoday") };
			dataTrigger8.Setters.Add(setter10);
			image2.Triggers.Add(dataTrigger8);
			horizontalStackLayout1.Children.Add(image2);
			var label8 = new Label();
			label8.FontFamily = "Figtree-SemiBold";
			label8.FontSize = 10;
			label8.HeightRequest = 16;
			label8.SetBinding(Label.TextProperty, new Binding("Release.DateSent", converter: new DateToStringConverter()));
			label8.TextColor = new Color(0.3882353f, 0.44705883f, 0.5254902f, 1f);
			label8.VerticalOptions = LayoutOptions.Center;
			DataTrigger dataTrigger9 = new DataTrigger(typeof(Label));
			dataTrigger9.Binding = new Binding("Release.DateSent", converter: new IsTodayConverter());
			dataTrigger9.Value = "true";
			Setter setter11 = new Setter() { Property = Label.TextColorProperty, Value = GetResource("AddedToday") };
			dataTrigger9.Setters.Add(setter11);
			Setter setter12 = new Setter() { Property = Label.FontFamilyProperty, Value = "Figtree-ExtraBold" };
			dataTrigger9.Setters.Add(setter12);
			label8.Triggers.Add(dataTrigger9);
			horizontalStackLayout1.Children.Add(label8);
			grid.Children.Add(horizontalStackLayout1);

			return grid;
		}

		private static object GetResource(string key)
		{
			object value = null;
			Application.Current?.Resources.TryGetValue(key, out value);
			return value;
		}
	}
}
