/*
 * Holds the outcome of handling a level-up: an action type plus a city id and city type. Three
 * static instances cover the outcomes that carry only an action. Their fields are public and
 * writable, and the instances are shared, so any write to them is seen by every holder.
 */
using BB.Features.City.Models;

namespace BB.Features.LevelUp
{
    public class HandleLevelUpResult
    {
        public static readonly HandleLevelUpResult Canceled = new HandleLevelUpResult
        {
            Action = HandleLevelUpResultActionType.Canceled
        };

        public static readonly HandleLevelUpResult Completed = new HandleLevelUpResult
        {
            Action = HandleLevelUpResultActionType.Completed
        };

        public static readonly HandleLevelUpResult NoLevelUpPerformed = new HandleLevelUpResult
        {
            Action = HandleLevelUpResultActionType.NoLevelUpPerformed
        };

        public HandleLevelUpResultActionType Action;
        public int CityId;
        public CityType CityType;
    }
}
