/*
 * Builds a GameSession either for the user, from an authentication response, or for a friend, from
 * a GameDto.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;

namespace BB.Features.Communication
{
    public interface IGameSessionFactory
    {
        GameSession CreateUser(AuthenticationResponse response);
        GameSession CreateFriend(GameDto gameDto);
    }
}
