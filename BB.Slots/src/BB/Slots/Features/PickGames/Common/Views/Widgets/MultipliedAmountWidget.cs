/*
 * Scales each value by a fixed multiplier before the plain amount widget shows it; a multiplier of
 * 3 turns 50 into 150.
 */
namespace BB.Slots.Features.PickGames.Common.Views.Widgets
{
    using System.Threading.Tasks;

    using Monosyne.Scene.V3;

    internal class MultipliedAmountWidget : PlainAmountWidget
    {
        private readonly int _multiplier;

        public MultipliedAmountWidget(int multiplier, params AbstractTextRendererNode[] texts)
            : base(texts)
        {
            _multiplier = multiplier;
        }

        public override void SetValue(int value)
        {
            base.SetValue(value * _multiplier);
        }

        public override Task UpdateValueAsync(int value)
        {
            // The update path scales as well, so set values and animated values agree.
            return base.UpdateValueAsync(value * _multiplier);
        }
    }
}
