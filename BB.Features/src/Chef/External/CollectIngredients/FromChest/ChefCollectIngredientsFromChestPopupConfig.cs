/*
 * Holds tunable settings for the chest popup: a switch interval and a distribution table of
 * integer pairs. Setup passes the table to the ingredients component, or the default table when
 * the config or its table is null.
 */
namespace BB.Features.Chef.External.CollectIngredients.FromChest
{
    internal class ChefCollectIngredientsFromChestPopupConfig
    {
        /// <summary>
        /// PositionsDistribution is left null here, so Setup uses DefaultPositionsDistribution for
        /// this instance.
        /// </summary>
        public static readonly ChefCollectIngredientsFromChestPopupConfig Default = new ChefCollectIngredientsFromChestPopupConfig
        {
            SwitchIntervalMs = DefaultSwitchIntervalMs
        };

        public int SwitchIntervalMs;
        public int[][] PositionsDistribution;

        public static int DefaultSwitchIntervalMs => 5000;

        /// <summary>
        /// Expression-bodied, so each read builds a new array, and changes a caller makes to one
        /// copy never affect later reads.
        /// </summary>
        public static int[][] DefaultPositionsDistribution =>
new int[][]
{
    new int[] { 1, 0 },
    new int[] { 2, 0 },
    new int[] { 3, 0 },
    new int[] { 4, 0 },
    new int[] { 5, 0 },
    new int[] { 6, 0 },
    new int[] { 7, 0 },
    new int[] { 6, 2 },
    new int[] { 6, 3 },
    new int[] { 6, 4 },
    new int[] { 6, 5 },
    new int[] { 7, 5 },
    new int[] { 8, 5 },
    new int[] { 9, 5 },
    new int[] { 9, 6 },
    new int[] { 9, 7 },
    new int[] { 9, 8 },
    new int[] { 10, 8 },
    new int[] { 11, 8 },
    new int[] { 12, 8 },
    new int[] { 12, 9 },
    new int[] { 12, 10 },
    new int[] { 12, 11 }
  };
    }
}
