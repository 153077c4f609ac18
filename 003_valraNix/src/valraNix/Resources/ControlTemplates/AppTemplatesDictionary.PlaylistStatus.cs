namespace valraNix.Resources.ControlTemplates;
public partial class AppTemplatesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
{

      private sealed partial class PlaylistStatusTemplate {

        internal object LoadDataTemplate()
        {
          var __rootInstance = new global::Microsoft.Maui.Controls.Frame
          {
          };
          var __rootScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
          global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(__rootInstance, __rootScope);
          __rootInstance.Padding = new global::Microsoft.Maui.Thickness(left: 10.00, top: 5.00, right: 10.00, bottom: 5.00);
          __rootInstance.SetBinding(global::Microsoft.Maui.Controls.BindableObject.BindingContextProperty, ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
          {
            Source = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.RelativeBindingSource>)new global::Microsoft.Maui.Controls.Xaml.RelativeSourceExtension { Mode = global::Microsoft.Maui.Controls.RelativeBindingSourceMode.TemplatedParent }).ProvideValue(null),
          }).ProvideValue(null));
          __rootInstance.CornerRadius = 4.00f;
          __rootInstance.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Frame))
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
          __rootInstance.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Frame))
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
          __rootInstance.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Frame))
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
          __rootInstance.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Frame))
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
          var __that = new global::Microsoft.Maui.Controls.Grid
          {
            Padding = new global::Microsoft.Maui.Thickness(0.00),
            ColumnSpacing = 0.00,
          };
          __that.ColumnDefinitions = new global::Microsoft.Maui.Controls.ColumnDefinitionCollection
          {
            new global::Microsoft.Maui.Controls.ColumnDefinition(){
                Width = new global::Microsoft.Maui.GridLength(50.00)},
            new global::Microsoft.Maui.Controls.ColumnDefinition(){
                Width = new global::Microsoft.Maui.GridLength(15.00)},
          };
          __that.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Grid))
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
          __that.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Grid))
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
          var __that0 = new global::Microsoft.Maui.Controls.Label
          {
            FontFamily = "Figtree-Bold",
            FontSize = 11.00,
            Text = "STATUS",
            VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center,
          };
          global::Microsoft.Maui.Controls.Grid.SetColumn(__that0, 0);
          __that0.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Label))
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
          __that0.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Label))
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
          __that0.Triggers.Add(new global::Microsoft.Maui.Controls.MultiTrigger(typeof (global::Microsoft.Maui.Controls.Label))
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
          __that.Children.Add(__that0);
          var __that1 = new global::Microsoft.Maui.Controls.Image
          {
            Aspect = global::Microsoft.Maui.Aspect.AspectFit,
            HeightRequest = 15.00,
          };
          global::Microsoft.Maui.Controls.Grid.SetColumn(__that1, 1);
          __that1.SetBinding(global::Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)new global::Microsoft.Maui.Controls.Xaml.BindingExtension
          {
            Path = "StatusChecked",
          }).ProvideValue(null));
          __that1.VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center;
          __that1.WidthRequest = 15.00;
          __that1.Triggers.Add(new global::Microsoft.Maui.Controls.DataTrigger(typeof (global::Microsoft.Maui.Controls.Image))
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
          __that1.Triggers.Add(new global::Microsoft.Maui.Controls.DataTrigger(typeof (global::Microsoft.Maui.Controls.Image))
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
          __that.Children.Add(__that1);
          var __that2 = new global::Microsoft.Maui.Controls.ActivityIndicator
          {
            HeightRequest = 15.00,
            IsRunning = true,
            VerticalOptions = global::Microsoft.Maui.Controls.LayoutOptions.Center,
            WidthRequest = 15.00,
          };
          global::Microsoft.Maui.Controls.Grid.SetColumn(__that2, 1);
          var __styleValues = new object[parentValues.Length + 3];
          global::System.Array.Copy(parentValues, 0, __styleValues, 3, parentValues.Length);
          __styleValues[0] = __that2;
          __styleValues[1] = __that;
          __styleValues[2] = __rootInstance;
          var __styleTarget = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(__styleValues, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[] { __rootScope, __rootScope, __rootScope, __rootScope, _scope46, _scope0 }, false);
          var __namespaces = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
          __namespaces.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
          __namespaces.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
          __namespaces.Add("controls", "clr-namespace:valraNix.Controls");
          __namespaces.Add("converters", "clr-namespace:valraNix.Converters");
          __namespaces.Add("entities", "clr-namespace:rennozo.Models.Entities;assembly=rennozo.Models");
          __namespaces.Add("releases", "clr-namespace:rennozo.Models.Releases;assembly=rennozo.Models");
          __namespaces.Add("res", "clr-namespace:rennozo.Models.Resources;assembly=rennozo.Models");
          __namespaces.Add("toolkit", "http://schemas.microsoft.com/dotnet/2022/maui/toolkit");
          var __styleServices = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
          __styleServices.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __styleTarget);
          __styleServices.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __styleTarget);
          __styleServices.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver), new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__namespaces, typeof (global::valraNix.Resources.ControlTemplates.AppTemplatesDictionary.PlaylistStatusTemplate).Assembly));
          __styleServices.Add(typeof (global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(1556, 36)));
          __that2.Style = (global::Microsoft.Maui.Controls.Style)((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension
          {
            Key = "activity-indicator-content",
          }).ProvideValue(__styleServices);
          __that2.Triggers.Add(new global::Microsoft.Maui.Controls.DataTrigger(typeof (global::Microsoft.Maui.Controls.ActivityIndicator))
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
          __that2.Triggers.Add(new global::Microsoft.Maui.Controls.DataTrigger(typeof (global::Microsoft.Maui.Controls.ActivityIndicator))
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
          __that.Children.Add(__that2);
          __rootInstance.Content = __that;
          return __rootInstance;
        }
      }
}
