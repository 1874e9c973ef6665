/*
 * Module info that exposes the current tutorial step.
 */
using BB.Bingo.Room.Modules.Common;
using BB.Features.Ftue.Infrastructure;

namespace BB.Bingo.RoomModules.FtueTutorial.Common
{
    internal interface IFtueCityTutorialInfoProvider : IModuleInfoProvider
    {
        FtueTutorialStep CurrentStep { get; }
    }
}
