/*
 * Pairs an animator kind with its economy-change data; Empty stands for no animator, with type
 * None and a null economy model.
 */
namespace BB.Features.FeaturedSystem.Components.Model
{
    public class AnimatorModel
    {
        public static readonly AnimatorModel Empty = new AnimatorModel(AnimatorType.None, null);

        public AnimatorType Type;
        public EconomyChangeDynamicTextAnimatorModel EconomyChangeModel;

        public AnimatorModel(AnimatorType type, EconomyChangeDynamicTextAnimatorModel economyChangeModel)
        {
            Type = type;
            EconomyChangeModel = economyChangeModel;
        }
    }
}
