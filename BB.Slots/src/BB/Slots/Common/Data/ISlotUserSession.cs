/*
 * Disposable per-slot session adding a mapped city id, high-roller flag, read-only balance, city
 * progress, free-spins-forever state, collection and player ids. Progress and free-spins state
 * change here only through their setters.
 */
using BB.Features.City.Models;
using BB.Features.Models.Collections;
using BB.Slots.Common.Data;
using BB.Slots.Features.FreeSpinsForever.Common.Model;
using System;
using System.Collections.Generic;

namespace BB.Slots.Common.Data
{
    public interface ISlotUserSession : ISlotInfoProvider, IDisposable
    {
        int MappedCityId { get; set; }
        bool IsHighRoller { get; set; }
        long Balance { get; }
        CityProgressModel CityProgress { get; }
        FreeSpinsForeverModel FreeSpinsForever { get; }
        Collection Collection { get; }
        
        IReadOnlyCollection<string> PlayerIds { get; }

        void AddPlayerId(string id);
        void RemovePlayerId(string id);

        void SetCityProgress(CityProgressModel model);
        void SetFreeSpinsForever(FreeSpinsForeverModel model);
    }
}
