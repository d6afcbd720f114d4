// Stand-in for the Localization package (placeholder until written).
namespace UnityEngine.Localization.Settings
{
    public static class LocalizationSettings
    {
        internal static void Reinitialiser() { }
    }
}
