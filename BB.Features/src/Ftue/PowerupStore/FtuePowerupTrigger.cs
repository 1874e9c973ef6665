/*
 * Defines a closed set of powerup tutorial triggers. Because the constructor is private, only
 * these four static instances exist, and the controller sends their Name values to analytics.
 */
namespace BB.Features.Ftue.PowerupStore
{
    public class FtuePowerupTrigger
    {
        public readonly string Name;

        private FtuePowerupTrigger(string name)
        {
            Name = name;
        }

        public static readonly FtuePowerupTrigger Level = new FtuePowerupTrigger("Level 4");
        public static readonly FtuePowerupTrigger SingleDaub = new FtuePowerupTrigger("Zero SingleDaubs");
        public static readonly FtuePowerupTrigger DoubleDaub = new FtuePowerupTrigger("Zero DoubleDaubs");
        public static readonly FtuePowerupTrigger OpenPuStore = new FtuePowerupTrigger("Open PUs Store");
    }
}
