/*
 * Empty marker message; unlike most here, it has no snackbar fields.
 */
namespace valraNix.Messages
{
    public class CloseArtistDetailsMessage
    {
    }
}
