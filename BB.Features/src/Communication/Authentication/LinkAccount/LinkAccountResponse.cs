/*
 * Fieldless response type returned by LinkAccountApi's account/link call.
 */
namespace BB.Features.Communication.Authentication.LinkAccount
{
    public class LinkAccountResponse { }
}
