/*
 * AppException for video ads that stores a separate infrastructure AppException, exposed as
 * InfrastructureException. It also keeps the usual message and inner exception.
 */
using System;
using BB.Features.ErrorHandling.ErrorReporter;
using Core;
using Monosyne.Functional;

#nullable enable
namespace BB.Features.VideoAds.ErrorHandling
{
    public class VideoAdsInfrastructureException : AppException
    {
        public AppException InfrastructureException { get; }

        public VideoAdsInfrastructureException(string message,
                                               AppException infrastructureException,
                                               Exception innerException) : base(message,
            innerException)
        {
            InfrastructureException = infrastructureException;
        }
    }
}
