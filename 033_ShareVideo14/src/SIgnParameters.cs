/*
 * Mutable pair of integers passed to a SignDelegate callback.
 */
namespace ShareVideo14
{
    public class SignParameters
    {
        public int X { get; set; }
        public int Y { get; set; }
    }
}
