/*
 * Creates an AuthenticatedSession from the account data in an AccountDto.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.User.Model;

namespace BB.Features.Communication
{
    public interface IAuthenticatedSessionFactory
    {
        AuthenticatedSession Create(AccountDto accountDto);
    }
}
