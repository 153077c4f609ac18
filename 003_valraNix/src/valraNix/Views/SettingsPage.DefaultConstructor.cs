/*
 * Gives the settings page a parameterless constructor that only builds its declared UI components.
 */
using welviTec.Shared;
using welviTec.Shared.Constants;
using welviTec.Services;

namespace valraNix.Views;

public partial class SettingsPage : ContentPage
{
    public SettingsPage()
    {
        InitializeComponent();
    }
}
