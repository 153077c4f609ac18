/*
 * Messenger payload holding one bool in the Value of ValueChangedMessage, set by the constructor.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace valraNix.Messages
{
    public class UserDataLoadedChangedMessage : ValueChangedMessage<bool>
    {
        public UserDataLoadedChangedMessage(bool loaded) : base(loaded)
        {
        }
    }
}
