/*
 * Parameter pairing a type with a fixed value, both set once.
 */
using System;

namespace Ioc
{
    public class TypedParameter : Parameter
    {
        public readonly Type Type;
        public readonly object Value;

        public TypedParameter(Type type,object value)
        {
            Type = type;
            Value = value;
        }
    }
}
