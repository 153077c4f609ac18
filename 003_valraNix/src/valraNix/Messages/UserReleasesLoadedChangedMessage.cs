/*
 * Messenger payload holding one bool in the Value of ValueChangedMessage, set by the constructor.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace valraNix.Messages
{
    public class UserReleasesLoadedChangedMessage : ValueChangedMessage<bool>
    {
        public UserReleasesLoadedChangedMessage(bool loaded) : base(loaded)
        {
        }
    }
}
