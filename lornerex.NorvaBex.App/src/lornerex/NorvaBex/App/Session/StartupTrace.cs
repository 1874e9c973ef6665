using lornerex.NorvaBex.App.Licensing;

namespace lornerex.NorvaBex.App;

/// <summary>
/// Marks the steps of the login window's start in the order given to <see cref="Begin"/>
/// (winLogin: layout 2, initialized 5, login data 1, login 8), through <see cref="IntegrityGuard"/>.
/// </summary>
internal static class StartupTrace
{
  internal static void Begin( int[] sequence ) => IntegrityGuard.Arm( sequence );

  internal static void LayoutCreated() => IntegrityGuard.Checkpoint2();

  internal static void Initialized() => IntegrityGuard.Checkpoint5();

  internal static void LoginDataReady() => IntegrityGuard.Checkpoint1();

  internal static void LoginStarted() => IntegrityGuard.Checkpoint8();
}
