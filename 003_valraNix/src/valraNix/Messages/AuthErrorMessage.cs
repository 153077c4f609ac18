/*
 * Message with a sign-up flag and an error text, plus snackbar fields.
 */
namespace valraNix.Messages
{
    public class AuthErrorMessage : AppMessage
    {
        public bool SignUp { get; set; }
        public string Message { get; set; }
    }
}
