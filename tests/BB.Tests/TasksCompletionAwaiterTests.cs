/*
 * Checks that when a captured task fails, its exception reaches whoever awaits the capture, and a
 * wait for all captured tasks that started earlier is released.
 */
using System;
using System.Threading.Tasks;
using BB.Utils;
using Xunit;

namespace BB.Tests
{
    public class TasksCompletionAwaiterTests
    {
        [Fact]
        public async Task Waiting_for_captured_tasks_ends_when_a_captured_task_fails()
        {
            var awaiter = new TasksCompletionAwaiter();
            var request = new TaskCompletionSource<bool>();
            var captured = awaiter.CaptureTaskAsync(request.Task);
            // The wait starts before the failure, so only the failure itself can complete it.
            var wait = awaiter.WaitCapturedAsync();

            request.SetException(new InvalidOperationException("request failed"));

            await Assert.ThrowsAsync<InvalidOperationException>(() => captured);
            Assert.True(wait.IsCompleted);
        }
    }
}
