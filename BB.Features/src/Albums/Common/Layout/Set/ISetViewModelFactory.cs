/*
 * Turns an Album from the communication layer into an array of set view models.
 */
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Models;

namespace BB.Features.Albums.Common.Layout.Set
{
    public interface ISetViewModelFactory
    {
        SetViewModel[] Create(Album album);
    }
}
