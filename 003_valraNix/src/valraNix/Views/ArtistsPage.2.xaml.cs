using valraNix.ViewModels;
using valraNix.Services.Interfaces.Managers;
using valraNix.Services.Interfaces.Providers;
using valraNix.Models;

namespace valraNix.Views;

public partial class ArtistsPage : ContentPage
{
    public ArtistsPage( ArtistsViewModel vm )
    {
        InitializeComponent( );

        BindingContext = vm;
    }
}
