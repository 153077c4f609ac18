/*
 * Builds the visual tree of a bottom tab bar in code: a four-column grid in which each cell holds
 * an icon above a caption. `LoadDataTemplate` sets up the grid and calls `CreateTab` once per tab.
 * `CreateTab` binds taps to `NavigateCommand` and switches the icon and caption style while
 * `CurrentTab` equals that tab's name. Both bindings resolve against the templated parent, and
 * styles come from `FindStaticResource`.
 */
using System.Collections.Generic;
using rennozo.Models.Resources;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace valraNix.Resources.ControlTemplates {

    public partial class AppTemplatesDictionary : ResourceDictionary {

        private sealed partial class AppTabBarViewTemplate {

            internal object LoadDataTemplate() {
                var tabBar = new Grid();
                // Each template instance gets its own name scope, so element names inside one tab
                // bar stay separate from those in other instances.
                NameScope.SetNameScope(tabBar, new NameScope());
                tabBar.Padding = new Thickness(0d, 12d, 0d, 12d);
                tabBar.BackgroundColor = new Color(0.18431373f, 0.22745098f, 0.28235295f, 1f);
                // The binding context is the templated parent, so the source-less
                // `NavigateCommand` and `CurrentTab` bindings below resolve against the control
                // that uses this template.
                tabBar.SetBinding(BindableObject.BindingContextProperty,
                    new Binding(".", source: RelativeBindingSource.TemplatedParent));
                // There are four equal star columns, one per tab, in a single row fixed at 44
                // units.
                tabBar.ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Star),
                    new ColumnDefinition(GridLength.Star));
                tabBar.RowDefinitions = new RowDefinitionCollection(
                    new RowDefinition(new GridLength(44d)));

                // The column index sets each tab's position. The tab name, such as "Home", is both
                // the command parameter and the value that the tab's triggers compare with
                // `CurrentTab`.
                tabBar.Children.Add(CreateTab(0, "Home", "tabhome", "currenttabhome", UIResources.HomeHeading));
                tabBar.Children.Add(CreateTab(1, "Releases", "tabnotification", "currenttabnotification", UIResources.NewReleasesHeading));
                tabBar.Children.Add(CreateTab(2, "Upcoming", "tabcalendar", "currenttabcalendar", UIResources.UpcomingReleasesHeading));
                tabBar.Children.Add(CreateTab(3, "Account", "tabprofile", "currenttabprofile", UIResources.AccountHeading));
                return tabBar;
            }

            private VerticalStackLayout CreateTab(int column, string tab, string icon, string currentIcon, string heading) {
                var tabLayout = new VerticalStackLayout();
                Grid.SetRow(tabLayout, 0);
                Grid.SetColumn(tabLayout, column);
                tabLayout.Spacing = 8d;

                var tapGesture = new TapGestureRecognizer();
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("NavigateCommand"));
                // Tapping the Releases tab, for example, runs `NavigateCommand` with "Releases".
                tapGesture.CommandParameter = tab;
                tapGesture.NumberOfTapsRequired = 1;
                tabLayout.GestureRecognizers.Add(tapGesture);

                var image = new Image();
                image.Source = ImageSource.FromFile(icon);
                // The style is looked up once while the tree is built, so a later change to that
                // resource does not reach this image.
                image.Style = (Style)FindStaticResource("icon-tab");
                // While `CurrentTab` equals this tab's name, the trigger swaps in the highlighted
                // icon. When the value differs, the image returns to the plain icon.
                var imageTrigger = new DataTrigger(typeof(Image)) {
                    Binding = new Binding("CurrentTab"),
                    Value = tab
                };
                imageTrigger.Setters.Add(new Setter {
                    Property = Image.SourceProperty,
                    Value = ImageSource.FromFile(currentIcon)
                });
                image.Triggers.Add(imageTrigger);
                tabLayout.Children.Add(image);

                var label = new Label();
                label.Style = (Style)FindStaticResource("tab-label");
                label.Text = heading;
                var labelTrigger = new DataTrigger(typeof(Label)) {
                    Binding = new Binding("CurrentTab"),
                    Value = tab
                };
                // While the tab is current, the caption's whole `Style` is replaced by
                // "tab-label-current".
                labelTrigger.Setters.Add(new Setter {
                    Property = VisualElement.StyleProperty,
                    Value = FindStaticResource("tab-label-current")
                });
                label.Triggers.Add(labelTrigger);
                tabLayout.Children.Add(label);

                return tabLayout;
            }

            /// <summary>
            /// This lookup walks `parentValues` in sequence order. For an element it checks its
            /// `Resources`, and for a dictionary it checks the dictionary itself. The first hit
            /// wins, and the application resources are checked last. If no source holds the key, it
            /// throws `KeyNotFoundException`.
            /// </summary>
            private object FindStaticResource(string key) {
                object value = null;
                foreach (object parent in parentValues) {
                    if (parent is VisualElement element && element.Resources.TryGetValue(key, out value))
                        return value;
                    if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out value))
                        return value;
                }
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }
    }
}
