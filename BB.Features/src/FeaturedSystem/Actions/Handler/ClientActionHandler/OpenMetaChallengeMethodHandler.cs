/*
 * Handles OpenMetaChallenge by parsing the action's JSON parameters into a challenge id and a
 * numeric type, then opening that challenge with FeaturedDock as the open source. Parsing is done
 * by a static helper that turns JSON errors into a false result. When parsing fails, the handler
 * finishes without opening anything.
 */
namespace BB.Features.FeaturedSystem.Actions.Handler.ClientActionHandler
{
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.FeaturedSystem.Actions.Model;
    using BB.Features.MetaChallenge.Common;
    using BB.Features.MetaChallenge.Common.Analytics;
    using BB.Features.MetaChallenge.Common.Communication.Dto;
    using Newtonsoft.Json;

    public class OpenMetaChallengeMethodHandler : IClientMethodHandler
    {
        private readonly IOpenMetaChallengeCommand _openMetaChallengeCommand;

        public OpenMetaChallengeMethodHandler(IOpenMetaChallengeCommand openMetaChallengeCommand)
        {
            _openMetaChallengeCommand = openMetaChallengeCommand;
        }

        public bool CanHandle(MethodType methodType)
        {
            return MethodType.OpenMetaChallenge == methodType;
        }

        public Task HandleAsync(ClientMethodAction action, ControllerBase controllerBase, IViewContext viewContext)
        {
            if (!TryParseMetaChallengeParams(action, out OpenMetaChallengeDto metaChallenge))
            {
                return Task.CompletedTask;
            }
            // The numeric meta_challenge_type from the payload is cast straight to
            // MetaChallengeType, so the payload's numbers must match the enum's values.
            return
                _openMetaChallengeCommand.ExecuteAsync(
                                              controllerBase,
                                              metaChallenge.meta_challenge_id,
                                              (MetaChallengeType)metaChallenge.meta_challenge_type,
                                              OpenMetaChallengeSource.FeaturedDock);
        }

        /// <summary>
        /// Only JsonException is caught, and the out value is null whenever false is returned.
        /// </summary>
        private static bool TryParseMetaChallengeParams(ClientMethodAction action,
                                                        out OpenMetaChallengeDto metaChallenge)
        {
            try
            {
                metaChallenge = JsonConvert.DeserializeObject<OpenMetaChallengeDto>(action.MethodData.ParamsJson);
                return true;
            }
            catch (JsonException)
            {
                metaChallenge = null;
                return false;
            }
        }
    }
}
