/*
 * Lists where pick-pack opens from; Album is zero, so it is also the default value.
 */
namespace BB.Features.PickPack
{
    public enum PickPackOpenSource
    {
        Album = 0
    }
}
