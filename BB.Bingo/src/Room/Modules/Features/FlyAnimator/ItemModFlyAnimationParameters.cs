using System;
using BB.Bingo.Room.Common.Mods;
using Monosyne;

namespace BB.Bingo.Room.Modules.Features.FlyAnimator
{
    /// <summary>
    /// Adds the modifier, which picks both the pooled view and the sound player. delay is the
    /// item's move duration in ms (the hearts-or-spades bar passes it by that name).
    /// </summary>
    internal class ItemModFlyAnimationParameters : ItemFlyAnimationParameters
    {
        public readonly BingoModifiers BingoModifier;
        
        public ItemModFlyAnimationParameters(BingoModifiers bingoModifier,
            Vector2D fromPoint, 
            Vector2D toPoint,
            int delay,
            Vector2D moveItemScale, 
            Action flyCompletedAction = null) 
            : base(fromPoint, toPoint, delay, moveItemScale, flyCompletedAction)
        {
            BingoModifier = bingoModifier;
        }
    }
}
