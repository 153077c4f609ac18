/*
 * Builds the row template for a selectable artist list, where each row shows the artist name, a
 * tick when selected, and a one-pixel divider below. The grid takes its templated parent as its
 * binding context, so every binding path in it resolves on that parent. A tap calls the parent's
 * navigate command and a long press calls its select command, both with the artist. Data triggers
 * switch the row background with the selection.
 */
using CommunityToolkit.Maui.Behaviors;

namespace valraNix.Resources.ControlTemplates;

public partial class AppTemplatesDictionary
{
	/// <summary>
	/// The factory runs once for each row it creates, so the resource lookups below happen per row.
	/// </summary>
	public DataTemplate SelectableUserArtistDataTemplate { get; set; } = new DataTemplate(() =>
    {
	    // A height of 39 is the 38-unit content row plus the 1-unit divider row, since RowSpacing
	    // is 0.
	    var grid = new Grid
	    {
		    ColumnDefinitions =
		    {
			    new ColumnDefinition(GridLength.Star),
			    new ColumnDefinition(new GridLength(20))
		    },
		    ColumnSpacing = 8,
		    HeightRequest = 39,
		    RowDefinitions =
		    {
			    new RowDefinition(new GridLength(38)),
			    new RowDefinition(new GridLength(1))
		    },
		    RowSpacing = 0
	    };
	    // The binding path "." with a TemplatedParent source sets the context to the templated
	    // parent object itself.
	    grid.SetBinding(BindableObject.BindingContextProperty, new Binding(".", source: new RelativeBindingSource(RelativeBindingSourceMode.TemplatedParent)));
	    
	    // Behaviors
	    var grdTappedTouchBehavior = new TouchBehavior();
	    // A tap runs NavigateCommand, and a press held for 400 ms runs SelectCommand. Both receive
	    // the same Artist value.
	    grdTappedTouchBehavior.SetBinding(TouchBehavior.CommandProperty, new Binding("NavigateCommand"));
	    grdTappedTouchBehavior.SetBinding(TouchBehavior.CommandParameterProperty, new Binding("Artist"));
	    grdTappedTouchBehavior.SetBinding(TouchBehavior.LongPressCommandProperty, new Binding("SelectCommand"));
	    grdTappedTouchBehavior.SetBinding(TouchBehavior.LongPressCommandParameterProperty, new Binding("Artist"));
	    grdTappedTouchBehavior.LongPressDuration = 400;
	    grid.Behaviors.Add(grdTappedTouchBehavior);

	    #region Content

	    // The label falls in column 0 by default, and tail truncation keeps long names out of the
	    // 20-unit tick column.
	    var artistName = new Label
	    {
		    Margin = new Thickness(16, 0, 0, 0),
		    FontFamily = "Figtree-SemiBold",
		    FontSize = 14,
		    HeightRequest = 38,
		    LineBreakMode = LineBreakMode.TailTruncation,
		    TextColor = Colors.White,
		    VerticalTextAlignment = TextAlignment.Center
	    };
	    artistName.SetBinding(Label.TextProperty, new Binding("Artist.Name"));
	    grid.Children.Add(artistName);
	    
	    var tickImage = new Image
	    {
		    Margin = new Thickness(0, 0, 16, 0),
		    Source = ImageSource.FromFile("selectedtick"),
		    HeightRequest = 20,
		    HorizontalOptions = LayoutOptions.End,
		    VerticalOptions = LayoutOptions.Center,
		    WidthRequest = 20
	    };
	    tickImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("Artist.Selected"));
	    grid.SetColumn(tickImage, 1);
	    grid.Children.Add(tickImage);
	    #endregion

	    #region Divider

	    var divider = new BoxView()
	    {
		    HeightRequest = 1,
		    Color = (Color)Application.Current!.Resources["ItemSeparator"]
	    };
	    grid.SetRow(divider, 1);
	    // Spanning both columns lets the divider run under the name and the tick.
	    grid.SetColumnSpan(divider, 2);
	    grid.Children.Add(divider);

	    #endregion

	    #region Triggers

	    // The two triggers are paired, one giving the selected background and one the list
	    // background, keyed to the text values "true" and "false".
	    var triggerSelected = new DataTrigger(typeof(Grid));
	    triggerSelected.Binding = new Binding(path: "Artist.Selected");
	    triggerSelected.Value = "true";

	    var setterSelectedTrigger = new Setter
	    {
		    Property = VisualElement.BackgroundColorProperty,
		    Value = Application.Current!.Resources["ItemSelectedBackground"]
	    };

	    triggerSelected.Setters.Add(setterSelectedTrigger);
	    grid.Triggers.Add(triggerSelected);

	    var triggerUnselected = new DataTrigger(typeof(Grid));
	    triggerUnselected.Binding = new Binding(path: "Artist.Selected");
	    triggerUnselected.Value = "false";

	    var setterUnselectedTrigger = new Setter
	    {
		    Property = VisualElement.BackgroundColorProperty,
		    Value = Application.Current!.Resources["BasicListBackground"]
	    };

	    triggerUnselected.Setters.Add(setterUnselectedTrigger);
	    grid.Triggers.Add(triggerUnselected);

	    #endregion
	    return grid;
    });
}
