/*
 * One map section: it initializes, locks and unlocks cities, shows roads, takes focus, and
 * attaches labels and milestones. Labels and milestones are taken out again through the Strip
 * methods.
 */
using System;
using System.Collections.Generic;
using BB.App.Map.Views.Labels;
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.App.Map.Views
{
    public interface IMapSectionView : IContentView
    {
        event Action<int, Vector2D> CityClicked;
        event Action<int> MapMilestoneClicked;

        /// <summary>
        /// Road and milestone ids are exposed as ICollection&lt;int&gt;.
        /// </summary>
        ICollection<int> RoadIds { get; }
        ICollection<int> MilestoneIds { get; }

        void InitializeCity(int id, bool isAvailable);

        void Show();
        void Hide();

        void ShowRoad(int id);
        void HideRoad(int id);

        void UnlockCity(int id);
        void LockCity(int id);

        void AddFocusToCity(int id);
        void RemoveFocusFromCity(int id);

        void AttachMilestone(int id, IMapMilestoneView view);

        /// <summary>
        /// The overload with bonusCityId attaches a label under a city together with a second city
        /// id.
        /// </summary>
        void AttachLabel(int cityId, ILabelView label);
        void AttachLabel(int cityId, int bonusCityId, ILabelView label);

        TLabel GetLabelForCity<TLabel>(int cityId) where TLabel : ILabelView;

        /// <summary>
        /// The Strip methods return what they remove, so a caller can return each view to the
        /// content factory.
        /// </summary>
        IEnumerable<ILabelView> StripLabels();
        IEnumerable<IMapMilestoneView> StripMilestones();
        void StripLabel<TLabelView>(TLabelView labelView, int cityId) where TLabelView : ILabelView;

        IReadOnlyList<ILabelView> GetLabelsForCity(int cityId);

        void WithAnimation(bool enabled);

        ContainerNode ContentOverlay { get; }

        bool TryGetMilestoneView(int id, out IMapMilestoneView view);

        ContainerNode GetCityContent(int cityId);
    }
}
