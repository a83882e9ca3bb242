/*
 * Carries the new logged-in user's string as a messenger value-changed message.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace CyleVia.PortalApp.Common;

public class LoggedInUserChangedMessage : ValueChangedMessage<string>
{
    public LoggedInUserChangedMessage(string user) : base(user) { }
}
