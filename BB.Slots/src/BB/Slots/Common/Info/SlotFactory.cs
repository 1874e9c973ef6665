/*
 * Maps a city id to the ISlotData for that machine. A fixed table links chosen ids to their own
 * registration info providers, and any other id falls back to a default provider. Each entry is a
 * Lazy, so a SlotData and its provider are built only the first time their id is asked for and are
 * then reused. Every provider is given the same states configurator and composer array from the
 * constructor.
 */
using System;
using System.Collections.Generic;
using BB.Slots.Common.Flow.StateMachine.Common;
using BB.Slots.Machines.Game398.Info;
using BB.Slots.Machines.Game624.Info;
using BB.Slots.Machines.Game636.Info;
using BB.Slots.Machines.Game782.Info;
using BB.Slots.Machines.Game788.Info;
using BB.Slots.Machines.Game862.Info;
using BB.Slots.Machines.Game874.Info;
using BB.Slots.Machines.Game900.Info;
using BB.Slots.Machines.Game910.Info;
using BB.Slots.Machines.Game912.Info;
using BB.Slots.Machines.Game948.Info;
using BB.Slots.Machines.Game952.Info;
using BB.Slots.Machines.Game962.Info;
using BB.Slots.Machines.Game970.Info;
using BB.Slots.Machines.LegacyProgressiveMachines.Info;
using BB.Slots.Machines.LockedSymbolsMachines.Info;
using BB.Slots.Machines.TwinBonusGelatoMachines.Info;

namespace BB.Slots.Common.Info
{
    internal class SlotFactory : ISlotFactory
    {
        private readonly ISlotStatesConfigurator _statesConfigurator;
        private readonly ISlotComponentRegistrarComposer[] _composers;

        /// <summary>
        /// Used for any city id not in the custom table; built on first use.
        /// </summary>
        private readonly Lazy<ISlotData> _defaultSlotData;

        /// <summary>
        /// Keyed by city id; each value builds its SlotData once, on first access.
        /// </summary>
        private readonly Dictionary<int, Lazy<ISlotData>> _customSlotsData;
        
        public SlotFactory(
            ISlotStatesConfigurator statesConfigurator,
            ISlotComponentRegistrarComposer[] composers)
        {
            _statesConfigurator = statesConfigurator;
            _composers = composers;
            // The lambdas inside read the two fields only when a Lazy is evaluated, long after the
            // constructor has set them.
            _customSlotsData = GetCustomSlotsData();
            _defaultSlotData =
                new Lazy<ISlotData>(() => new SlotData(new DefaultSlotRegistrationsInfoProvider(_statesConfigurator, _composers)));
        }

        /// <summary>
        /// Ids 772, 816 and 872 share the same provider type, but each has its own Lazy, so each id
        /// gets a separate SlotData. The keys must stay distinct, because the dictionary
        /// initializer throws ArgumentException on a repeated key.
        /// </summary>
        internal Dictionary<int, Lazy<ISlotData>> GetCustomSlotsData()
        {
            return new Dictionary<int, Lazy<ISlotData>>
            {
                { 
                    636, 
                    new Lazy<ISlotData>(() => new SlotData(new PiggyBankHeistRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    398,
                    new Lazy<ISlotData>(() => new SlotData(new HogWildRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    624,
                    new Lazy<ISlotData>(() => new SlotData(new SurfinSafariRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    772,
                    new Lazy<ISlotData>(() => new SlotData(new LegacyProgressiveMachinesRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    782,
                    new Lazy<ISlotData>(() => new SlotData(new TransylvaniaRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    788,
                    new Lazy<ISlotData>(() => new SlotData(new PenguinPartyRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    816,
                    new Lazy<ISlotData>(() => new SlotData(new LegacyProgressiveMachinesRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    844,
                    new Lazy<ISlotData>(() => new SlotData(new LockedSymbolsRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    874,
                    new Lazy<ISlotData>(() => new SlotData(new JackpotInvasionRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    920,
                    new Lazy<ISlotData>(() => new SlotData(new TwinBonusGelatoMachinesRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    910,
                    new Lazy<ISlotData>(() => new SlotData(new GemstoneCavernsRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    912,
                    new Lazy<ISlotData>(() => new SlotData(new WhodunitRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    900,
                    new Lazy<ISlotData>(() => new SlotData(new ZalnoRiaCoveRegistrationInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    862,
                    new Lazy<ISlotData>(() => new SlotData(new OzRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    872,
                    new Lazy<ISlotData>(() => new SlotData(new LegacyProgressiveMachinesRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    952,
                    new Lazy<ISlotData>(() => new SlotData(new CatchinLeprechaunsRegistrationInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    948,
                    new Lazy<ISlotData>(() => new SlotData(new SpicyHotRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    962, 
                    new Lazy<ISlotData>(() => new SlotData(new PuppyLoveRegistrationsInfoProvider(_statesConfigurator, _composers)))
                },
                {
                    970, 
                    new Lazy<ISlotData>(() => new SlotData(new AgentBaconRegistrationsInfoProvider(_statesConfigurator, _composers)))
                }
            };
        }

        /// <summary>
        /// Ids in the table return their own cached SlotData and any other id returns the shared
        /// default, so two unknown ids both get the same default instance.
        /// </summary>
        public ISlotData GetSlotData(int cityId)
        {
            return _customSlotsData.TryGetValue(cityId, out var registrationInfoDataLazy)
                ? registrationInfoDataLazy.Value
                : _defaultSlotData.Value;
        }
    }
}
