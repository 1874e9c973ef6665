/*
 * Gradual-unlock model whose feature is tied to a city number, fixed at construction; lock state
 * lives in the base model.
 */
namespace BB.Features.GradualUnlock.Model
{
    public class GradualUnlockAtCityModel : GradualUnlockModel
    {
        public readonly int UnlockAtCity;

        public GradualUnlockAtCityModel(GradualUnlockFeature feature, 
            int unlockAtCity) : base(feature)
        {
            UnlockAtCity = unlockAtCity;
        }
    }
}
