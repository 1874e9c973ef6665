/*
 * Internal string constants that name kinds of power-up update. Being internal, they are usable
 * only within this assembly.
 */
namespace BB.Features.User.Inventory.PowerUps
{
    internal static class PowerUpsUpdateIndicator
    {
        #region Public Constants

        public const string OneGive = "OneGive";
        public const string ManyGive = "ManyGive";
        public const string Take = "Take";
        public const string CheckUpdate = "CheckUpdate";

        #endregion
    }
}
