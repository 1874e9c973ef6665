/*
 * Keeps an ordered list of component descriptions for types deriving from TBase. Callers can
 * append, insert after, replace in place, remove or reconfigure entries by type. Entries are found
 * by exact Type match, so a type that is not in the list makes every lookup-based operation throw.
 * Typed init callbacks are wrapped into Action<object> callbacks that cast before invoking.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Core.Utils;

namespace BB.Slots.Common.Info
{
    public class SlotComponentsRegistrar<TBase> where TBase : SlotComponentBase
    {
        private readonly List<SlotComponentInfo> _componentsInfo;

        public SlotComponentsRegistrar()
        {
            _componentsInfo = new List<SlotComponentInfo>();
        }

        public IReadOnlyList<SlotComponentInfo> ComponentsInfo => _componentsInfo;

        /// <summary>
        /// Appends without a duplicate check, so if a type is registered twice, later lookups act
        /// on the first entry.
        /// </summary>
        public void Register<TComponent>(Action<TComponent> initAction = null, Type[] aliases = null) where TComponent : TBase
        {
            var info = SlotComponentInfo.CreateComponentInfo<TComponent, TBase>(GetAction(initAction), aliases);
            _componentsInfo.Add(info);
        }
        
        public void RegisterAfter<TOld,TNew>(Action<TNew> initAction = null, Type[] aliases = null) where TOld :TBase where TNew: TBase
        {
            var info = SlotComponentInfo.CreateComponentInfo<TNew, TBase>(GetAction(initAction), aliases);
            // Inserts just past the index of TOld, so the new entry is placed after TOld; throws if
            // TOld is absent.
            _componentsInfo.Insert(GetComponentTypeIndex(typeof(TOld)) + 1, info);
        }

        /// <summary>
        /// The replacement keeps TOld's position, and its aliases become old aliases, then new
        /// aliases, then TOld. For example, old [A] and new [B] give [A, B, TOld], so the old type
        /// stays among the registration types.
        /// </summary>
        public void Replace<TOld, TNew>(Action<TNew> initAction = null, Type[] newAliases = null)
            where TOld : TBase
            where TNew : TBase
        {
            // IsSubclassOf is false for the same type, so TNew must be a strict subclass of TOld.
            if (!typeof(TNew).GetTypeInfo().IsSubclassOf(typeof(TOld)))
                throw new Exception( $"Replacement type '{typeof(TNew)}' should be inherited from target type '{typeof(TOld)}'!" );

            var oldType = typeof(TOld);
            var index = GetComponentTypeIndex(oldType);

            var oldAliases = _componentsInfo[index].Aliases ?? Array<Type>.Empty;
            newAliases = newAliases ?? Array<Type>.Empty;
            var aliases = new Type[oldAliases.Length + newAliases.Length + 1];
            if (oldAliases.Length > 0)
                Array.Copy(oldAliases, 0, aliases, 0, oldAliases.Length);
            if (newAliases.Length > 0)
                Array.Copy(newAliases, 0, aliases, oldAliases.Length, newAliases.Length);
            aliases[aliases.Length - 1] = oldType;

            var info = SlotComponentInfo.CreateComponentInfo<TNew, TBase>(GetAction(initAction), aliases);
            _componentsInfo[index] = info;
        }

        public void Unregister<TComponent>() where TComponent : TBase
        {
            var index = GetComponentTypeIndex(typeof(TComponent));
            _componentsInfo.RemoveAt(index);
        }

        /// <summary>
        /// Only the init action changes, and aliases are kept. A null action resets it to a no-op.
        /// After a Replace, the lookup must name the new type.
        /// </summary>
        public void Configure<TComponent>(Action<TComponent> initAction) where TComponent : TBase
        {
            var index = GetComponentTypeIndex(typeof(TComponent));
            var oldInfo = _componentsInfo[index];
            var info = SlotComponentInfo.CreateComponentInfo<TComponent, TBase>(GetAction(initAction), oldInfo.Aliases);
            _componentsInfo[index] = info;
        }

        private int GetComponentTypeIndex(Type type)
        {
            // Find returns null when no entry matches, and IndexOf(null) then gives -1, because
            // CreateComponentInfo never yields null entries.
            var oldInfo = _componentsInfo.Find(i => i.Type == type);
            var index = _componentsInfo.IndexOf(oldInfo);
            if (index < 0)
                throw new Exception($"No registered component type found: '{type}'!");

            return index;
        }

        private static Action<object> GetAction<T>(Action<T> initializeAction)
        {
            if (initializeAction == null)
                return null;
            
            // The cast throws if the object passed at init time is not a T.
            return o => initializeAction((T)o);
        }
    }
}
