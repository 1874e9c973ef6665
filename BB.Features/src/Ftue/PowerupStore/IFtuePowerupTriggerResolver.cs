/*
 * Resolves which powerup trigger applies and returns it as an FtuePowerupTrigger.
 */
namespace BB.Features.Ftue.PowerupStore {
    public interface IFtuePowerupTriggerResolver {
        FtuePowerupTrigger GePowerupTrigger();
    }
}
