namespace BB.Features.Restart
{
  /// <summary>
  /// What to do on restart: restart, restart and log in, or exit.
  /// </summary>
  public enum RestartMode
  {
    Restart,
    RestartAndLogin,
    Exit
  }
}
