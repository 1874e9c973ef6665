namespace BB.Features.Restart
{
  /// <summary>
  /// What to do on restart: restart, restart and log in, or exit.
  /// </summary>
  public enum RestartMode
  {
    Restart,
    RestartAndLogin,
    Exit,
    // The game's first run (BingoBlitzGame) restarts nothing; a refused age check ends the root keeping the game's services.
    None = 3,
    KeepServices = 4,
    // BingoBlitzGame ends the app on it.
    Terminate = Exit
  }
}
