/*
 * Requests a match over HTTP and returns a validated MessagingMatchResponse. Match posts to a
 * single URI, sends every parameter as a request header, and reads and deserializes the reply
 * through the injected formatter. When a stage fails, it reports its own MessagingMatchingApiError
 * to the observer before the exception moves on. The outer handler lets cancellation and
 * MessagingMatchingException through unchanged and wraps everything else in a
 * MessagingMatchingException.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace IXTALOR.Matching
{
    public class MessagingMatchingApi : IMessagingMatchingApi
    {
        private readonly Func<HttpClient> _createClient;
        private readonly IDtoFormatter _dtoFormatter;
        private readonly IMessagingMatchingApiObserver _observer;
        private readonly string _matchGameUri;

        public MessagingMatchingApi(Func<HttpClient> createClient, IDtoFormatter dtoFormatter, IMessagingMatchingApiObserver observer, string baseMatchingUrl, string matchTicketPath)
        {
            _createClient = createClient;
            _dtoFormatter = dtoFormatter;
            _observer = observer;
            _matchGameUri = baseMatchingUrl.TrimEnd('/') + matchTicketPath;
        }

        public async Task<MessagingMatchResponse> Match(Dictionary<string, string> parameters, CancellationToken cancellationToken)
        {
            try
            {
                var msg = new HttpRequestMessage(HttpMethod.Post, _matchGameUri);
                foreach (var p in parameters)
                {
                    // Parameters travel as headers, not as a body. A name the request header
                    // collection rejects throws here, before any observer report, and is wrapped
                    // by the outer catch.
                    msg.Headers.Add(p.Key, p.Value);
                }

                // The factory supplies a new HttpClient for each call, and it is disposed only
                // after the response has been read.
                using (var client = _createClient())
                {
                    HttpResponseMessage response;
                    try
                    {
                        response = await client.SendAsync(msg, cancellationToken).ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        _observer.Error(MessagingMatchingApiError.RequestFailed, null, e);
                        throw;
                    }

                    try
                    {
                        response.EnsureSuccessStatusCode();
                    }
                    catch (Exception e)
                    {
                        _observer.Error(MessagingMatchingApiError.NonSuccessStatusCode, response.StatusCode.ToString(), e);
                        throw;
                    }

                    string responseString;
                    try
                    {
                        responseString = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    }
                    catch (Exception e)
                    {
                        _observer.Error(MessagingMatchingApiError.ReadResponseFailed, null, e);
                        throw;
                    }

                    MessagingMatchResponse matchResponse;
                    try
                    {
                        // Only DtoFormatterException is reported as DeserializeFailed. Any other
                        // exception from the formatter skips the observer and is wrapped by the
                        // outer catch.
                        matchResponse = _dtoFormatter.Deserialize<MessagingMatchResponse>(responseString);
                    }
                    catch (DtoFormatterException e)
                    {
                        _observer.Error(MessagingMatchingApiError.DeserializeFailed, responseString, e);
                        throw;
                    }

                    // A reply that parses but has a null, empty or whitespace address, destination
                    // or token is rejected, since the caller needs all three to build its
                    // endpoint.
                    if (matchResponse == null
                        || string.IsNullOrWhiteSpace(matchResponse.address)
                        || string.IsNullOrWhiteSpace(matchResponse.destination)
                        || string.IsNullOrWhiteSpace(matchResponse.token))
                    {
                        _observer.Error(MessagingMatchingApiError.InvalidResponse, responseString);
                        throw new MessagingMatchingException("Invalid response", responseString, matchResponse);
                    }

                    return matchResponse;
                }
            }
            catch (OperationCanceledException)
            {
                // A cancellation thrown by SendAsync has already been reported as RequestFailed
                // and leaves here unwrapped.
                throw;
            }
            catch (MessagingMatchingException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new MessagingMatchingException("Match node failed", null, null, e);
            }
        }
    }
}
