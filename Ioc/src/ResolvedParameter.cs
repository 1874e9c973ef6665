/*
 * Parameter naming a type and a registration key, both fixed at construction.
 */
using System;

namespace Ioc
{
    public class ResolvedParameter : Parameter
    {
        public readonly Type Type;
        public readonly object RegistrationKey;
        public ResolvedParameter(Type type, object registrationKey)
        {
            Type = type;
            RegistrationKey = registrationKey;
        }
    }
}
