/*
 * Maps crash and device metadata to the App Center log DTOs that the sender serializes.
 * CreateReportDto produces one crash log followed by optional attachment logs, all sharing a
 * single device DTO instance. CreateStartSessionReportDto produces a single startSession log. The
 * private helpers convert nested metadata (exceptions, threads, frames and binary images) element
 * by element through CreateDtoArray, recursing for inner exceptions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BB.App.Crashes.AppCenter.Dto;
using BB.Crashes.Metadata;
using BB.Utils;

namespace BB.App.Crashes.AppCenter
{
	internal static class AppCenterDtoFactory
	{
		public static AppCenterReportDto CreateReportDto(CrashMetadata metadata, byte[] crashLog)
		{
			var deviceDto = CreateDeviceDto(metadata.Device);
			// The device's wrapper SDK name goes into the top exception and, through recursion,
			// into every inner exception.
			var exceptionDto = metadata.Exception != null ? CreateExceptionDto(metadata.Exception, metadata.Device.WrapperSdkName) : null;

			var crashLogDto = CreateCrashDto(metadata, deviceDto, exceptionDto);

			// The crash log comes first; attachments link back to it through errorId, not through
			// their position.
			var logDtos = new List<AppCenterLogDto> { crashLogDto };

			if (!string.IsNullOrEmpty(metadata.Description))
			{
				var attachmentDto = CreateDescriptionDto(metadata, deviceDto);
				logDtos.Add(attachmentDto);
			}

			if (metadata.Minidump != null)
			{
				var attachmentDto = CreateMinidumpDto(metadata, deviceDto);
				logDtos.Add(attachmentDto);
			}

			// crashLog must be non-null; an empty array simply adds no crash log attachment.
			if (crashLog.Length != 0)
			{
				var attachmentDto = CreateCrashLogDto(metadata, deviceDto, crashLog);
				logDtos.Add(attachmentDto);
			}

			var reportDto = new AppCenterReportDto
			{
				logs = logDtos.ToArray(logDtos.Count)
			};

			return reportDto;
		}

		public static AppCenterReportDto CreateStartSessionReportDto(CrashDeviceMetadata metadata, string sessionId)
		{
			// The timestamp uses the round-trip "O" format, the same format used for crash and
			// launch times.
			var startSession = new AppCenterLogDto()
			{
				sid = sessionId,
				type = "startSession",
				timestamp = Time.Now.ToString("O"),
				device = CreateDeviceDto(metadata),
			};

			return new AppCenterReportDto { logs = new[] { startSession } };
		}

		private static AppCenterCrashLogDto CreateCrashDto(
			CrashMetadata metadata,
			AppCenterDeviceDto deviceDto,
			AppCenterExceptionDto exceptionDto
		)
		{
			var details = metadata.Details;

			// Non-fatal crashes are typed handledError. Fatal ones take their type from
			// GetErrorType, which throws for an unmapped value and so fails the whole report
			// build. A missing CrashTime leaves timestamp null, and the sender then omits it from
			// the JSON.
			var crashLogDto = new AppCenterCrashLogDto
			{
				id = metadata.Id,
				sid = metadata.SessionId,
				device = deviceDto,
				fatal = metadata.Fatal,
				type = metadata.Fatal ? GetErrorType(details.CrashErrorType) : "handledError",
				appLaunchTimestamp = details.AppLaunchTime.ToString("O"),
				timestamp = details.CrashTime?.ToString("O"),
				userId = details.UserId,

				applicationPath = details.ApplicationPath,
				osExceptionAddress = details.OsExceptionAddress,
				osExceptionCode = details.OsExceptionCode,
				osExceptionType = details.OsExceptionType,
				processId = details.ProcessId,
				processName = details.ProcessName,
				parentProcessId = details.ParentProcessId,
				parentProcessName = details.ParentProcessName,
				exceptionReason = details.ExceptionReason,
				exceptionType = details.ExceptionType,
				errorThreadId = details.ErrorThreadId,
				primaryArchitectureId = details.PrimaryArchitectureId,
				architectureVariantId = details.ArchitectureVariantId,
				exception = exceptionDto,
				registers = details.Registers,
			};

			// Threads stay null when absent and are then left out of the JSON.
			if (details.Threads != null)
			{
				crashLogDto.threads = CreateDtoArray<CrashThreadMetadata, AppCenterThreadDto>(details.Threads, CreateThreadDto);
			}

			// Unlike threads, binaries are always set: missing metadata becomes an empty array, so
			// the field is always serialized.
			crashLogDto.binaries = details.Binaries != null
				? CreateDtoArray<CrashBinaryImageMetadata, AppCenterBinaryImageDto>(details.Binaries, CreateBinaryDto)
				: Array.Empty<AppCenterBinaryImageDto>();

			return crashLogDto;
		}

		private static AppCenterDeviceDto CreateDeviceDto(CrashDeviceMetadata metadata)
		{
			return new AppCenterDeviceDto
			{
				appBuild = metadata.AppBuild,
				appVersion = metadata.AppVersion,
				locale = metadata.Locale,
				model = metadata.Model,
				osName = metadata.OsName,
				osVersion = metadata.OsVersion,
				sdkName = metadata.SdkName,
				sdkVersion = metadata.SdkVersion,
				timeZoneOffset = metadata.TimeZoneOffsetMinutes,
				wrapperSdkName = metadata.WrapperSdkName,
				oemName = metadata.OemName
			};
		}

		private static AppCenterAttachmentDto<string> CreateDescriptionDto(CrashMetadata metadata, AppCenterDeviceDto deviceDto)
		{
			var attachment = CreateAttachmentDto<string>(metadata, deviceDto);
			attachment.contentType = "text/plain";
			attachment.fileName = "crash.log";
			// The description is UTF-8 encoded and then Base64 encoded; the crash log bytes are
			// Base64 encoded directly.
			attachment.data = Convert.ToBase64String(Encoding.UTF8.GetBytes(metadata.Description));

			return attachment;
		}

		private static AppCenterAttachmentDto<string> CreateCrashLogDto(CrashMetadata metadata, AppCenterDeviceDto deviceDto, byte[] crashLog)
		{
			var attachment = CreateAttachmentDto<string>(metadata, deviceDto);
			attachment.contentType = "text/plain";
			attachment.fileName = "crashlog.log";
			attachment.data = Convert.ToBase64String(crashLog);

			return attachment;
		}

		private static AppCenterAttachmentDto<byte[]> CreateMinidumpDto(CrashMetadata metadata, AppCenterDeviceDto deviceDto)
		{
			var attachment = CreateAttachmentDto<byte[]>(metadata, deviceDto);
			attachment.contentType = "application/octet-stream";
			attachment.fileName = "minidump.dmp";
			// Stored as raw bytes; Json.NET writes a byte array as a Base64 string, so all three
			// attachment kinds arrive Base64 encoded.
			attachment.data = metadata.Minidump;

			return attachment;
		}

		/// <summary>
		/// Each attachment gets a fresh GUID as its own id and carries the crash id as errorId. A
		/// crash with a description and a minidump therefore yields two distinct attachment ids
		/// pointing at the same crash.
		/// </summary>
		private static AppCenterAttachmentDto<T> CreateAttachmentDto<T>(CrashMetadata metadata, AppCenterDeviceDto deviceDto)
		{
			return new AppCenterAttachmentDto<T>
			{
				id = Guid.NewGuid().ToString("D"),
				type = "errorAttachment",
				errorId = metadata.Id,
				device = deviceDto,
				timestamp = metadata.Details.CrashTime?.ToString("O"),
			};
		}

		private static AppCenterExceptionDto CreateExceptionDto(CrashExceptionMetadata metadata, string wrapperSdkName)
		{
			var result = new AppCenterExceptionDto
			{
				type = metadata.Type,
				message = metadata.Message,
				stackTrace = metadata.StackTrace,
				wrapperSdkName = wrapperSdkName,
			};

			// Frames and inner exceptions stay null when absent. Inner exceptions are converted
			// recursively with the same wrapper SDK name, so the nesting depth follows the
			// metadata.
			if (metadata.Frames != null)
			{
				result.frames = CreateDtoArray<CrashStackFrameMetadata, AppCenterStackFrameDto>(metadata.Frames, CreateFrameDto);
			}

			var innerExceptions = metadata.InnerExceptions;

			if (innerExceptions != null)
			{
				result.innerExceptions = CreateDtoArray<CrashExceptionMetadata, AppCenterExceptionDto>(innerExceptions, em => CreateExceptionDto(em, wrapperSdkName));
			}

			return result;
		}

		private static AppCenterBinaryImageDto CreateBinaryDto(CrashBinaryImageMetadata metadata)
		{
			return new AppCenterBinaryImageDto
			{
				id = metadata.Id,
				startAddress = metadata.StartAddress,
				endAddress = metadata.EndAddress,
				name = metadata.Name,
				path = metadata.Path,
				primaryArchitectureId = metadata.PrimaryArchitectureId,
				architectureVariantId = metadata.ArchitectureVariantId,
			};
		}

		private static AppCenterThreadDto CreateThreadDto(CrashThreadMetadata metadata)
		{
			// Thread frames are converted without a null check, so CrashThreadMetadata.Frames must
			// be non-null.
			var result = new AppCenterThreadDto
			{
				id = metadata.Id,
				frames = CreateDtoArray<CrashStackFrameMetadata, AppCenterStackFrameDto>(metadata.Frames, CreateFrameDto),
			};

			if (metadata.Exception != null)
			{
				// Thread exceptions get no wrapper SDK name, unlike the crash's top exception.
				result.exception = CreateExceptionDto(metadata.Exception, null);
			}

			return result;
		}

		private static AppCenterStackFrameDto CreateFrameDto(CrashStackFrameMetadata metadata)
		{
			return new AppCenterStackFrameDto
			{
				address = metadata.Address,
				code = metadata.Code
			};
		}

		private static string GetErrorType(CrashErrorType crashErrorType)
		{
			// Only the two listed values are accepted. Any other value throws
			// ArgumentOutOfRangeException, which propagates out of CreateReportDto for a fatal
			// crash.
			switch (crashErrorType)
			{
				case CrashErrorType.Managed:
					return "managedError";
				case CrashErrorType.Native:
					return "appleError";
				default:
					throw new ArgumentOutOfRangeException(nameof(crashErrorType), crashErrorType, null);
			}
		}

		/// <summary>
		/// Converts in index order into an array sized to metadata.Count: three threads yield a
		/// three-element array, with element i converted from metadata[i]. A null list throws, so
		/// callers that allow missing data check for null first.
		/// </summary>
		private static TDto[] CreateDtoArray<TMetadata, TDto>(IList<TMetadata> metadata, Func<TMetadata, TDto> convert)
		{
			var array = new TDto[metadata.Count];

			for (int i = 0; i < metadata.Count; i++)
			{
				array[i] = convert(metadata[i]);
			}

			return array;
		}
	}
}
