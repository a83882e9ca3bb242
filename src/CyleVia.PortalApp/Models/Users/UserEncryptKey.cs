/*
 * Declares a user model class that has no properties or behaviour.
 */
namespace CyleVia.PortalApp.Models.Users;

public class UserEncryptKey
{
}
