/*
 * Badge view whose base power-up component is always built from the root node. The
 * regular-cooldown, zero-cooldown and auto-release components start as no-op stubs and change only
 * when their Setup method is called, so callers can use any of them without null checks; an unset
 * one does nothing.
 */
namespace BB.Bingo.RoomBasis.PowerUps.RoundBadge.Views
{
    using Monosyne.Content;
    using Bingo.Common.Views;
    using Assets;
    using Monosyne.Scene.V3;
    using Components;

    internal class PowerUpBadgeView : UiControl, IPowerUpBadgeView, IPowerUpBadgeComponentSetup
    {
        public IPowerUpComponent PowerUpComponent { get; }
        public IRegularPowerUpComponent RegularPowerUpComponent { get; private set; } = new Stubs.NullRegularComponent();
        public IZeroCooldownPowerUpComponent ZeroCooldownComponent { get; private set; } = new Stubs.NullZeroCooldownComponent();
        public IAutoReleasePowerUpComponent AutoReleaseComponent { get; private set; } = new Stubs.NullAutoReleaseComponent();

        public PowerUpBadgeView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            PowerUpComponent = new PowerUpComponent(rootNode);
        }

        public void SetupRegularCooldownComponent()
        {
            // Each Setup call builds a new component on the same root node; calling one twice
            // replaces the earlier instance.
            RegularPowerUpComponent = new RegularPowerUpComponent(_rootNode);
        }
        public void SetupZeroCooldownComponent()
        {
            ZeroCooldownComponent = new ZeroCooldownPowerUpComponent(_rootNode);
        }
        public void SetupAutoReleaseComponent()
        {
            AutoReleaseComponent = new AutoReleasePowerUpComponent(_rootNode);
        }
    }

}
