/*
 * Loads CityEventsModule into an Autofac container together with a game-thread environment, a
 * scene holder, and an error handler that records what it receives. Inside an "Authenticated"
 * scope, one CheckUpdatesResponse is then fed to the city-events request collector. The test
 * checks that event ids repeated within one city are reported as suspicious, while every event
 * still reaches ICityEventsRepository.
 */
using System;
using System.Collections.Generic;
using BB.Environment;
using BB.Features.CityEvents;
using BB.Features.CityEvents.Models;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.User.Model;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Utils;
using Ioc;
using Ioc.Autofac;
using Monosyne.Threading;
using Xunit;
using static BB.Features.Tests.TournamentsTests;

namespace BB.Features.Tests
{
    public class CityEventsTests
    {
        /// <summary>
        /// An update names two events of city 5 twice each, with one id and another type: event 1 and event 5
        /// (an id that equals the city's). Both repeats are reported; the events are stored all the same.
        /// </summary>
        [Fact]
        public void Events_of_one_city_that_share_an_id_but_not_a_type_are_reported_once_per_id()
        {
            var reported = new List<ReportableError>();
            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new BB.Features.CityEvents.Composition.CityEventsModule().Load(builder);
                // The thread environment is registered under the Threads.Game key, not as a plain
                // IThreadEnvironment.
                builder.RegisterInstance<IThreadEnvironment>(new CurrentThreadEnvironment()).Keyed(Threads.Game);
                builder.RegisterInstance(Answers.Of<ISceneHolder>());
                // Handle returns void, so the answer returns null after appending the error passed
                // as args[0].
                builder.RegisterInstance(Answers.Of<IErrorHandler>(("Handle", (Func<object[], object>)(args => { reported.Add((ReportableError)args[0]); return null; }))));
                builder.Build();

                // The collector and the repository are both resolved from this one "Authenticated"
                // scope, so the assertion reads what the collector stored.
                using (var session = container.OpenScope("Authenticated"))
                {
                    // Every event it builds belongs to city 5; only the id and type vary.
                    BlitzEventDto Event(int id, RoomEventTypes type) => new BlitzEventDto { city_id = 5, event_id = id, blitz_event_type = type };
                    // Four events under key "5": ids 1, 1, 5 and 5, each id paired with MoreBingos
                    // and DaubAlert. That gives two repeated ids.
                    session.Resolve<IRequestCollector<CityEventsGroup>>().Collect(new CheckUpdatesResponse
                    {
                        city_modules = new CityModuleDto { blitz_events = new Dictionary<string, BlitzEventDto[]>
                        {
                            ["5"] = new[] { Event(1, RoomEventTypes.MoreBingos), Event(1, RoomEventTypes.DaubAlert), Event(5, RoomEventTypes.MoreBingos), Event(5, RoomEventTypes.DaubAlert) }
                        } }
                    });

                    // Two reports, one per repeated id, not one per event.
                    Assert.Equal(2, reported.Count);
                    Assert.All(reported, e => Assert.Equal(ErrorCode.SuspiciousEventDataReceived, e.ErrorCode));
                    // All four events are stored despite the reports.
                    Assert.Equal(4, session.Resolve<ICityEventsRepository>().GetAll().Length);
                }
            }
        }
    }
}
