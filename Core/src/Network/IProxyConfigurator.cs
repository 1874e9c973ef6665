namespace Core.Network
{
  /// <summary>
  /// Makes the app's HTTP traffic follow the system proxy where the platform supports it.
  /// </summary>
  public interface IProxyConfigurator
  {
    bool IsProxySupported { get; }
    void UseSystemProxy();
  }
}
