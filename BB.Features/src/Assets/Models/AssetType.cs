/*
 * Asset kinds: Client, Regulator and StyleUi.
 */
namespace BB.Features.Assets.Models
{
    public enum AssetType
    {
        Client,
        Regulator,
        StyleUi
    }
}
