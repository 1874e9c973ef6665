/*
 * Maps the server's turbo bingo data to a turbo mode model, copying the enabled flag and the ball
 * call delay unchanged.
 */
using BB.Bingo.RoomModules.AutoDaub.Common.Models;
using BB.Features.Communication.Authentication.Dto;

namespace BB.Bingo.RoomModules.AutoDaub.Common
{
    internal class AutoDaubDataConverter : IAutoDaubDataConverter
    {
        public TurboModeModel ToTurboModeModel(TurboBingoDto dto) {

            return new TurboModeModel
            {
                Enabled = dto.enabled,
                BallCallDelayMs = dto.ball_call_delay
            };
        }
    }
}
