/*
 * Exception thrown by the binary serializers when they are asked to read or write a type they do
 * not handle.
 */
namespace BB.Features.Resources.Remote.Cache
{
  using System;

  public class RemoteResourceSerializationException : Exception
  {
    public RemoteResourceSerializationException()
    {
    }

    public RemoteResourceSerializationException(string message)
      : base(message)
    {
    }

    public RemoteResourceSerializationException(string message, Exception inner)
      : base(message, inner)
    {
    }
  }
}
