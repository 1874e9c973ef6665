/*
 * Generic wrapper for JSON whose content sits under a data key, read into T.
 */
namespace BB.Features.FeaturedSystem.Dto
{
    public class DataWrapperDto<T>
    {
        public T data;
    }
}
