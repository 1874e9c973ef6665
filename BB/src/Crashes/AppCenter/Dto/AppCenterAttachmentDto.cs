/*
 * Attachment log tied to its crash by errorId; data is either Base64 text or raw bytes.
 */
namespace BB.Crashes.AppCenter.Dto
{
    internal sealed class AppCenterAttachmentDto<T> : AppCenterLogDto
    {
        public string contentType;

        public T data;

        public string errorId;

        public string fileName;
    }
}
