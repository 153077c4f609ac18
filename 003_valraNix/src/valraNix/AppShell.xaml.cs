/*
 * Builds the navigation shell from its XAML markup and binds it to a new AppShellViewModel.
 */
using Microsoft.Maui.Controls;
using valraNix.ViewModels;
using valraNix.Views;
using valraNix.Helpers;

namespace valraNix
{
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();
            BindingContext = new AppShellViewModel();
        }
    }
}
