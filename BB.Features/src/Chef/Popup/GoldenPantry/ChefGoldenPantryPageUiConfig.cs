/*
 * Mutable settings holder: three public fields and no behavior.
 */
namespace BB.Features.Chef.Popup.GoldenPantry
{
    public class ChefGoldenPantryPageUiConfig
    {
        public bool AutoScrollEnabled;
        public int OneShelfAutoScrollDurationMs;
        public int ShelvesOffset;
    }
}
