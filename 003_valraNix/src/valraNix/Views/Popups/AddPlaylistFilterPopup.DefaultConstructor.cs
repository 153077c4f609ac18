/*
 * Parameterless constructor for the popup page, which only builds the page's layout.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using rennozo.Models.Messages;
using valraNix.ViewModels.Popups;
using Mopups.Pages;

namespace valraNix.Views.Popups;

public partial class AddPlaylistFilterPopup : PopupPage
{
	public AddPlaylistFilterPopup()
	{
		// Creates the elements declared in the page's markup.
		InitializeComponent();
	}
}
