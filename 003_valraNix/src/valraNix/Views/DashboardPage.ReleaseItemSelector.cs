/*
 * Pairs a release list item with a flag that asks for a version prefix, as a helper nested inside
 * the dashboard page.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using CommunityToolkit.Maui.Views;
using rennozo.Models;
using rennozo.Models.Events;
using rennozo.Models.Merchants;
using rennozo.Models.Profiles;
using rennozo.Models.Releases;
using rennozo.Models.Rewards;
using rennozo.Models.Settings;
using rennozo.Models.Transactions;
using valraNix.Facade;
using valraNix.Responses;
using valraNix.Util;
using valraNix.ViewModels;

namespace valraNix.Views;

public partial class DashboardPage : ContentPage
{
    private sealed class ReleaseItemSelector
    {
        /// <summary>
        /// Hands back the same item unchanged, and sets the prefix flag to true whatever the input
        /// is.
        /// </summary>
        private static (ReleaseListItem Item, bool ShowVersionPrefix) Select(ReleaseListItem item)
        {
            return (item, true);
        }
    }
}
