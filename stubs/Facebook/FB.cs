// Stand-in for the Facebook SDK for Unity (Facebook.Unity): nothing of it is called; the game only
// imports the namespace, so one empty type keeps it in existence.
namespace Facebook.Unity
{
    public static class FB
    {
    }
}
