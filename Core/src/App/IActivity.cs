namespace Core.App
{
  /// <summary>
  /// The app's current Android activity.
  /// </summary>
  public interface IActivity
  {
    global::Android.App.Activity Activity { get; }
  }
}
