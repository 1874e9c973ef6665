/*
 * Supplies a user id drawn once from the given Random at construction. The value is non-negative
 * and stays fixed for the instance.
 */
using System;

namespace BB.Features.Ruid
{
    internal class RandomUserIdProvider : IUserIdProvider
    {
        private readonly int _userId;

        public RandomUserIdProvider(Random random)
        {
            _userId = random.Next();
        }

        public int UserId => _userId;
    }
}
