/*
 * Serves as the base for a progress percent and point total. TriggerProgressAnimation stores the
 * end values first, so readers see the final state, then passes the full model to views so they
 * can animate from the start values.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup
{
    using System;

    internal class ChefTiersMapProgressViewModel
    {
        public event Action<ChefTierMapProgressAnimationModel> ProgressAnimationTriggered = a => { };

        public float Progress { get; protected set; }
        public int PointsAmount { get; protected set; }

        public void TriggerProgressAnimation(ChefTierMapProgressAnimationModel model)
        {
            Progress = model.EndProgress;
            PointsAmount = model.EndPoints;

            ProgressAnimationTriggered(model);
        }
    }
}
