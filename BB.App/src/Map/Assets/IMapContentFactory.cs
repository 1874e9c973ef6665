/*
 * Creates map, section and cloud views, and hands out label and milestone views through Take
 * methods with matching Return methods. The factory is IDisposable.
 */
using System;
using BB.App.Map.Views;
using BB.App.Map.Views.Labels;

namespace BB.App.Map.Assets
{
    public interface IMapContentFactory : IDisposable
    {
        IMapView CreateMap(Monosyne.Size sectionSize);

        IMapSectionView CreateSection(string path);

        ICloudsView CreateClouds();

        /// <summary>
        /// Each Take call returns a view of one label kind; hand it back through ReturnLabel when
        /// done with it.
        /// </summary>
        ILevelView TakeLevelLabel();

        ILockView TakeLockLabel();

        IAchievementsView TakeAchievementsLabel();

        IAchievementsWithStarsView TakeAchievementsWithStarsLabel();

        ICollectionItemsProgressionAchievementsView TakeCollectionItemsProgressionAchievementsLabel();

        IBonusView TakeBonusLabel();

        ITicketView TakeTicketLabel();

        IHighRollerView TakeHighRollerLabel();

        IMapMilestoneView TakeMapMilestone();

        /// <summary>
        /// ReturnLabel accepts any ILabelView, so one method takes back every label kind;
        /// milestones have their own ReturnMapMilestone.
        /// </summary>
        void ReturnLabel(ILabelView levelLable);

        void ReturnMapMilestone(IMapMilestoneView milestoneView);
    }
}
