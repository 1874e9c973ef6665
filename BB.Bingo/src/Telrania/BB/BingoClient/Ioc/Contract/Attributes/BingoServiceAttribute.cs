using System;

namespace Telrania.BB.BingoClient.Ioc.Contract.Attributes
{
    /// <summary>
    /// Marks a class as a bingo service: registered as itself and/or under the given interfaces.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class BingoServiceAttribute : Attribute
    {
        public BingoServiceAttribute(bool registerAsSelf = false, Type[] publicInterfaces = null)
        {
            RegisterAsSelf = registerAsSelf;
            PublicInterfaces = publicInterfaces ?? Type.EmptyTypes;
        }

        public bool RegisterAsSelf { get; }

        public Type[] PublicInterfaces { get; }
    }
}
