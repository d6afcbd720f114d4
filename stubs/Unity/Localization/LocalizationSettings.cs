// Stand-in for the Localization package's settings (UnityEngine.Localization.Settings): string and asset
// tables held in memory, filled by the host (tables are assets, not read here). A missing table or key
// gives Unity's fallback text naming them (a null asset), never an exception.
using System.Collections.Generic;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization.Settings
{
    public static class LocalizationSettings
    {
        public static LocalizedStringDatabase StringDatabase { get; private set; } = new LocalizedStringDatabase();
        public static LocalizedAssetDatabase AssetDatabase { get; private set; } = new LocalizedAssetDatabase();

        internal static void Reinitialiser()
        {
            StringDatabase = new LocalizedStringDatabase();
            AssetDatabase = new LocalizedAssetDatabase();
        }
    }

    public class LocalizedStringDatabase
    {
        private readonly Dictionary<(string, string), string> entrees = new Dictionary<(string, string), string>();

        public string GetLocalizedString(TableReference tableReference, TableEntryReference tableEntryReference)
        {
            string table = tableReference.TableCollectionName, cle = tableEntryReference.Key;
            return entrees.TryGetValue((table, cle), out string valeur) ? valeur : "No translation found for '" + cle + "' in " + table;
        }

        /// <summary>Host's part: sets the text of a key in a string table (the table is made if needed).</summary>
        public void DefinirEntree(string table, string cle, string valeur) { entrees[(table, cle)] = valeur; }
    }

    public class LocalizedAssetDatabase
    {
        private readonly Dictionary<(string, string), Object> entrees = new Dictionary<(string, string), Object>();

        public TObject GetLocalizedAsset<TObject>(TableReference tableReference, TableEntryReference tableEntryReference) where TObject : Object
        {
            return entrees.TryGetValue((tableReference.TableCollectionName, tableEntryReference.Key), out Object asset) ? asset as TObject : null;
        }

        /// <summary>Host's part: sets the asset of a key in an asset table (a VideoClip with a length, say).</summary>
        public void DefinirAsset(string table, string cle, Object asset) { entrees[(table, cle)] = asset; }
    }
}
