using welviTec.Core.Data.Dtos;
using valraNix.ViewModels;
using Mopups.Pages;
using System.Net.Http.Json;

namespace valraNix.Views;

public partial class AccountDetailsPage : global::Microsoft.Maui.Controls.ContentPage
{
}
