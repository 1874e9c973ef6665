/*
 * Produces a request id for an endpoint. It pairs the injected user-id source with the next number
 * from the shared counter and hands both to the generator.
 */
namespace BB.Features.Ruid
{
    internal class RuidProvider : IRuidProvider
    {
        private readonly IRuidGenerator _generator;
        private readonly IUserIdProvider _userIdProvider;
        private readonly IRequestsCounter _requestsCounter;

        public RuidProvider(IRuidGenerator generator, IUserIdProvider userIdProvider, IRequestsCounter requestsCounter)
        {
            _generator = generator;
            _userIdProvider = userIdProvider;
            _requestsCounter = requestsCounter;
        }

        public string Get(string endPoint)
        {
            // Each call takes one number from the counter, even for an endpoint that was requested
            // before.
            return _generator.Generate(_userIdProvider.UserId, endPoint, _requestsCounter.GetNext());
        }
    }
}
