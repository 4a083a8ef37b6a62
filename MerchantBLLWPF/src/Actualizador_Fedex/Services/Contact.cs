/*
 * Declares no members, so deserializing into it reads no JSON fields.
 */
namespace Actualizador_Fedex.Services
{
    public class Contact
    {

    }
}
