/*
 * Gives the settings page a parameterless constructor that builds its declared UI.
 */
namespace valraNix.Views
{
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            InitializeComponent();
        }
    }
}
