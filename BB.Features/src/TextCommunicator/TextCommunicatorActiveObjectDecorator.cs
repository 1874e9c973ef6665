/*
 * Wraps another ITextCommunicator and routes each SendOthers call through the main thread
 * environment's MarshalAsync. SendOthers does not wait on whatever MarshalAsync returns.
 */
using Monosyne.Threading;

namespace BB.Features.TextCommunicator
{
  public class TextCommunicatorActiveObjectDecorator : ITextCommunicator
  {
    private readonly IThreadEnvironment _mainThreadEnvironment;
    private readonly ITextCommunicator _communicator;

    public TextCommunicatorActiveObjectDecorator(ITextCommunicator communicator, IThreadEnvironment mainThreadEnvironment)
    {
      _mainThreadEnvironment = mainThreadEnvironment;
      _communicator = communicator;
    }

    public void SendOthers(string title, string subject, string text)
    {
      _mainThreadEnvironment.MarshalAsync(() => { _communicator.SendOthers(title, subject, text); });
    }
  }
}
