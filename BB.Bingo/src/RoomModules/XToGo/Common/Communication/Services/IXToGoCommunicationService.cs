/*
 * Disposable service exposing an event source that delivers XToGo cards models as data is
 * received.
 */
using System;
using BB.Bingo.RoomModules.XToGo.Common.Models;
using Core.Events;

namespace BB.Bingo.RoomModules.XToGo.Common.Communication.Services;

internal interface IXToGoCommunicationService : IDisposable
{
    EventSource<XToGoCardsModel> XToGoDataReceived { get; }
}
