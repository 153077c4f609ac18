/*
 * Binds the injected view model as the page's binding context and, on iOS only, sizes the scroll
 * view row from the screen height.
 */
using rennozo.Models.Playlists;
using welviTec.Core;
using valraNix.ViewModels;
using Microsoft.Maui.Graphics.Text;
using Microsoft.Extensions.Configuration;
using Microsoft.Maui.Devices;
using valraNix.Controls;
using valraNix.Models;
using rennozo.Models.Entities;

namespace valraNix.Views
{
    public partial class PlaylistsPage : ContentPage
    {
        PlaylistsViewModel _vm;

        public PlaylistsPage(PlaylistsViewModel viewModel)
        {
            InitializeComponent();
            this.BindingContext = viewModel;
            _vm = viewModel;

            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                // Pixel height divided by density gives device-independent units, e.g. 2532 / 3 =
                // 844, minus 126 leaves 718; it is computed once, at construction.
                ScrollViewRow.Height = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density - 126;
            }
        }
    }
}
