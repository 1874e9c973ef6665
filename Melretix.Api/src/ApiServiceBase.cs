/*
 * Provides the shared base for API service classes. The constructor checks and stores the service
 * root URL, the HTTP service and the DTO formatter. CompleteUrl joins relative paths onto that
 * root, and ParseStringResponse turns a string HTTP response into a typed result or an exception.
 */
using System;
using Telrania.Http;
using Telrania.Http.Response;
using Telrania.Serialization;
using Melretix.Api.Exceptions;
using Melretix.Api.Extensions;

namespace Melretix.Api
{
    public abstract class ApiServiceBase
    {
        protected readonly string ServiceUrl;
        protected readonly IHttpService HttpService;
        protected readonly IDtoFormatter DtoFormatter;

        protected ApiServiceBase(string serviceUrl, IHttpService httpService, IDtoFormatter dtoFormatter)
        {
            if (string.IsNullOrWhiteSpace(serviceUrl))
            {
                throw new ArgumentException("Service url cannot be empty.", nameof(serviceUrl));
            }

            // Trailing slashes are trimmed here and leading ones in CompleteUrl, so "base/" plus
            // "/users" gives "base/users" with exactly one separator.
            ServiceUrl = serviceUrl.TrimEnd('/');
            HttpService = httpService ?? throw new ArgumentNullException(nameof(httpService));
            DtoFormatter = dtoFormatter ?? throw new ArgumentNullException(nameof(dtoFormatter));
        }

        protected string CompleteUrl(string path) => $"{ServiceUrl}/{path.TrimStart('/')}";

        protected virtual T ParseStringResponse<T>(HttpResponseWithStringContent response)
        {
            // Only status 200 counts as success, so any other code, including 204, becomes
            // ApiResponseException.
            switch (response.StatusCode)
            {
                case 200:
                    try
                    {
                        return DtoFormatter.Deserialize<T>(response.Content);
                    }
                    catch (Exception exc)
                    {
                        // Formatter errors of any type are wrapped, so callers get one exception
                        // type that still keeps the response.
                        throw new InvalidApiResponseException(response, "Failed to parse result.", exc);
                    }
                default:
                    throw new ApiResponseException(response);
            }
        }
    }
}
