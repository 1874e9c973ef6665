namespace BB.Features.PowerUps.Views
{
    /// <summary>
    /// Icon of the wild daub power-up while it is active.
    /// </summary>
    public interface IActiveWildDaubPowerUpIconView : IPowerUpIconView
    {
    }
}
