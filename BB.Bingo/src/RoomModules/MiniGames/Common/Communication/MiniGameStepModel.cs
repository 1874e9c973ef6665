/*
 * Wire types for mini game steps. MiniGameRequest is filled from a MiniGameStepInfo, with the bet
 * id and game type sent as strings. MiniGameResponse serves both the spin and step endpoints and
 * exposes its rewards and quests through IDataEnumerator.
 */
using System.Collections.Generic;
using BB.Features;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Common.Model;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Communication.User.Dto;
using BB.Bingo.RoomModules.MiniGames.Common.Models;
using Newtonsoft.Json;

namespace BB.Bingo.RoomModules.MiniGames.Common.Communication
{
  internal class MiniGameRequest : AuthenticatedRequestBase
  {
    public int city_id;
    public string bet_id;
    public string minigame;
  }

  [EndpointSchema( "bingoRound/performMinigameSpin" )]
  [EndpointSchema( "bingoRound/performMinigameStep" )]
  public class MiniGameResponse :
    IDataEnumerator<RewardDto>,
    IDataEnumerator<QuestDto>
  {
    public RewardDto[] rewards;
    public CityModuleDto city_modules;
    /// <summary>
    /// MiniGameViewConverter reduces both arrays to one string per position. An empty JSON string
    /// yields null.
    /// </summary>
    [JsonConverter(typeof(MiniGameViewConverter))] public string[] view;
    [JsonConverter(typeof(MiniGameViewConverter))] public string[] winning_symbols;

    /// <summary>
    /// Falls back to an empty sequence when city_modules or its blitz_quests is null, so callers
    /// never receive null.
    /// </summary>
    IEnumerable<QuestDto> IDataEnumerator<QuestDto>.Enumerate()
    {
      return city_modules?.blitz_quests ?? System.Linq.Enumerable.Empty<QuestDto>();
    }

    public IEnumerable<RewardDto> Enumerate()
    {
      return rewards ?? System.Linq.Enumerable.Empty<RewardDto>();
    }
  }

  public class MiniGameStepInfo
  {
    public readonly int CityId;
    public readonly int BetId;
    public readonly string Endpoint;
    public readonly MiniGameType Type;

    public MiniGameStepInfo( int cityId, int betId, string endpoint, MiniGameType type )
    {
      CityId = cityId;
      BetId = betId;
      Endpoint = endpoint;
      Type = type;
    }
  }
}
