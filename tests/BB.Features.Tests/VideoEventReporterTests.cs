/*
 * Checks that a video opened in one run and never closed is reported as incomplete at the next
 * start. Both reporters read and write the same temporary directory, so the next run sees only
 * what the first run stored there. The incomplete event must carry the video's name and the same
 * index that the opened event had.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BB.Features.Settings;
using BB.Features.Video;
using Core.Settings;
using Core.Storage;
using Xunit;

namespace BB.Features.Tests
{
    public class VideoEventReporterTests
    {
        /// <summary>
        /// Keeps every sent event in order. Flush does nothing.
        /// </summary>
        private class Events : global::EventStream.IEventStream
        {
            public readonly List<global::EventStream.Event> Sent = new List<global::EventStream.Event>();
            public void SendAsync(global::EventStream.Event eventToSend) => Sent.Add(eventToSend);
            public void Flush() { }
        }

        /// <summary>
        /// Single throws if the event lacks the key or has it more than once.
        /// </summary>
        private static object Field(global::EventStream.Event e, string key) => e.Fields.Single(f => f.Key == key).Value;

        [Fact]
        public void Video_left_unfinished_is_reported_at_the_next_start_with_the_index_it_was_opened_with()
        {
            // A unique directory per run keeps runs from sharing state. It is removed in the
            // finally block.
            var root = Path.Combine(Path.GetTempPath(), "g18-video-" + Guid.NewGuid().ToString("N"));
            try
            {
                var game = new AgeGateTests.TestGame();
                // Each call builds a new provider over the same directory, so the two runs share
                // nothing in memory.
                ApplicationSetttingsProvider Settings() => new ApplicationSetttingsProvider(
                    new FilePerKeyValueStorage(new XStorage().OpenDirectory(root), new JsonObjectSerializer()));

                // The player opens a video and the game ends before it is closed.
                var firstRun = new Events();
                new VideoEventReporter(game, Settings(), firstRun).ReportVideoOpened("https://videos/intro.mp4", new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc));

                // The next start reports it as incomplete.
                var nextRun = new Events();
                new VideoEventReporter(game, Settings(), nextRun).TryReportIncompleteVideo();

                var opened = firstRun.Sent.Single(e => e.Name == "VIDEO_OPENED");
                var incomplete = nextRun.Sent.Single(e => e.Name == "VIDEO_INCOMPLETE");
                Assert.Equal("https://videos/intro.mp4", Field(incomplete, "name"));
                Assert.Equal(Field(opened, "index"), Field(incomplete, "index"));
            }
            finally
            {
                // The directory is checked first, since nothing may have been written to it.
                if (Directory.Exists(root))
                    Directory.Delete(root, true);
            }
        }
    }
}
