/*
 * Backs the welcome popup. Its slides are parsed from a localized resource string, and the V1User
 * flag chooses between two sets of slides. The popup only offers dismissal.
 */
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using rennozo.Models.Resources;
using valraNix.Models;
using valraNix.Services;
using Mopups.Interfaces;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace valraNix.ViewModels.Popups;

public partial class WelcomeViewModel: BaseViewModel
{
    [ObservableProperty]
    bool v1User;

    [ObservableProperty]
    [NotNull]
    ObservableCollection<WelcomeSlideItem> welcomeItems;

    public WelcomeViewModel(
            MobileAuthService mobileAuthService,
            MobileAPIService mobileAPIService,
            IPopupNavigation popupNavigation,
            bool v1User) : base(mobileAuthService, mobileAPIService, popupNavigation)
    {
        V1User = v1User;

        // If any segment has no '|', reading s[1] throws. The empty catch then swallows it,
        // leaving WelcomeItems unassigned.
        try
        {
            // Note: each welcome items resource is a string, in the format "Heading text | Text item with some text. * Heading text two | Text item with more text."

            if (V1User)
            {
                // The string is split on '*' into slides, and each slide is split on '|' into
                // heading and text, both trimmed. For example, "A | b. * C | d." gives two slides:
                // (A, b.) and (C, d.).
                WelcomeItems = UIResources.WelcomeItemsV1User.Split('*')
                    .Select(s => s.Split('|'))
                    .Select(s => new WelcomeSlideItem
                    {
                        Heading = s[0].Trim(),
                        Text = s[1].Trim()
                    })
                    .ToObservableCollection();
            }
            else
            {
                // This is the same parsing, applied to the new-user resource.
                WelcomeItems = UIResources.WelcomeItemsNewUserApp.Split('*')
                    .Select(s => s.Split('|'))
                    .Select(s => new WelcomeSlideItem
                    {
                        Heading = s[0].Trim(),
                        Text = s[1].Trim()
                    })
                    .ToObservableCollection();
            }
        }
        catch (Exception)
        {
        }
    }

    [RelayCommand]
    async Task CancelAsync()
    {
        await _popupNavigation.PopAsync(true);
    }
}
