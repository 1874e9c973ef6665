// Stand-in for the Monosyne game engine: a small entity-component system (entities with named components, filters, systems run by the engine's Update).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Monosyne.Entities
{
    /// <summary>The index the engine gives a component name.</summary>
    public readonly struct Index : IEquatable<Index>
    {
        public Index(int value)
        {
            Value = value;
        }


        public int Value { get; }

        public static implicit operator MVC.Index(Index index) => new MVC.Index(index.Value);

        public static implicit operator Index(MVC.Index index) => new Index(index.Row);

        public bool Equals(Index other) => Value == other.Value;

        public override bool Equals(object obj) => obj is Index other && Equals(other);

        public override int GetHashCode() => Value;
    }


    /// <summary>Holds a live array (read again on each access).</summary>
    public interface IArrayHolder<T>
    {
        T[] Array { get; }
    }


    /// <summary>The component indexes an entity must have to be selected.</summary>
    public class Filter
    {
        internal Filter(Index[] indexes)
        {
            Indexes = indexes;
        }


        internal Index[] Indexes { get; }

        internal bool Accepts(Entity entity) => Indexes.All(i => entity.TryGetEntityIndex(i, false));
    }


    /// <summary>
    /// Keeps the entities, gives each component name an index, and runs the systems (by update
    /// order) on each <see cref="Update"/>.
    /// </summary>
    public class Engine : IDisposable
    {
        private readonly Dictionary<string, Index> _componentIndexes = new Dictionary<string, Index>();
        private readonly List<AbstractSystem> _systems = new List<AbstractSystem>();


        public Engine(Game game, int entitiesCount)
        {
            Game = game;
            Entities = new List<Entity>(entitiesCount);
        }


        public Game Game { get; }

        internal List<Entity> Entities { get; }


        /// <summary>Starts the engine: it begins with no entities.</summary>
        public void Initialize() => Entities.Clear();


        public Index GetComponentIndex(string name)
        {
            if (!_componentIndexes.TryGetValue(name, out Index index))
            {
                index = new Index(_componentIndexes.Count);
                _componentIndexes[name] = index;
            }

            return index;
        }


        public Filter GetFilterByIndex(params Index[] indexes) => new Filter(indexes);

        public IArrayHolder<Entity> GetEntities(Filter filter) => new FilteredEntities(this, filter);


        public void Update(GameTime gameTime)
        {
            foreach (AbstractSystem system in _systems.OrderBy(s => s.UpdateOrder).ToList())
            {
                system.Update(gameTime);
            }
        }


        public void Dispose()
        {
            _systems.Clear();
            Entities.Clear();
        }


        internal void Register(AbstractSystem system)
        {
            if (!_systems.Contains(system))
            {
                _systems.Add(system);
            }
        }

        internal void Unregister(AbstractSystem system) => _systems.Remove(system);


        private sealed class FilteredEntities : IArrayHolder<Entity>
        {
            private readonly Engine _engine;
            private readonly Filter _filter;


            public FilteredEntities(Engine engine, Filter filter)
            {
                _engine = engine;
                _filter = filter;
            }


            public Entity[] Array => _engine.Entities.Where(_filter.Accepts).ToArray();
        }
    }


    /// <summary>An entity: components by index (named through the engine).</summary>
    public class Entity
    {
        private readonly Engine _engine;
        private readonly Dictionary<int, object> _components = new Dictionary<int, object>();


        /// <summary>A new entity of the engine; filters see it once it is registered.</summary>
        public Entity(Engine engine)
        {
            _engine = engine;
        }


        /// <summary>Puts the entity into its engine, so filters select it.</summary>
        public void Register()
        {
            if (!_engine.Entities.Contains(this))
            {
                _engine.Entities.Add(this);
            }
        }


        public void AddComponent(string name, object value) => _components[_engine.GetComponentIndex(name).Value] = value;

        public void RemoveComponent(string name) => _components.Remove(_engine.GetComponentIndex(name).Value);

        public void Set<T>(Index index, T value) => _components[index.Value] = value;

        public T Get<T>(Index index) => (T) _components[index.Value];

        /// <summary>Whether the entity has the component; <paramref name="throwIfMissing"/> throws instead of answering false.</summary>
        public bool TryGetEntityIndex(Index index, bool throwIfMissing)
        {
            bool has = _components.ContainsKey(index.Value);
            if (!has && throwIfMissing)
            {
                throw new KeyNotFoundException($"Entity has no component {index.Value}.");
            }

            return has;
        }


        public void Unregister() => _engine.Entities.Remove(this);
    }


    /// <summary>Logic run on the entities each engine update, in <see cref="UpdateOrder"/>.</summary>
    public abstract class AbstractSystem
    {
        protected AbstractSystem(Engine engine)
        {
            Engine = engine;
        }


        public Engine Engine { get; }

        public int UpdateOrder { get; set; }

        public abstract void Update(GameTime gameTime);

        /// <summary>Puts the system into its engine, so the engine's updates run it.</summary>
        public void Register() => Engine.Register(this);

        public void Unregister() => Engine.Unregister(this);
    }
}


namespace Monosyne.Entities.Systems
{
    public enum CellGroupSpinDirection
    {
        Up,
        Down
    }
}
