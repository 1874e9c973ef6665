/*
 * Declares the read-only switch that tells whether collection items progression is enabled.
 */
namespace BB.Features.CollectionItemsProgression
{
    public interface ICollectionItemsProgressionSettings
    {
        bool Enabled { get; }
        
    }
}
