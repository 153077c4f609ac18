/*
 * Defines a content view for a failed data load, with bindable properties for an offline flag and
 * a retry command.
 */
using System.Windows.Input;

namespace valraNix.Controls;

public class DataLoadFailedView : ContentView
{
	public bool IsOffline
	{
		get { return (bool)GetValue(IsOfflineProperty); }
		set { SetValue(IsOfflineProperty, value); }
	}

	public ICommand RetryCommand
	{
		get { return (ICommand)GetValue(RetryCommandProperty); }
		set { SetValue(RetryCommandProperty, value); }
	}

	/// <summary>
	/// IsOffline defaults to false, and RetryCommand has no default, so it is null until a command
	/// is bound.
	/// </summary>
	public static readonly BindableProperty IsOfflineProperty =
		BindableProperty.Create(nameof(IsOffline), typeof(bool), typeof(DataLoadFailedView), defaultValue: false);

	public static readonly BindableProperty RetryCommandProperty =
		BindableProperty.Create(nameof(RetryCommand), typeof(ICommand), typeof(DataLoadFailedView));

    public DataLoadFailedView()
	{
	}
}
