/*
 * Builds a tuple pairing an upcoming release group notification with a selection flag of true,
 * inside a private nested selection class of the dashboard page.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Controls.Shapes;
using rennozo.Models;
using rennozo.Models.Constants;
using rennozo.Models.Entities;
using rennozo.Models.Records;
using welviTec.Core.Services;
using valraNix.ViewModels;
using valraNix.Converters;
using valraNix.Services;
using Microsoft.Maui.Controls.Xaml;
using TimeZoneNames;
using Entry = Microsoft.Maui.Controls.Entry;
using static valraNix.ViewModels.UpcomingReleaseGroupNotificationNormalizer;

namespace valraNix.Views;

public partial class DashboardPage : ContentPage
{
    private sealed partial class NotificationSelection
    {
        /// <summary>
        /// No check is made on the argument, so a null notification gives a tuple with a null
        /// Notification and IsSelected still true.
        /// </summary>
        private static (UpcomingReleaseGroupNotification Notification, bool IsSelected) CreateSelectedEntry(UpcomingReleaseGroupNotification notification)
        {
            return (notification, true);
        }
    }
}
