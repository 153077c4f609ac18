/*
 * Pairs an upcoming release group notification with a selection flag that is set to true, inside
 * the dashboard page's nested notification selection helper.
 */
using rennozo.Models.ViewModels;
using valraNix.Services;
using Microsoft.Extensions.DependencyInjection;

using Microsoft.Maui.Controls;
using Microsoft.Maui;
using rennozo.Models.Entities;
using MopupsPopupPage = Mopups.Pages.PopupPage;
using MopupsPopupNavigation = Mopups.Services.PopupNavigation;
using MopupsAnimations = Mopups.Animations;
using MopupsEnums = Mopups.Enums;

namespace valraNix.Views;

public partial class DashboardPage : ContentPage
{
    private sealed partial class NotificationSelection
    {
        /// <summary>
        /// Returns the notification unchanged with IsSelected always true; a null notification
        /// passes through unchecked.
        /// </summary>
        private static (UpcomingReleaseGroupNotification Notification, bool IsSelected) AsSelected(UpcomingReleaseGroupNotification notification)
        {
            return (notification, true);
        }
    }
}
