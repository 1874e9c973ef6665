/*
 * Binds one map section view to one city id and forwards label, unlock and position calls for that
 * city to the section view. This spares callers from passing the id on every call.
 */
using BB.App.Map.Views;
using BB.App.Map.Views.Labels;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.App.Map.Sections
{
    public class CityViewFacade
    {
        private readonly IMapSectionView    _mapSectionView;
        private readonly int                _cityId;

        public CityViewFacade(IMapSectionView mapSectionView, int cityId)
        {
            _mapSectionView = mapSectionView;
            _cityId         = cityId;
        }

        /// <summary>
        /// Called to apply actual lock state for real. Works as hack: justifies final state as a result of animation.
        /// </summary>
        public void UnlockCity()
        {
            _mapSectionView.UnlockCity(_cityId);
        }

        public void AttachLabel(ILabelView label)
        {
            _mapSectionView.AttachLabel(_cityId, label);
        }

        public TLabel GetLabelForCity<TLabel>() where TLabel : ILabelView { return _mapSectionView.GetLabelForCity<TLabel>( _cityId); }

        public void StripLabel<TLabelView>(TLabelView labelView) 
            where TLabelView : ILabelView { _mapSectionView.StripLabel(labelView, _cityId); }

        /// <summary>
        /// Returns the city's centre in the coordinate space of `relative`. It takes the city
        /// content's origin relative to that node and adds the midpoint of the content's bounding
        /// rect. For example, origin (10,20) plus midpoint (30,40) gives (40,60).
        /// </summary>
        public Vector2D GetCityRelativePosition(AbstractNode relative)
        {
            var cityContent = _mapSectionView.GetCityContent(_cityId);
            var relativePosition = cityContent.CalculateRelativePosition(relative);
            var position = relativePosition + cityContent.CalculateBoundingRect().GetMidpoint();
            return position;
        }
    }
}
