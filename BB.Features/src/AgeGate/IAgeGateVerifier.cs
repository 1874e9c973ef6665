/*
 * Checks whether a given birth date passes the age gate and returns true or false.
 */
using System;

namespace BB.Features.AgeGate
{
    public interface IAgeGateVerifier
    {
        bool IsBirthDateAcceptable(DateTime dateTime);
    }
}
