/*
 * Declares the two parameterless events an app raises when paused and resumed.
 */
using System;

namespace Core.App
{
  public interface IApp
  {
    event Action Paused;
    event Action Resumed;
  }
}
