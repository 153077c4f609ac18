/*
 * Defines a content view whose settings (three flags for state, the label text, the command and a
 * text-centring flag) are all bindable properties. Each CLR property only reads or writes its
 * BindableProperty, so values set from XAML, styles, bindings or code share one store. The class
 * adds no logic of its own and never reacts when these values change.
 */
using System.Windows.Input;

namespace valraNix.Controls;

public class AppButtonView : ContentView
{
	public bool Enabled
	{
		get { return (bool)GetValue(EnabledProperty); }
		set { SetValue(EnabledProperty, value); }
	}

	public bool Submitted
	{
		get { return (bool)GetValue(SubmittedProperty); }
		set { SetValue(SubmittedProperty, value); }
	}

	public bool IsCancelButton
	{
		get { return (bool)GetValue(IsCancelButtonProperty); }
		set { SetValue(IsCancelButtonProperty, value); }
	}

	public string ButtonText
	{
		get { return (string)GetValue(ButtonTextProperty); }
		set { SetValue(ButtonTextProperty, value); }
	}

	public ICommand ButtonCommand
	{
		get { return (ICommand)GetValue(ButtonCommandProperty); }
		set { SetValue(ButtonCommandProperty, value); }
	}

	public bool CentreText
	{
		get { return (bool)GetValue(CentreTextProperty); }
		set { SetValue(CentreTextProperty, value); }
	}

	/// <summary>
	/// All four bool properties default to false, so a button that is never configured reads as
	/// disabled, not submitted, not a cancel button and not centred.
	/// </summary>
	public static readonly BindableProperty EnabledProperty =
		BindableProperty.Create(nameof(Enabled), typeof(bool), typeof(AppButtonView), defaultValue: false);

	public static readonly BindableProperty SubmittedProperty =
		BindableProperty.Create(nameof(Submitted), typeof(bool), typeof(AppButtonView), defaultValue: false);

	public static readonly BindableProperty IsCancelButtonProperty =
		BindableProperty.Create(nameof(IsCancelButton), typeof(bool), typeof(AppButtonView), defaultValue: false);

	/// <summary>
	/// Defaults to an empty string rather than null, so anyone reading ButtonText gets a non-null
	/// string even when it was never set.
	/// </summary>
	public static readonly BindableProperty ButtonTextProperty =
		BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(AppButtonView), defaultValue: string.Empty);

	/// <summary>
	/// No default value is given, so ButtonCommand stays null until something binds or assigns a
	/// command.
	/// </summary>
	public static readonly BindableProperty ButtonCommandProperty =
		BindableProperty.Create(nameof(ButtonCommand), typeof(ICommand), typeof(AppButtonView));

	public static readonly BindableProperty CentreTextProperty = 
		BindableProperty.Create(nameof(CentreText), typeof(bool), typeof(AppButtonView), defaultValue: false);

    public AppButtonView()
	{
	}
}
