/*
 * Base powerup with an id, an icon state, the cell modifier that subclasses choose, and a used
 * flag that Use sets; subclasses can extend Use.
 */
namespace BB.Features.FtueRound.Models
{
    public abstract class FtuePowerupBase
    {
        public readonly int Id;

        public readonly string IconState;
        
        public abstract FtueCellModifiers CellModifier { get; }

        protected FtuePowerupBase(int id, string iconState)
        {
            Id = id;
            IconState = iconState;
        }

        public bool IsUsed { get; private set; }

        public virtual void Use()
        {
            IsUsed = true;
        }
    }
}
