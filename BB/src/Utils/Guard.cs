using System;

namespace BB.Utils
{
    /// <summary>
    /// Evaluates boolean conditions, when condition failed throws an <see cref="GuardException"/>
    /// </summary>
    public class Guard
    {
        /// <summary>
        /// Assert that <paramref name="flag"/> is false.
        /// </summary>
        /// <param name="flag">Condition to test.</param>
        /// <param name="message">Optional message to include in the <see cref="GuardException"/> if the condition fails.</param>
        public static void IsFalse(bool flag, string message = "")
        {
            Assert(!flag, message);
        }

        /// <summary>
        /// Assert that <paramref name="flag"/> is true.
        /// </summary>
        /// <param name="flag">Condition to test.</param>
        /// <param name="message">Optional message to include in the <see cref="GuardException"/> if the condition fails.</param>
        public static void IsTrue(bool flag, string message = "")
        {
            Assert(flag, message);
        }

        public static void Fail(string msg)
        {
            // Always throws, because the condition passed is false.
            Assert(false, msg);
        }

        /// <summary>
        /// Asserts the truth value of an expression, throwing an exception in case of failure.
        /// </summary>
        /// <param name="flag">Expression to test.</param>
        /// <param name="msg">Assertion error message.</param>
        private static void Assert(bool flag, string msg = null)
        {
            // A null or empty message still throws; only a true flag returns quietly.
            if (!flag)
            {
                throw new GuardException(msg);
            }
        }
    }

    public class GuardException : Exception
    {
        public GuardException(string message) : base(message)
        {
        }

        public GuardException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
