/*
 * Builds in code a row template pairing an editable filter text box with a button that receives
 * the row's item.
 */
using rennozo.Models.Entities;

namespace valraNix.Views;

[XamlFilePath("Views\\SettingsPage.xaml")]
public partial class SettingsPage : ContentPage
{
    public SettingsPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The factory runs for each row the template creates, so every row gets its own controls.
    /// </summary>
    private static DataTemplate CreateReleaseFilterTemplate()
    {
        return new DataTemplate(() =>
        {
            var filterEntry = new Entry();
            // Two-way, so typing in the box writes back to the item's FilterText.
            filterEntry.SetBinding(Entry.TextProperty, new Binding(nameof(UserReleaseFilter.FilterText), BindingMode.TwoWay));

            var filterButton = new Button();
            // "." binds to the row's item itself, so a command would receive the clicked entry.
            filterButton.SetBinding(Button.CommandParameterProperty, new Binding("."));

            // The star column takes the remaining width; the auto column fits the button.
            var layout = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Auto)
                }
            };
            layout.SetBinding(BindableObject.BindingContextProperty, new Binding("."));
            layout.Add(filterEntry, 0, 0);
            layout.Add(filterButton, 1, 0);

            return layout;
        });
    }
}
