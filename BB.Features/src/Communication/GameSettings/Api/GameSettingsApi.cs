/*
 * Fetches game settings by key through the Zuul conveyor at a fixed public settings path. Each
 * call wraps the requested keys in a new GameSettingsRequest, built by the factory when the
 * conveyor invokes it.
 */
using BB.Features.Communication.GameSettings.Dto;
using BB.Features.Zuul;
using System.Threading.Tasks;

namespace BB.Features.Communication.GameSettings.Api
{
  public class GameSettingsApi : IGameSettingsApi
  {
    private readonly IZuulRequestConveyor _zuulRequestConveyor;

    public GameSettingsApi(IZuulRequestConveyor requestConveyor)
    {
      _zuulRequestConveyor = requestConveyor;
    }

    private static readonly ZuulRpcAddress GetSettingsRpc
      = new ZuulRpcAddress("public/v1/settings");

    public Task<GameSettingsResponse> GetGameSettingsAsync(string[] keys)
    {
      return _zuulRequestConveyor.MakeRequestAsync<GameSettingsResponse>(GetSettingsRpc, () =>  new GameSettingsRequest
      {
        keys = keys
      });
    }
  }
}
