/*
 * Builds the visual tree for a blue button template in code. A shadow frame wraps a tappable
 * button frame, and the button frame holds a grid with an uppercase label and a busy indicator.
 * Data triggers bound to the templated parent's Enabled, Submitted, IsCancelButton and CentreText
 * values swap styles and visibility. Each style is fetched by key through FindStaticResource when
 * its trigger is built.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;

namespace valraNix.Resources.ControlTemplates
{
	public partial class AppTemplatesDictionary : ResourceDictionary
	{
		private sealed partial class BlueAppButtonViewTemplate
		{
			internal object LoadDataTemplate()
			{
				Label buttonLabel = new Label();
				ActivityIndicator busyIndicator = new ActivityIndicator();
				Grid contentGrid = new Grid();
				Frame buttonFrame = new Frame();
				Frame shadowFrame = new Frame();

				// Only the outer frame binds its context to the templated parent. The inner
				// elements inherit that context, so the bare paths below resolve against the
				// control that uses this template.
				shadowFrame.SetBinding(BindableObject.BindingContextProperty, new Binding(".", source: RelativeBindingSource.TemplatedParent));
				shadowFrame.Triggers.Add(CreateStyleTrigger(typeof(Frame), "Enabled", "True", "blue-button-shadow"));
				shadowFrame.Triggers.Add(CreateStyleTrigger(typeof(Frame), "Enabled", "False", "button-shadow-disabled"));
				shadowFrame.Triggers.Add(CreateStyleTrigger(typeof(Frame), "IsCancelButton", "True", "button-shadow-cancel"));

				buttonFrame.Triggers.Add(CreateStyleTrigger(typeof(Frame), "Enabled", "True", "blue-button"));
				buttonFrame.Triggers.Add(CreateStyleTrigger(typeof(Frame), "Enabled", "False", "button-disabled"));
				buttonFrame.Triggers.Add(CreateStyleTrigger(typeof(Frame), "Submitted", "True", "button-submitted"));
				buttonFrame.Triggers.Add(CreateStyleTrigger(typeof(Frame), "IsCancelButton", "True", "button-cancel"));

				TapGestureRecognizer tapRecognizer = new TapGestureRecognizer();
				// Tapping anywhere on the inner frame runs the parent's ButtonCommand.
				tapRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ButtonCommand"));
				tapRecognizer.NumberOfTapsRequired = 1;
				buttonFrame.GestureRecognizers.Add(tapRecognizer);

				buttonLabel.HeightRequest = 20d;
				buttonLabel.HorizontalOptions = LayoutOptions.Center;
				buttonLabel.SetBinding(Label.TextProperty, new Binding("ButtonText"));
				buttonLabel.TextTransform = TextTransform.Uppercase;
				buttonLabel.VerticalOptions = LayoutOptions.Center;
				buttonLabel.Triggers.Add(CreateStyleTrigger(typeof(Label), "Enabled", "True", "button-label"));
				buttonLabel.Triggers.Add(CreateStyleTrigger(typeof(Label), "Enabled", "False", "button-disabled-label"));

				// While Submitted is "True", this hides the label. The indicator below shows and
				// spins in the same grid cell, because its visibility and IsRunning are bound to
				// Submitted too.
				DataTrigger submittedTrigger = new DataTrigger(typeof(Label))
				{
					Binding = new Binding("Submitted"),
					Value = "True"
				};
				submittedTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
				buttonLabel.Triggers.Add(submittedTrigger);

				DataTrigger centreTextTrigger = new DataTrigger(typeof(Label))
				{
					Binding = new Binding("CentreText"),
					Value = "True"
				};
				centreTextTrigger.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center });
				buttonLabel.Triggers.Add(centreTextTrigger);

				contentGrid.Children.Add(buttonLabel);

				busyIndicator.HorizontalOptions = LayoutOptions.Fill;
				busyIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("Submitted"));
				busyIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("Submitted"));
				busyIndicator.VerticalOptions = LayoutOptions.Center;
				busyIndicator.Color = Colors.White;
				contentGrid.Children.Add(busyIndicator);

				buttonFrame.Content = contentGrid;
				shadowFrame.Content = buttonFrame;
				// The shadow frame is the root handed back as the template's content.
				return shadowFrame;
			}

			private DataTrigger CreateStyleTrigger(Type targetType, string path, string value, string resourceKey)
			{
				DataTrigger trigger = new DataTrigger(targetType)
				{
					Binding = new Binding(path),
					Value = value
				};
				// The style is looked up once, when the trigger is created, not each time the
				// trigger fires. A missing key throws while the template loads.
				trigger.Setters.Add(new Setter { Property = VisualElement.StyleProperty, Value = FindStaticResource(resourceKey) });
				return trigger;
			}

			private object FindStaticResource(string key)
			{
				// Walks parentValues in order and returns the first match. It skips providers
				// whose resources have not been created yet.
				foreach (object parent in parentValues)
				{
					if (parent is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out object providedValue))
						return providedValue;
					if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out object dictionaryValue))
						return dictionaryValue;
				}
				// Application-wide resources are the last place searched before the
				// XamlParseException naming the key.
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out object appValue))
					return appValue;
				throw new XamlParseException($"StaticResource not found for key {key}");
			}
		}
	}
}
