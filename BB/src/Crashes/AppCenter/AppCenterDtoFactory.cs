/*
 * Converts crash metadata into App Center report DTOs. CreateReportDto builds one device DTO and a
 * crash log holding the converted exception tree, threads and binaries. It then appends attachment
 * logs for a non-empty description and for a minidump. CreateStartSessionReportDto wraps a single
 * session-start log instead. Every list conversion goes through CreateDtoArray, nested exceptions
 * are converted recursively, and all logs of one report point to the same device DTO instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BB.Crashes.AppCenter.Dto;
using BB.Crashes.Metadata;
using BB.Utils;

namespace BB.Crashes.AppCenter
{
    internal static class AppCenterDtoFactory
    {
        /// <summary>
        /// The crash log always comes first, then the description attachment, then the minidump
        /// attachment, so a report holds one to three logs. The exception is converted only when
        /// present, and the device's wrapper SDK name is used for it and for all its inner
        /// exceptions.
        /// </summary>
        public static AppCenterReportDto CreateReportDto(CrashMetadata metadata)
        {
            var deviceDto = CreateDeviceDto(metadata.Device);
            var crashExceptionDto = metadata.Exception != null ? CreateExceptionDto(metadata.Exception, metadata.Device.WrapperSdkName) : null;
            var crashDto = CreateCrashDto(metadata, deviceDto, crashExceptionDto);
            var logDtos = new List<AppCenterLogDto> {crashDto};
            if (string.IsNullOrEmpty(metadata.Description) == false)
            {
                logDtos.Add(CreateDescriptionDto(metadata, deviceDto));
            }

            if (metadata.Minidump != null)
            {
                logDtos.Add(CreateMinidumpDto(metadata, deviceDto));
            }

            return new AppCenterReportDto {logs = logDtos.ToArray(logDtos.Count)};
        }

        /// <summary>
        /// Produces a one-log report whose timestamp is the current Time.Now in round-trip "O"
        /// format rather than a crash time; the log gets no id.
        /// </summary>
        public static AppCenterReportDto CreateStartSessionReportDto(CrashDeviceMetadata metadata, string sessionId)
        {
            AppCenterLogDto logDto = new AppCenterLogDto
            {
                sid = sessionId,
                type = "startSession",
                timestamp = Time.Now.ToString("O"),
                device = CreateDeviceDto(metadata)
            };
            return new AppCenterReportDto {logs = new[] { logDto}};
        }

        /// <summary>
        /// For a non-fatal crash the type is always "handledError" and CrashErrorType is not read,
        /// so GetErrorType can only throw for fatal crashes. A missing CrashTime leaves timestamp
        /// null.
        /// </summary>
        private static AppCenterCrashLogDto CreateCrashDto(CrashMetadata metadata, AppCenterDeviceDto deviceDto, AppCenterExceptionDto exceptionDto)
        {
            var details = metadata.Details;
            // registers refers to the same dictionary object as the details, so later changes to
            // one show in the other.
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
                registers = details.Registers
            };

            // Without a thread list the threads field stays null.
            if (details.Threads != null)
            {
                crashLogDto.threads = CreateDtoArray(details.Threads, CreateThreadDto);
            }

            // Unlike threads, binaries become an empty array when missing, so this field is never
            // null.
            crashLogDto.binaries = details.Binaries != null ? CreateDtoArray(details.Binaries, CreateBinaryDto) : Array.Empty<AppCenterBinaryImageDto>();
            return crashLogDto;
        }

        /// <summary>
        /// Builds the device DTO that CreateReportDto shares between the crash log and its
        /// attachments.
        /// </summary>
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
        
        /// <summary>
        /// Encodes the description as UTF-8 and then Base64; for example, "Hi" gives bytes 0x48
        /// 0x69 and the string "SGk=".
        /// </summary>
        private static AppCenterAttachmentDto<string> CreateDescriptionDto(CrashMetadata metadata, AppCenterDeviceDto deviceDto)
        {
            var attachmentDto = CreateAttachmentDto<string>(metadata, deviceDto);
            attachmentDto.contentType = "text/plain";
            attachmentDto.fileName = "crash.log";
            attachmentDto.data = Convert.ToBase64String(Encoding.UTF8.GetBytes(metadata.Description));
            return attachmentDto;
        }
        
        /// <summary>
        /// Stores the minidump byte array reference as given, with no encoding done here.
        /// </summary>
        private static AppCenterAttachmentDto<byte[]> CreateMinidumpDto(CrashMetadata metadata, AppCenterDeviceDto deviceDto)
        {
            var attachmentDto = CreateAttachmentDto<byte[]>(metadata, deviceDto);
            attachmentDto.contentType = "application/octet-stream";
            attachmentDto.fileName = "minidump.dmp";
            attachmentDto.data = metadata.Minidump;
            return attachmentDto;
        }

        /// <summary>
        /// Sets the fields shared by both attachment kinds. errorId equals the crash log's id,
        /// which links the attachment to its crash, and the timestamp matches the crash log's
        /// timestamp. Each attachment gets a new random GUID in the hyphenated "D" format.
        /// </summary>
        private static AppCenterAttachmentDto<T> CreateAttachmentDto<T>(CrashMetadata metadata, AppCenterDeviceDto deviceDto)
        {
            var dto = new AppCenterAttachmentDto<T>();
            dto.id = Guid.NewGuid().ToString("D");
            dto.type = "errorAttachment";
            dto.errorId = metadata.Id;
            dto.device = deviceDto;
            dto.timestamp = metadata.Details.CrashTime?.ToString("O");
            return dto;
        }

        /// <summary>
        /// Passes the same wrapperSdkName to every nested level. Frames and inner exceptions stay
        /// null when the metadata has none, rather than becoming empty arrays.
        /// </summary>
        private static AppCenterExceptionDto CreateExceptionDto(CrashExceptionMetadata metadata, string wrapperSdkName)
        {
            AppCenterExceptionDto exceptionDto = new AppCenterExceptionDto
            {
                type = metadata.Type,
                message = metadata.Message,
                stackTrace = metadata.StackTrace,
                wrapperSdkName = wrapperSdkName
            };

            if (metadata.Frames != null)
            {
                exceptionDto.frames = CreateDtoArray(metadata.Frames, CreateFrameDto);
            }

            var innerExceptions = metadata.InnerExceptions;
            if (innerExceptions != null)
            {
                exceptionDto.innerExceptions = CreateDtoArray(innerExceptions, em => CreateExceptionDto(em, wrapperSdkName));
            }

            return exceptionDto;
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
                architectureVariantId = metadata.ArchitectureVariantId
            };
        }

        /// <summary>
        /// Frames are converted without a null check, so thread metadata must carry a frame list.
        /// The exception is optional and is converted with a null wrapperSdkName.
        /// </summary>
        private static AppCenterThreadDto CreateThreadDto(CrashThreadMetadata metadata)
        {
            AppCenterThreadDto threadDto = new AppCenterThreadDto
            {
                id = metadata.Id,
                frames = CreateDtoArray(metadata.Frames, CreateFrameDto)
            };
            if (metadata.Exception != null)
            {
                threadDto.exception = CreateExceptionDto(metadata.Exception, null);
            }
            return threadDto;
        }

        private static AppCenterStackFrameDto CreateFrameDto(CrashStackFrameMetadata metadata)
        {
            return new AppCenterStackFrameDto
            {
                address = metadata.Address,
                code = metadata.Code
            };
        }

        /// <summary>
        /// Any value other than Managed or Apple throws ArgumentOutOfRangeException, which aborts
        /// CreateReportDto.
        /// </summary>
        private static string GetErrorType(CrashErrorType crashErrorType)
        {
            switch (crashErrorType)
            {
                case CrashErrorType.Managed:
                    return "managedError";
                case CrashErrorType.Apple:
                    return "appleError";
                default:
                    throw new ArgumentOutOfRangeException(nameof(crashErrorType), crashErrorType, null);
            }
        }        
        
        /// <summary>
        /// Returns an array of the same length and order as the list, so an empty list yields an
        /// empty array. Callers check for a null list first, except for thread frames.
        /// </summary>
        private static TDto[] CreateDtoArray<TMetadata, TDto>(IList<TMetadata> metadata, Func<TMetadata, TDto> convert)
        {
            TDto[] result = new TDto[metadata.Count];
            for (int i = 0; i < metadata.Count; i++)
            {
                result[i] = convert(metadata[i]);
            }
            return result;
        }
    }
}
