/*
 * Provides a reusable view for one release notification that a host page configures through three
 * bindable properties: the ReleaseNotification to show and two commands. Each CLR property only
 * wraps GetValue and SetValue on its BindableProperty, so bindings and direct assignments read and
 * write the same stored value.
 */
using rennozo.Models.Entities;
using System.Windows.Input;

namespace valraNix.Controls;

public partial class ReleaseListView : ContentView
{
	public ReleaseListView()
	{
		// Loads the paired XAML markup; the view's children exist only after this call.
		InitializeComponent();
	}

    /// <summary>
    /// Defaults to null, and TwoWay mode lets values set on the control flow back to a bound
    /// source.
    /// </summary>
    public static readonly BindableProperty ReleaseNotificationProperty = BindableProperty.Create(
        nameof(ReleaseNotification), 
        typeof(ReleaseNotification), 
        typeof(ReleaseListView), 
        default(ReleaseNotification),
        BindingMode.TwoWay);

    public ReleaseNotification ReleaseNotification
    {
        get { return (ReleaseNotification)GetValue(ReleaseNotificationProperty); }
        set { SetValue(ReleaseNotificationProperty, value); }
    }

    public static readonly BindableProperty NavigateCommandProperty = BindableProperty.Create(
      nameof(NavigateCommand), 
      typeof(ICommand), 
      typeof(ReleaseListView), 
      default(ICommand), 
      BindingMode.TwoWay);

    public ICommand NavigateCommand
    {
        get { return (ICommand)GetValue(NavigateCommandProperty); }
        set { SetValue(NavigateCommandProperty, value); }
    }

    public static readonly BindableProperty PlayOnSpotifyCommandProperty = BindableProperty.Create(
        nameof(PlayOnSpotifyCommand),
        typeof(ICommand),
        typeof(ReleaseListView),
        default(ICommand),
        BindingMode.TwoWay);

    public ICommand PlayOnSpotifyCommand
    {
        get { return (ICommand)GetValue(PlayOnSpotifyCommandProperty); }
        set { SetValue(PlayOnSpotifyCommandProperty, value); }
    }
}
