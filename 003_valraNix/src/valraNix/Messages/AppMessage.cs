/*
 * Base payload for messages: a snackbar text and its type.
 */
using valraNix.Models;

namespace valraNix.Messages
{
    public class AppMessage
    {
        public SnackbarMessageType SnackbarMessageType { get; set; }
        public string SnackbarMessage { get; set; }
    }
}
