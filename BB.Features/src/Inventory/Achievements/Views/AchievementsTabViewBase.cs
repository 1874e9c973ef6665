/*
 * Common base for achievement tab views. Subclasses supply the tab placeholder, the title node and
 * the per-tab highlight actions. Setting the category switches the highlight and title, and the
 * protected Do* methods raise the tab click events.
 */
namespace BB.Features.Inventory.Achievements.Views
{
    using System;
    using System.Collections.Generic;
    using BB.Assets;
    using BB.Features.Inventory.Achievements.Models;
    using BB.MonosyneExt;
    using Monosyne.Content;
    using Monosyne.Scene.V3;

    public abstract class AchievementsTabViewBase : UiControl, IAchievementsTabView
    {
        /// <summary>
        /// Title text shown for each category.
        /// </summary>
        private static readonly string BingoCollections = "BINGO Collections";
        private static readonly string SlotsColletions = "Slots Collections";
        private const string Collections = "Collections";
        private static readonly string SpecialtyCollections = "Specialty Collections";
        private const string GameplayCollections = "Game Play";

        /// <summary>
        /// Subclasses must fill these before the category is first set: a null array throws, and a
        /// category missing from the dictionary throws KeyNotFoundException.
        /// </summary>
        protected Action[] InactivateAchievementActions;
        protected Dictionary<AchievementCategory, Action> ActivateAchievementActions;

        /// <summary>
        /// Each event starts with an empty handler, so the Do* methods can raise it with no
        /// subscribers.
        /// </summary>
        public event Action BingoClicked = () => { };
        public event Action SlotsClicked = () => { };
        public event Action GameplayClicked = () => { };
        public event Action SpecialtyClicked = () => { };

        protected AchievementsTabViewBase(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// Write-only. Every tab is deactivated before the chosen one is activated, leaving a
        /// single active tab. A value outside the four cases changes the highlight but keeps the
        /// previous title.
        /// </summary>
        public AchievementCategory AchievementCategory
        {
            set
            {
                foreach (var action in InactivateAchievementActions)
                {
                    action();
                }

                ActivateAchievementActions[value]();
                
                var title = Title;
                switch (value)
                {
                    case AchievementCategory.Bingo:
                        title.SetText(BingoCollections);
                        break;
                    case AchievementCategory.Slots:
                        title.SetText(SlotsColletions);
                        break;
                    case AchievementCategory.Gameplay:
                        title.SetText(GameplayCollections);
                        break;
                    case AchievementCategory.Specialty:
                        title.SetText(SpecialtyCollections);
                        break;
                }
            }
        }

        public abstract ContainerNode TabPlaceholder { get; }

        /// <summary>
        /// Kept on the view; the tab scenes have no claim button or counter node of their own.
        /// </summary>
        public bool ClaimButtonVisible { get; set; }
        public int AchievementsCountValue { get; set; }

        protected abstract BitmapTextNode Title { get; }

        protected void DoBingoClicked()
        {
            BingoClicked();
        }

        protected void DoSlotsClicked()
        {
            SlotsClicked();
        }

        protected void DoGameplayClicked()
        {
            GameplayClicked();
        }

        protected void DoSpecialtyClicked()
        {
            SpecialtyClicked();
        }

        /// <summary>
        /// For example, 3 collected of 10 gives "3/10".
        /// </summary>
        protected static string FormatReadiness(int collected, int total)
        {
            return $"{collected}/{total}";
        }
    }
}
