/*
 * Keeps a clock in step with a server: init stores a server timestamp in milliseconds along with
 * the local UTC moment, and later reads add the local time elapsed since then, returning whole
 * seconds.
 */
using System;
public class TimeManager
{
    static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    
    static DateTime local_time = DateTime.UtcNow;
    static long server_time = -1;
    static int server_speed = 1;
    //time是毫秒
    static public void init(long _server_time, int speed=1)
    {
        server_time = _server_time;
        local_time = DateTime.UtcNow;
        server_speed = speed;
    }
    
    static public long now()
    {
        TimeSpan delta = DateTime.UtcNow - local_time;
        // Elapsed local milliseconds are multiplied by the speed factor; e.g. init(1000000, 2)
        // then 1.5 s later gives 1000000 + 1500*2 = 1003000, which integer division turns into
        // 1003.
        long result = server_time + (long)delta.TotalMilliseconds*server_speed;
        return result/1000;
    }
    
    static public long realTimeNow()
    {
        TimeSpan delta = DateTime.UtcNow - local_time;
        long result = server_time + (long)delta.TotalMilliseconds;
        return result/1000;
    }
    
    static public DateTime convert(long _time)
    {
        return Epoch.AddSeconds(_time).ToLocalTime();
    }
}
