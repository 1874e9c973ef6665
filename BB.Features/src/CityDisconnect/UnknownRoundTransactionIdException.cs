/*
 * App exception for an unknown round transaction id, carrying a numeric error code alongside the
 * message.
 */
using Core;

namespace BB.Features.CityDisconnect
{
    internal class UnknownRoundTransactionIdException : AppException
    {
        public readonly long ErrorCode;

        public UnknownRoundTransactionIdException(long errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }
    }
}
