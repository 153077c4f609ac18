/*
 * Builds in code the visual tree for a templated button: an outer shadow frame wraps an inner
 * frame, whose grid holds a label and a busy spinner. The outer frame takes the templated parent
 * as its binding context, and the elements inside inherit it, so paths such as Enabled, Submitted,
 * IsCancelButton, ButtonText and ButtonCommand resolve against the control that uses the template.
 * Styles are looked up by key and applied through data triggers on those properties.
 */
using System;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace valraNix.Resources.ControlTemplates
{
    public partial class AppTemplatesDictionary : global::Microsoft.Maui.Controls.ResourceDictionary
    {
		object LoadButtonTemplate()
		{
			// Checks this dictionary first, then the application's resources; a key found in
			// neither gives null, and the trigger then sets that null.
			object FindResource(string key)
			{
				if (TryGetValue(key, out var resource))
					return resource;
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out resource))
					return resource;
				return null;
			}

			// Builds a trigger that applies one setter while the bound path equals the given
			// value, passed as a string such as "True".
			DataTrigger CreateTrigger(Type targetType, string path, string value, BindableProperty property, object setterValue)
			{
				var trigger = new DataTrigger(targetType)
				{
					Binding = new Binding(path),
					Value = value
				};
				trigger.Setters.Add(new Setter { Property = property, Value = setterValue });
				return trigger;
			}

			var outerFrame = new Frame();
			outerFrame.SetBinding(BindableObject.BindingContextProperty, new Binding { Source = RelativeBindingSource.TemplatedParent });
			outerFrame.Triggers.Add(CreateTrigger(typeof(Frame), "Enabled", "True", VisualElement.StyleProperty, FindResource("button-shadow")));
			outerFrame.Triggers.Add(CreateTrigger(typeof(Frame), "Enabled", "False", VisualElement.StyleProperty, FindResource("button-shadow-disabled")));
			// The cancel trigger can be active at the same time as an Enabled trigger, and both
			// set Style on this frame.
			outerFrame.Triggers.Add(CreateTrigger(typeof(Frame), "IsCancelButton", "True", VisualElement.StyleProperty, FindResource("button-shadow-cancel")));

			var buttonFrame = new Frame();
			buttonFrame.Triggers.Add(CreateTrigger(typeof(Frame), "Enabled", "True", VisualElement.StyleProperty, FindResource("button")));
			buttonFrame.Triggers.Add(CreateTrigger(typeof(Frame), "Enabled", "False", VisualElement.StyleProperty, FindResource("button-disabled")));
			buttonFrame.Triggers.Add(CreateTrigger(typeof(Frame), "Submitted", "True", VisualElement.StyleProperty, FindResource("button-submitted")));
			buttonFrame.Triggers.Add(CreateTrigger(typeof(Frame), "IsCancelButton", "True", VisualElement.StyleProperty, FindResource("button-cancel")));

			var tapGesture = new TapGestureRecognizer();
			// The path resolves against the inherited templated parent, so a single tap on the
			// inner frame runs that control's command.
			tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ButtonCommand"));
			tapGesture.NumberOfTapsRequired = 1;
			buttonFrame.GestureRecognizers.Add(tapGesture);

			var grid = new Grid
			{
				ColumnDefinitions = { new ColumnDefinition(GridLength.Star) },
				HorizontalOptions = LayoutOptions.Fill
			};

			var label = new Label
			{
				HeightRequest = 20.0,
				HorizontalOptions = LayoutOptions.Fill,
				HorizontalTextAlignment = TextAlignment.Center,
				TextTransform = TextTransform.Uppercase,
				VerticalOptions = LayoutOptions.Center
			};
			label.SetBinding(Label.TextProperty, new Binding("ButtonText"));
			label.Triggers.Add(CreateTrigger(typeof(Label), "Enabled", "True", VisualElement.StyleProperty, FindResource("button-label")));
			label.Triggers.Add(CreateTrigger(typeof(Label), "Enabled", "False", VisualElement.StyleProperty, FindResource("button-disabled-label")));
			// While Submitted is true the label is hidden, and the spinner, bound to the same
			// path, shows and runs in its place.
			label.Triggers.Add(CreateTrigger(typeof(Label), "Submitted", "True", VisualElement.IsVisibleProperty, false));
			// Text is already centred, so this only narrows the label from filling the grid to its
			// own width.
			label.Triggers.Add(CreateTrigger(typeof(Label), "CentreText", "True", View.HorizontalOptionsProperty, LayoutOptions.Center));
			grid.Children.Add(label);

			var activityIndicator = new ActivityIndicator
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Color = new Color(1.0f, 1.0f, 1.0f, 1.0f)
			};
			activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("Submitted"));
			activityIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("Submitted"));
			grid.Children.Add(activityIndicator);

			buttonFrame.Content = grid;
			outerFrame.Content = buttonFrame;
			// The outer frame is the root of the template.
			return outerFrame;
		}
	}
}
