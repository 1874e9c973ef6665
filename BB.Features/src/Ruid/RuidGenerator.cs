/*
 * Builds request-id strings by joining four Base64 pieces: a hash of the start timestamp fixed at
 * construction, the user id, a per-endpoint number, and a mix of request number, game time and a
 * random value. Endpoint numbers are assigned in first-seen order under a lock and then cached, so
 * an endpoint always gets the same piece.
 */
using System;
using System.Collections.Generic;
using Monosyne;

namespace BB.Features.Ruid
{
    internal class RuidGenerator : IRuidGenerator
    {
        private const int RandomMultiplier = 30000;

        private readonly Game _game;
        private readonly Random _random;
        private readonly IRuidHashGenerator _hashGenerator;
        private readonly string _startDateHash;
        private readonly object _sync;

        private readonly Dictionary<string, string> _endPointHashes;
        private short _endPointNext;


        public RuidGenerator(Game game, Random random, IRuidHashGenerator hashGenerator, long timestamp)
        {
            _game = game;
            _random = random;
            _hashGenerator = hashGenerator;
            _startDateHash = _hashGenerator.Generate((double) timestamp);
            _sync = new object();
            _endPointHashes = new Dictionary<string, string>();
        }

        public string Generate(int userId, string endPoint, int requestNumber)
        {
            // Negative user ids are reinterpreted as unsigned rather than rejected.
            var userIdPart = _hashGenerator.Generate((uint) userId);
            var endPointPart = GetEndPointHash(endPoint);
            // The random part truncates 30000 times NextDouble, giving 0 to 29999. For example,
            // NextDouble 0.5 gives 15000.
            var requestTimePart = _hashGenerator.Generate((uint) (requestNumber + _game.TotalTime.Milliseconds),
                (short) (RandomMultiplier * _random.NextDouble()));

            return _startDateHash + userIdPart + endPointPart + requestTimePart;
        }

        private string GetEndPointHash(string endPoint)
        {
            lock (_sync)
            {
                if (_endPointHashes.TryGetValue(endPoint, out var result)) return result;
                // The pre-increment gives the first endpoint seen the number 1.
                result = _hashGenerator.Generate(++_endPointNext);
                _endPointHashes[endPoint] = result;
                return result;
            }
        }
    }
}
