/*
 * Names whether a snackbar message reports success or an error.
 */
using CommunityToolkit.Maui.Views;

namespace valraNix.Models
{
    public enum SnackbarMessageType
    {
        Success,
        Error
    }
}
