/*
 * Attachment log whose data type varies: a Base64 string for text, raw bytes for minidumps.
 */
namespace BB.App.Crashes.AppCenter.Dto
{
	internal sealed class AppCenterAttachmentDto<T> : AppCenterLogDto
	{
		public string contentType;
		public T data;
		public string errorId;
		public string fileName;
	}
}
