// Stand-in for TaskEx of Microsoft.Bcl.Async, which is not served: on .NET 4.5 and later its
// Delay is Task.Delay.
namespace System.Threading.Tasks
{
    public static class TaskEx
    {
        public static Task Delay(int millisecondsDelay)
        {
            return Task.Delay(millisecondsDelay);
        }
    }
}
