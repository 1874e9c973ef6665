/*
 * Builds a filtered, ordered view of the repository's features through chained calls, then
 * evaluates it in Execute. Each By, Except and Check call only records criteria on this instance
 * and returns the same object, so repeated calls add to earlier criteria rather than replacing
 * them. Execute starts from the repository's list and applies every recorded filter, then sorts
 * and optionally limits the result. The result is a deferred LINQ sequence whose closures read the
 * criteria lists only when it is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using XLog;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Utils;

namespace BB.Features.FeaturedSystem
{
    internal class FeaturedSystemQuery :
        IFeaturedSystemQuery
    {
        private static readonly Logger Log = FeaturedSystemFeature.GetLogger("FeaturedSystemQuery");

        private readonly IFeaturedSystemRepository _repository;
        private readonly IGameConfigConverter _gameConfigConverter;
        private readonly List<ulong> _idsToInclude = new List<ulong>();
        private readonly List<ulong> _idsToExclude = new List<ulong>();
        private readonly List<EventTrigger> _triggersToExclude = new List<EventTrigger>();

        /// <summary>
        /// These lists are created on first use by the fluent methods. Execute reads the fields
        /// directly, so a null list means that filter was never requested.
        /// </summary>
        private List<EventTrigger> _eventTriggers;
        private List<FeatureType> _types;
        private List<FeatureSubType> _subTypes;
        /// <summary>
        /// Zero or less means no limit.
        /// </summary>
        private int _takeCount;

        private bool _checkActive;
        private bool _orderByLastModified;

        public FeaturedSystemQuery(IFeaturedSystemRepository repository, IGameConfigConverter gameConfigConverter)
        {
            _repository = repository;
            _gameConfigConverter = gameConfigConverter;
        }

        private List<EventTrigger> EventTriggers => GetList(ref _eventTriggers);

        private List<FeatureType> Types => GetList(ref _types);

        private List<FeatureSubType> SubTypes => GetList(ref _subTypes);

        public IEnumerable<FeatureModel> Execute()
        {
            Log.Trace("Execute", null);

            IEnumerable<FeatureModel> result = _repository.List();

            if (_checkActive)
            {
                result = result.Where(m => m.Active);
            }

            if (_types.IsNullOrEmpty() == false)
            {
                result = result.Where(m => _types.Contains(m.Type));
            }

            if (_subTypes.IsNullOrEmpty() == false)
            {
                result = result.Where(m => _subTypes.Contains(m.SubType));
            }

            if (_eventTriggers.IsNullOrEmpty() == false)
            {
                // A feature passes if it has at least one of the requested triggers.
                result = result.Where(m => _eventTriggers.Any(x => m.Events.Contains(x)));
            }

            if (_triggersToExclude.IsNullOrEmpty() == false)
            {
                // A feature is dropped if it has any of the excluded triggers.
                result = result.Where(m => _triggersToExclude.All(x => !m.Events.Contains(x)));
            }

            if (_idsToInclude.Count > 0)
            {
                // Id filters match on UniqueId, not on Id.
                result = result.Where(m => _idsToInclude.Contains(m.UniqueId));
            }

            if (_idsToExclude.Count > 0)
            {
                result = result.Where(m => !_idsToExclude.Contains(m.UniqueId));
            }

            // Ordering by modification time, newest first, replaces the default ordering entirely.
            if (_orderByLastModified)
            {
                result = result.OrderByDescending(f => f.Modified);
            }
            else
            {
                // Default order is lowest Priority first, then highest DisplayOrder, then fewest
                // Impressions, then latest Start. For example, of two features with equal Priority
                // and DisplayOrder, the one shown 2 times comes ahead of the one shown 5 times.
                result = result.OrderBy(m => m.Priority)
                    .ThenByDescending(m => m.DisplayOrder)
                    .ThenBy(m => m.Impressions)
                    .ThenByDescending(m => m.Start);
            }

            // Take is applied after sorting, so it keeps the top entries of whichever order was
            // chosen.
            if (_takeCount > 0)
            {
                result = result.Take(_takeCount);
            }

            return result;
        }

        public IFeaturedSystemQuery ByEvents(params EventTrigger[] events)
        {
            EventTriggers.AddRange(events);
            return this;
        }

        public IFeaturedSystemQuery ByTypes(params FeatureType[] types)
        {
            Types.AddRange(types);
            return this;
        }

        public IFeaturedSystemQuery BySubTypes(params FeatureSubType[] subTypes)
        {
            SubTypes.AddRange(subTypes);
            return this;
        }

        public IFeaturedSystemQuery CheckActive()
        {
            _checkActive = true;
            return this;
        }

        public IFeaturedSystemQuery OrderByLastModified()
        {
            _orderByLastModified = true;
            return this;
        }

        public IFeaturedSystemQuery ByIds(params ulong[] ids)
        {
            if (ids != null)
            {
                _idsToInclude.AddRange(ids);
            }

            return this;
        }

        public IFeaturedSystemQuery ById(ulong id)
        {
            _idsToInclude.Add(id);
            
            return this;
        }

        public IFeaturedSystemQuery ExceptIds(params ulong[] ids)
        {
            if (ids != null)
            {
                _idsToExclude.AddRange(ids);
            }

            return this;
        }

        public IFeaturedSystemQuery ExceptTriggers(params EventTrigger[] eventTriggers)
        {
            if (eventTriggers != null)
            {
                _triggersToExclude.AddRange(eventTriggers);
            }

            return this;
        }

        /// <summary>
        /// Replaces any earlier count rather than adding to it.
        /// </summary>
        public IFeaturedSystemQuery Take(int takeCount)
        {
            _takeCount = takeCount;
            return this;
        }

        /// <summary>
        /// Assigns through the ref so the lazily created list is stored in the field, and later
        /// calls append to that same instance.
        /// </summary>
        private static List<T> GetList<T>(ref List<T> list)
        {
            return list ?? (list = new List<T>());
        }
    }
}
