/*
 * Immutable description of one registered component: its concrete type, the registrar's base type,
 * extra alias types and an init callback taking the instance as object. Instances come only from
 * CreateComponentInfo, and a null callback or null aliases become a no-op and an empty array.
 */
using System;
using Core.Utils;

namespace BB.Slots.Common.Info
{
    public class SlotComponentInfo
    {
        public readonly Type Type;
        public readonly Type BaseType;
        public readonly Type[] Aliases;
        public readonly Action<object> InitAction;

        private SlotComponentInfo(Type type, Type baseType, Action<object> initAction, Type[] aliases)
        {
            Type = type;
            BaseType = baseType;
            InitAction = initAction ?? (o => { });
            Aliases = aliases ?? Array<Type>.Empty;
        }

        public Type[] GetRegistrationTypes()
        {
            // The order is aliases, then Type, then BaseType. For example, one alias A gives [A,
            // Type, BaseType], with length 3.
            var types = new Type[2 + Aliases.Length];
            Array.Copy(Aliases,types, Aliases.Length);
            types[Aliases.Length] = Type;
            types[Aliases.Length + 1] = BaseType;
            return types;
        }
        
        public static SlotComponentInfo CreateComponentInfo<TComponent, TBase>(Action<object> initAction = null, Type[] aliases = null)
            where TComponent : SlotComponentBase
            where TBase : SlotComponentBase =>
            new SlotComponentInfo(typeof(TComponent), typeof(TBase), initAction, aliases);
    }
}
