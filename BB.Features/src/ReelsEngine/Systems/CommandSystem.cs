/*
 * Defers reel commands to this system's own Update. The public command methods only enqueue a
 * closure over their arguments. Update runs the queue in FIFO order against the AcceleratingSystem
 * and BrakingSystem set through the properties, which must be assigned before a queued command
 * runs.
 */
using System;
using Monosyne;
using Monosyne.Entities;
using System.Collections.Generic;

namespace BB.Features.ReelsEngine.Systems
{
  public class CommandSystem : AbstractSystem, IBrakingSystemAware, IAcceleratingSystemAware
  {
    private readonly Queue<Action> _routineQueue;
    private BrakingSystem _brakingSystem;
    private AcceleratingSystem _acceleratingSystem;

    public CommandSystem(Engine engine) : base(engine)
    {
      _routineQueue = new Queue<Action>();
    }

    public AcceleratingSystem AcceleratingSystem
    {
      get => _acceleratingSystem;
      set => _acceleratingSystem = value;
    }

    public BrakingSystem BrakingSystem
    {
      get => _brakingSystem;
      set => _brakingSystem = value;
    }

    public override void Update(GameTime time)
    {
      // The queue is drained until empty, so a routine that enqueues another has it run in the
      // same Update.
      while (_routineQueue.Count > 0)
      {
        var action = _routineQueue.Dequeue();
        action();
      }
    }

    public void Start(int reel, Vector2D velocity, float time)
    {
      void Action()
      {
        _acceleratingSystem.StartReel(reel, velocity, time);
      }

      Enqueue(Action);
    }

    public void StartEntity(int reel, int line, Vector2D velocity, float time)
    {
      void Action()
      {
        _acceleratingSystem.StartEntity(reel, line, velocity, time);
      }

      Enqueue(Action);
    }

    public void ChangeVelocity(int reel, Vector2D velocity, float time)
    {
      void Action()
      {
        _acceleratingSystem.AccelerateReel(reel, velocity, time);
      }

      Enqueue(Action);
    }

    public void Stop(int reel)
    {
      void Action()
      {
        _brakingSystem.StopReel(reel);
      }

      Enqueue(Action);
    }

    public void StopEntity(int reel, int line)
    {
      void Action()
      {
        _brakingSystem.StopEntity(reel, line);
      }

      Enqueue(Action);
    }

    /// <summary>
    /// Arbitrary routines share the queue, so they run in order with the reel commands.
    /// </summary>
    public void Execute(Action routine)
    {
      Enqueue(routine);
    }

    protected void Enqueue(Action action)
    {
      _routineQueue.Enqueue(action);
    }
  }
}
