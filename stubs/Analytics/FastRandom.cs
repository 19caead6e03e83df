// Stand-in for the FastRandom generator: a System.Random with a fixed seed, so runs repeat.
public class FastRandom : System.Random
{
    public FastRandom() : base(12345)
    {
    }
}
