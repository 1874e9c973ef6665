namespace lornerex.App;

using System.Diagnostics;

/// <summary>
/// Frames per second of a repeating action: Tick once per frame; FPS is the count of the last
/// whole second.
/// </summary>
public class bbFPS_ths
{
    private readonly object lockObj = new();
    private readonly Stopwatch sw = Stopwatch.StartNew();
    private long secondStart;
    private int counter;
    private int fps;
    private long total;

    public void Tick()
    {
        lock (lockObj)
        {
            total++;
            counter++;
            long now = sw.ElapsedMilliseconds;
            if (now - secondStart >= 1000)
            {
                fps = (int)(counter * 1000 / (now - secondStart));
                counter = 0;
                secondStart = now;
            }
        }
    }

    public int FPS { get { lock (lockObj) return fps; } }

    public long Total { get { lock (lockObj) return total; } }

    public override string ToString() => FPS.ToString();
}
