/*
 * The outcomes of processing a bundle; Downloaded is zero, so an unset value reads as Downloaded.
 */
namespace BB.Features.Resources.Remote.LazyLoading
{
    public enum ProcessState
    {
        Downloaded,
        Canceled,
        Failed
    }
}
