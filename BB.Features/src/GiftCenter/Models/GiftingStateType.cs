/*
 * Gifting state kinds. Undefined is the enum's default value 0.
 */
namespace BB.Features.GiftCenter.Models {
    public enum GiftingStateType {
        Undefined,
        None,
        Excluded,
        Restricted
    }
}
