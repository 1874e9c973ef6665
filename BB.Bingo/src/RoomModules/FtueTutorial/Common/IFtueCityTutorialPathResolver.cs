/*
 * Supplies one bundle id and a collection of mandatory bundle ids.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomModules.FtueTutorial.Common
{
    internal interface IFtueCityTutorialPathResolver
    {
        string BcsBundleId { get; }
        IReadOnlyCollection<string> GetMandatoryBundleIds();
    }
}
