// Stand-in for the publisher's SDK (filler code put into builds). Does nothing; no network.
public class GarbageCodeInterface
{
    public static GarbageCodeInterface Instance { get; } = new GarbageCodeInterface();

    public void Next() { }
}
