/*
 * Application exception for bingo game errors with an optional integer error code.
 */
using System;
using Core;

namespace BB.Bingo.Common.Exception
{
    public class BingoGameException : AppException
    {
        public readonly int ErrorCode;

        public BingoGameException(int errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public BingoGameException(int errorCode, string message, System.Exception inner) : base(message, inner)
        {
            ErrorCode = errorCode;
        }

        /// <summary>
        /// With this constructor ErrorCode stays 0.
        /// </summary>
        public BingoGameException(string message) : base(message)
        {
        }
    }
}
