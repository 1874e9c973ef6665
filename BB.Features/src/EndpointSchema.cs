/*
 * Attribute that attaches one or more endpoint URLs to a class.
 */
using System;

namespace BB.Features;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class EndpointSchema : Attribute
{
    public EndpointSchema(string url)
    {
        Url = url;
    }

    public readonly string Url;
}
