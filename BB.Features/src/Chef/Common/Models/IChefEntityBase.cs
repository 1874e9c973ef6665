/*
 * Exposes a typed Id; the covariant out T lets IChefEntityBase<string> stand where
 * IChefEntityBase<object> is expected.
 */
namespace BB.Features.Chef.Common.Models
{
    internal interface IChefEntityBase<out T>
    {
        T Id { get; }
    }
}
