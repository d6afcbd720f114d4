// Stand-in for Unity's 2D physics (placeholder until written).
namespace UnityEngine
{
    public static class Physics2D
    {
        internal static void Etape() { }
        internal static void Reinitialiser() { }
    }
}
