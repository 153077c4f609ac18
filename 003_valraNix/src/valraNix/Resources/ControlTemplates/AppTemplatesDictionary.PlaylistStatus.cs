/*
 * Builds the visual tree of a small status badge used as a control template: a Frame holding a
 * two-column Grid with a STATUS label and, in the second column, either a spinner or a result
 * icon. The Frame takes its binding context from the templated parent, so every child binds to
 * that control's StatusChecked, Exists and DisplayOnlyIfNotExists values. Triggers on each element
 * then choose visibility, background and text colors from combinations of those three values. The
 * spinner's Style is resolved as a static resource through a parent chain that lists the spinner,
 * grid and frame ahead of parentValues, so those objects must exist before that lookup runs.
 */
namespace valraNix.Resources.ControlTemplates;
public partial class AppTemplatesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
{

      private sealed partial class PlaylistStatusTemplate {

        /// <summary>
        /// Creates a fresh element tree on each call, so every control that uses the template gets
        /// its own Frame, Grid and children, with the Frame as the root. The only enclosing-class
        /// state it touches is parentValues and the two scope fields, and it only reads them to
        /// resolve the spinner's Style.
        /// </summary>
        internal object LoadDataTemplate()
        {
          var statusFrame = new global::Microsoft.Maui.Controls.Frame
          {
          };
          // Gives the root its own name scope, so names registered inside one instance of the
          // template stay separate from other instances and from the hosting page.
          var frameScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
          global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(statusFrame, frameScope);
          // The padding is 10 left and right and 5 top and bottom. With the grid's fixed column
          // widths of 50 + 15 and zero spacing, the content is 65 wide and the frame is about 85
          // wide.
          statusFrame.Padding = new global::Microsoft.Maui.Thickness(left: 10.00, top: 5.00, right: 10.00, bottom: 5.00);
          // Sets no Path, so BindingContext becomes the templated parent itself. The Frame, and
          // through inheritance every child below it, then resolves paths such as StatusChecked
          // against the control this template is applied to, not against that control's own
          // BindingContext.
          statusFrame.SetBinding(global::Microsoft.Maui.Controls.BindableObject.BindingContextProperty, ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
          {
            Source = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.RelativeBindingSource>)new global::Microsoft.Maui.Controls.Xaml.RelativeSourceExtension { Mode = global::Microsoft.Maui.Controls.RelativeBindingSourceMode.TemplatedParent }).ProvideValue(null),
          }).ProvideValue(null));
          // The corner radius shapes the background colors that the triggers below apply.
          statusFrame.CornerRadius = 4.00f;
          // When the item is not yet checked and should display only if missing, the whole badge
          // is hidden. A MultiTrigger applies its setters only while all of its conditions hold,
          // and undoes them as soon as any condition stops holding.
          statusFrame.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Frame))
          {
            Conditions = 
            {
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "StatusChecked",
                }).ProvideValue(null),
                Value = "False",
              },
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "DisplayOnlyIfNotExists",
                }).ProvideValue(null),
                Value = "True",
              },
            },
            Setters = 
            {
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty,
                Value = new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"),
              },
            },
          });
          // When the item is not yet checked and DisplayOnlyIfNotExists is off, the badge is shown
          // on a neutral background whose three color channels are equal, while the spinner runs
          // in column 1.
          statusFrame.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Frame))
          {
            Conditions = 
            {
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "StatusChecked",
                }).ProvideValue(null),
                Value = "False",
              },
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "DisplayOnlyIfNotExists",
                }).ProvideValue(null),
                Value = "False",
              },
            },
            Setters = 
            {
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty,
                Value = new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter().ConvertFromInvariantString("True"),
              },
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                Value = new global::Microsoft.Maui.Graphics.Color(0.9411765f, 0.9411765f, 0.9411765f, 1f),
              },
            },
          });
          // When the item is checked and found, with DisplayOnlyIfNotExists off, the badge is
          // shown on a green-leaning background. Checked and found with DisplayOnlyIfNotExists on
          // matches no frame trigger, so the frame keeps its base visibility and background and
          // only the grid trigger further down hides the content.
          statusFrame.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Frame))
          {
            Conditions = 
            {
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "StatusChecked",
                }).ProvideValue(null),
                Value = "True",
              },
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "Exists",
                }).ProvideValue(null),
                Value = "True",
              },
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "DisplayOnlyIfNotExists",
                }).ProvideValue(null),
                Value = "False",
              },
            },
            Setters = 
            {
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty,
                Value = new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter().ConvertFromInvariantString("True"),
              },
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                Value = new global::Microsoft.Maui.Graphics.Color(0.8745098f, 0.94509804f, 0.80784315f, 1f),
              },
            },
          });
          // When the item is checked and not found, the badge is shown on a red-leaning
          // background. DisplayOnlyIfNotExists has no condition here, so its value makes no
          // difference in this case.
          statusFrame.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Frame))
          {
            Conditions = 
            {
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "StatusChecked",
                }).ProvideValue(null),
                Value = "True",
              },
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "Exists",
                }).ProvideValue(null),
                Value = "False",
              },
            },
            Setters = 
            {
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty,
                Value = new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter().ConvertFromInvariantString("True"),
              },
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.VisualElement.BackgroundColorProperty,
                Value = new global::Microsoft.Maui.Graphics.Color(0.94509804f, 0.80784315f, 0.80784315f, 1f),
              },
            },
          });
          // Lays the content out with no padding and no column spacing, so the frame's padding
          // alone sets the gap around it.
          var contentGrid = new global::Microsoft.Maui.Controls.Grid
          {
            Padding = new global::Microsoft.Maui.Thickness(0.00),
            ColumnSpacing = 0.00,
          };
          // Column 0, 50 wide, holds the label. Column 1, 15 wide, is shared by the icon and the
          // spinner; for a true or false StatusChecked only one of them is visible, because the
          // icon follows that value and the spinner follows its opposite.
          contentGrid.ColumnDefinitions = new global::Microsoft.Maui.Controls.ColumnDefinitionCollection
          {
            new global::Microsoft.Maui.Controls.ColumnDefinition(){
                Width = new global::Microsoft.Maui.GridLength(50.00)},
            new global::Microsoft.Maui.Controls.ColumnDefinition(){
                Width = new global::Microsoft.Maui.GridLength(15.00)},
          };
          // Repeats the frame's hidden case on the grid, so an unchecked item that should show
          // only when missing also has its content hidden.
          contentGrid.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Grid))
          {
            Conditions = 
            {
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "StatusChecked",
                }).ProvideValue(null),
                Value = "False",
              },
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "DisplayOnlyIfNotExists",
                }).ProvideValue(null),
                Value = "True",
              },
            },
            Setters = 
            {
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty,
                Value = new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"),
              },
            },
          });
          // When the item is checked and found and should show only if missing, the content is
          // hidden. No frame trigger covers this combination, so the frame itself stays at its
          // base values with empty content.
          contentGrid.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Grid))
          {
            Conditions = 
            {
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "StatusChecked",
                }).ProvideValue(null),
                Value = "True",
              },
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "DisplayOnlyIfNotExists",
                }).ProvideValue(null),
                Value = "True",
              },
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "Exists",
                }).ProvideValue(null),
                Value = "True",
              },
            },
            Setters = 
            {
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty,
                Value = new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"),
              },
            },
          });
          // The caption text is fixed; only its color changes with state, through the three
          // triggers below.
          var statusLabel = new global::Microsoft.Maui.Controls.Label
          {
            FontFamily = "Figtree-Bold",
            FontSize = 11.00,
            Text = "STATUS",
            VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center,
          };
          // Placed in the 50-wide first column.
          global::Microsoft.Maui.Controls.Grid.SetColumn(statusLabel, 0);
          // In any unchecked state, whatever Exists holds, the text uses a light color with equal
          // channels, matching the neutral frame.
          statusLabel.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Label))
          {
            Conditions = 
            {
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "StatusChecked",
                }).ProvideValue(null),
                Value = "False",
              },
            },
            Setters = 
            {
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                Value = new global::Microsoft.Maui.Graphics.Color(0.83137256f, 0.83137256f, 0.83137256f, 1f),
              },
            },
          });
          // When the item is checked and found, the text uses a green-dominant color that pairs
          // with the green-leaning frame background.
          statusLabel.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Label))
          {
            Conditions = 
            {
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "StatusChecked",
                }).ProvideValue(null),
                Value = "True",
              },
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "Exists",
                }).ProvideValue(null),
                Value = "True",
              },
            },
            Setters = 
            {
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                Value = new global::Microsoft.Maui.Graphics.Color(0.3882353f, 0.57254905f, 0.20784314f, 1f),
              },
            },
          });
          // When the item is checked and not found, the text uses a red-dominant color that pairs
          // with the red-leaning frame background.
          statusLabel.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Label))
          {
            Conditions = 
            {
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "StatusChecked",
                }).ProvideValue(null),
                Value = "True",
              },
              new global::Microsoft.Maui.Controls.BindingCondition()
              {
                Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
                {
                  Path = "Exists",
                }).ProvideValue(null),
                Value = "False",
              },
            },
            Setters = 
            {
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.Label.TextColorProperty,
                Value = new global::Microsoft.Maui.Graphics.Color(0.57254905f, 0.20784314f, 0.20784314f, 1f),
              },
            },
          });
          // Children order only sets drawing order; the column comes from the Grid.SetColumn call
          // above.
          contentGrid.Children.Add(statusLabel);
          // A 15 by 15 result icon; AspectFit scales the file to fit that box without cropping.
          var statusImage = new global::Microsoft.Maui.Controls.Image
          {
            Aspect = global::Microsoft.Maui.Aspect.AspectFit,
            HeightRequest = 15.00,
          };
          // Shares column 1 with the spinner added later.
          global::Microsoft.Maui.Controls.Grid.SetColumn(statusImage, 1);
          // The icon is visible only while StatusChecked is true; the spinner in the same column
          // covers the unchecked state.
          statusImage.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
          {
            Path = "StatusChecked",
          }).ProvideValue(null));
          // Vertical centering lines the 15-high icon up with the label text in the neighbouring
          // column.
          statusImage.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
          statusImage.WidthRequest = 15.00;
          // The icon file comes from Exists: statusok when true, statusalert when false. If Exists
          // matches neither value, Source is never set and the column shows nothing while the icon
          // is visible.
          statusImage.Triggers.Add(new global::Microsoft.Maui.Controls.DataTrigger(typeof (global::Microsoft.Maui.Controls.Image))
          {
            Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
            {
              Path = "Exists",
            }).ProvideValue(null),
            Value = "True",
            Setters = 
            {
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.Image.SourceProperty,
                Value = global::Microsoft.Maui.Controls.ImageSource.FromFile("statusok"),
              },
            },
          });
          // This is the not-found branch that pairs with the red-leaning frame and text colors.
          statusImage.Triggers.Add(new global::Microsoft.Maui.Controls.DataTrigger(typeof (global::Microsoft.Maui.Controls.Image))
          {
            Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
            {
              Path = "Exists",
            }).ProvideValue(null),
            Value = "False",
            Setters = 
            {
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.Image.SourceProperty,
                Value = global::Microsoft.Maui.Controls.ImageSource.FromFile("statusalert"),
              },
            },
          });
          // The icon is added before the spinner, so the spinner would draw on top if both were
          // ever visible together.
          contentGrid.Children.Add(statusImage);
          // The spinner for the unchecked state starts with IsRunning already true. Only the
          // visibility triggers below decide whether it shows, so it never needs to be started or
          // stopped.
          var activityIndicator = new global::Microsoft.Maui.Controls.ActivityIndicator
          {
            HeightRequest = 15.00,
            IsRunning = true,
            VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center,
            WidthRequest = 15.00,
          };
          // Same column as the icon; the opposite visibility rules keep the two from overlapping.
          global::Microsoft.Maui.Controls.Grid.SetColumn(activityIndicator, 1);
          // Builds the parent chain for the resource lookup: the spinner, then its grid, then the
          // frame, then every entry of parentValues copied from index 3 onward. For example, with
          // two entries in parentValues the array has five slots: spinner, grid, frame, and those
          // two.
          var indicatorStyleValues = new object[parentValues.Length + 3];
          // The copy starts at index 3 so the three template-local objects stay at the front,
          // nearest first.
          global::System.Array.Copy(parentValues, 0, indicatorStyleValues, 3, parentValues.Length);
          indicatorStyleValues[0] = activityIndicator;
          indicatorStyleValues[1] = contentGrid;
          indicatorStyleValues[2] = statusFrame;
          // Wraps the chain as the target of the Style property. The scope list starts with this
          // template's own scope, repeated, and ends with the two scopes held by the enclosing
          // class.
          var indicatorStyleTarget = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(indicatorStyleValues, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[] { frameScope, frameScope, frameScope, frameScope, _scope46, _scope0 }, false);
          // Maps the XML prefixes visible to this markup onto their namespaces, with the empty
          // prefix as the default MAUI namespace, so any type name met while resolving the
          // resource can be turned into a CLR type.
          var indicatorStyleNamespaces = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
          indicatorStyleNamespaces.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
          indicatorStyleNamespaces.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
          indicatorStyleNamespaces.Add("controls", "clr-namespace:valraNix.Controls");
          indicatorStyleNamespaces.Add("converters", "clr-namespace:valraNix.Converters");
          indicatorStyleNamespaces.Add("entities", "clr-namespace:rennozo.Models.Entities;assembly=rennozo.Models");
          indicatorStyleNamespaces.Add("releases", "clr-namespace:rennozo.Models.Releases;assembly=rennozo.Models");
          indicatorStyleNamespaces.Add("res", "clr-namespace:rennozo.Models.Resources;assembly=rennozo.Models");
          indicatorStyleNamespaces.Add("toolkit", "http://schemas.microsoft.com/dotnet/2022/maui/toolkit");
          // Assembles the service provider handed to StaticResourceExtension. The target and
          // reference entries expose the parent chain built above.
          var indicatorStyleServices = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
          indicatorStyleServices.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), indicatorStyleTarget);
          indicatorStyleServices.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), indicatorStyleTarget);
          // The type resolver combines the prefix map with this template's assembly for names that
          // have no assembly qualifier.
          indicatorStyleServices.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver), new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(indicatorStyleNamespaces, typeof (global::valraNix.Resources.ControlTemplates.AppTemplatesDictionary.PlaylistStatusTemplate).Assembly));
          // Supplies the markup position reported if resolving the resource fails.
          indicatorStyleServices.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1556, 36)));
          // Looks up the Style keyed activity-indicator-content in the resources along the parent
          // chain and then in the application's resources. An unknown key makes ProvideValue
          // throw, so the template fails at load time.
          activityIndicator.Style = (global::Microsoft.Maui.Controls.Style)((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension
          {
            Key = "activity-indicator-content",
          }).ProvideValue(indicatorStyleServices);
          // The spinner is hidden once the check has finished.
          activityIndicator.Triggers.Add(new global::Microsoft.Maui.Controls.DataTrigger(typeof (global::Microsoft.Maui.Controls.ActivityIndicator))
          {
            Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
            {
              Path = "StatusChecked",
            }).ProvideValue(null),
            Value = "True",
            Setters = 
            {
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty,
                Value = new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"),
              },
            },
          });
          // The spinner is shown while the check has not finished. Together with the trigger
          // above, its visibility is the inverse of the icon's StatusChecked binding.
          activityIndicator.Triggers.Add(new global::Microsoft.Maui.Controls.DataTrigger(typeof (global::Microsoft.Maui.Controls.ActivityIndicator))
          {
            Binding = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
            {
              Path = "StatusChecked",
            }).ProvideValue(null),
            Value = "False",
            Setters = 
            {
              new global::Microsoft.Maui.Controls.Setter
              {
                Property = global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty,
                Value = new global::Microsoft.Maui.Controls.VisualElement.VisibilityConverter().ConvertFromInvariantString("True"),
              },
            },
          });
          // The spinner goes last into column 1, above the icon in drawing order.
          contentGrid.Children.Add(activityIndicator);
          // The grid is attached only after all its children and triggers are set up.
          statusFrame.Content = contentGrid;
          // The caller gets the whole badge through this single root Frame, whose bindings resolve
          // once it is attached under a templated control.
          return statusFrame;
        }
      }
}
