/*
 * Base of every minions action model. It stores the action type, which separates types that share
 * one subclass.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models.Actions
{
    public abstract class MinionsActionModelBase
    {
        public readonly MinionsActionType Type;

        protected MinionsActionModelBase(MinionsActionType type)
        {
            Type = type;
        }
    }
}
