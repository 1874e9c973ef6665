/*
 * Collects timing and count statistics for diagnostics. uiStatwatch_ths takes the milliseconds
 * between Begin and End, or any sampled value through Tick. Whenever more than five seconds have
 * passed, it publishes a rounded average, minimum, maximum and per-second sample rate, then starts
 * a new window. uiDiag keeps a signed count per type, changed by increment and decrement calls.
 */
using System.Diagnostics;


namespace lornerex.App.UI;



internal class uiStatwatch_ths
{
    private readonly object          lockObj = new();
    private readonly Stopwatch       sw      = new();
    
    /// <summary>
    /// These are the window accumulators: counter counts samples, and avg holds their running sum
    /// until it is divided when the window is published.
    /// </summary>
    private double  counter = 0;
    private double  avg     = 0;
    private double  min     = 0;
    private double  max     = 0;
    
    /// <summary>
    /// These are the published values, read by ToString and FPS under the lock.
    /// </summary>
    private double  resultAvg = 0;
    private double  resultFPS = 0;
    private double  resultMin = 0;
    private double  resultMax = 0;
    
    private long    lastTickElapsed = 0;
    private long    lastElapsed = 0;
    
    private readonly string name    = "UNK";


    public override string ToString()
    {
        lock(lockObj)
        {
            return $"{name} : AVG={resultAvg}; MIN={resultMin}; MAX={resultMax}; FPS={resultFPS}";
        }
    }
    

    public double FPS
    {
        get
        {
            lock(lockObj)
            {
                return resultFPS;
            }
        }
    }

    

    public uiStatwatch_ths(string name)
    {
        this.name = name;
    }




    private void Reset()
    {
        min     = double.MaxValue;
        max     = double.MinValue;
        
        avg     = 0;
        counter = 0;
    }



    /// <summary>
    /// Example: 300 samples over a 5010 ms window publish FPS = 300 / 5010 * 1000 = 59.88, rounded
    /// to 59.9, and AVG as the sum divided by 300. The window is checked after the value is added,
    /// so the sample that crosses five seconds counts in the window it closes.
    /// </summary>
    public void Tick(double value)
    {
        lock(lockObj)
        {
            if(!sw.IsRunning)
            {
                sw.Start();
                lastTickElapsed = 0;
            }

            if(value < min)
            {
                min = value;
            }
            
            if(value > max)
            {
                max = value;
            }
            
            avg += value;
            counter++;
            
            long    el = sw.ElapsedMilliseconds;
            long    delta = el - lastTickElapsed;

            
            if(delta > 5000 && counter > 0)
            {
                lastTickElapsed = el;
                
                resultAvg = Math.Round(avg / counter);
                resultFPS = Math.Round(((counter / delta) * 1000), 1);
                resultMin = Math.Round(min);
                resultMax = Math.Round(max);

                
                Reset();
            }
        }
    }






    /// <summary>
    /// Begin must come before End; End times the span since the latest Begin and passes it to Tick
    /// as one sample.
    /// </summary>
    public void Begin()
    {
        lock(lockObj)
        {
            if(!sw.IsRunning)
            {
                Reset();
                sw.Start();
            }

            lastElapsed = sw.ElapsedMilliseconds;
        }
    }



    public void End()
    {
        lock(lockObj)
        {
            long    el = sw.ElapsedMilliseconds;

            long    delta = el - lastElapsed;

            // Tick takes lockObj again while it is already held; Monitor locks are reentrant, so
            // this does not block.
            Tick(delta);
        }
    }









    private static readonly object  lockStat = new();
}








internal static class uiDiag
{
    private static readonly object                      lockObj = new();
    private static readonly Dictionary<Type, long>      counter = new();


    
    public static void IncInstance(Type instanceType)
    {
        lock(lockObj)
        {
            if(counter.ContainsKey(instanceType))
            {
                counter[instanceType]++;
            }
            else
            {
                counter.Add(instanceType, 1);
            }
        }
    }


    /// <summary>
    /// Decrementing a type that was never counted adds it at -1, so a count can go negative.
    /// </summary>
    public static void DecInstance(Type instanceType)
    {
        lock(lockObj)
        {
            if(counter.ContainsKey(instanceType))
            {
                counter[instanceType]--;
            }
            else
            {
                counter.Add(instanceType, -1);
            }
        }
    }




    public static void Info()
    {
        lock(lockObj)
        {
            GC.Collect();
            
            foreach(KeyValuePair<Type, long> e in counter)
            {
            }
        }
    }
}
