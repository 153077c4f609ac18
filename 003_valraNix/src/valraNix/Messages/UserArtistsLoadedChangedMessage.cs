/*
 * Messenger payload holding one bool in the Value of ValueChangedMessage, set by the constructor.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace valraNix.Messages
{
    public class UserArtistsLoadedChangedMessage : ValueChangedMessage<bool>
    {
        public UserArtistsLoadedChangedMessage(bool loaded) : base(loaded)
        {
        }
    }
}
