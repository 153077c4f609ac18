/*
 * Provides a view for one upcoming release group that takes its data and a navigation command
 * through bindable properties. As in the other list view, each property forwards to GetValue and
 * SetValue, so the XAML side and code-behind share one value per property.
 */
using rennozo.Models.Entities;
using System.Windows.Input;

namespace valraNix.Controls;

public partial class UpcomingReleaseListView : ContentView
{
	public UpcomingReleaseListView()
	{
		InitializeComponent();
	}

    /// <summary>
    /// The new modifier hides any inherited static member named ReleaseProperty when it is accessed
    /// through this type.
    /// </summary>
    public new static readonly BindableProperty ReleaseProperty = BindableProperty.Create(
        nameof(Release),
        typeof(UpcomingReleaseGroupNotification),
        typeof(UpcomingReleaseListView),
        default(UpcomingReleaseGroupNotification),
        BindingMode.TwoWay);

    public UpcomingReleaseGroupNotification Release
    {
        get { return (UpcomingReleaseGroupNotification)GetValue(ReleaseProperty); }
        set { SetValue(ReleaseProperty, value); }
    }

    /// <summary>
    /// Registered with this control as its owner, so it is separate from the
    /// NavigateCommandProperty of the other list view.
    /// </summary>
    public static readonly BindableProperty NavigateCommandProperty = BindableProperty.Create(
      nameof(NavigateCommand),
      typeof(ICommand),
      typeof(UpcomingReleaseListView),
      default(ICommand),
      BindingMode.TwoWay);

    public ICommand NavigateCommand
    {
        get { return (ICommand)GetValue(NavigateCommandProperty); }
        set { SetValue(NavigateCommandProperty, value); }
    }
}
