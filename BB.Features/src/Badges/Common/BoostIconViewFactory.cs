/*
 * Creates boost icon views: it asks a path resolver for the scene path of a boost type, then
 * builds the view from that path through IUiFactory. Each public method does the same two steps
 * with a different resolver call, so supporting another boost takes one resolver method and one
 * line here.
 */
using BB.Assets;
using BB.Features.Badges.Views;

namespace BB.Features.Badges.Common
{
    public class BoostIconViewFactory : IBoostIconViewFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IBoostIconPathResolver _pathResolver;

        public BoostIconViewFactory(IUiFactory uiFactory, IBoostIconPathResolver pathResolver)
        {
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
        }

        public IBoostIconView CreateDaubAlert() => Create(_pathResolver.ResolveDaubAlertIconPath());

        public IBoostIconView CreateElite() => Create(_pathResolver.ResolveEliteIconPath());

        public IBoostIconView CreateHammerMoreSuperSymbols() => Create(_pathResolver.ResolveHammerMoreSuperSymbolsIconPath());

        public IBoostIconView CreateThanksgivingBoost() => Create(_pathResolver.ResolveThanksgivingBoostIconPath());

        public IBoostIconView CreateWomenSoccerBoost() => Create(_pathResolver.ResolveWomenSoccerBoostIconPath());

        public IBoostIconView CreateBeeBoost() => Create(_pathResolver.ResolveBeeBoostIconPath());

        public IBoostIconView CreateDoubleDiceBoost() => Create(_pathResolver.ResolveDoubleDiceBoostIconPath());

        public IBoostIconView CreateCardDiscountBoost() => Create(_pathResolver.ResolveCardDiscountBoostIconPath());

        public IBoostIconView CreateBalloonsBoost() => Create(_pathResolver.ResolveBalloonsBoostIconPath());

        public IBoostIconView CreateDoubleXp() => Create(_pathResolver.ResolveDoubleXpIconPath());

        /// <summary>
        /// Calls the path overload of IUiFactory.Create with initialize left at its default of
        /// true. Whatever the factory throws for a path that fails to load reaches the caller of
        /// the public method.
        /// </summary>
        private IBoostIconView Create(string resourcePath)
        {
            return _uiFactory.Create<IBoostIconView>(resourcePath);
        }
    }
}
