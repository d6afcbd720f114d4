// Stand-in for the Localization package's table references (UnityEngine.Localization.Tables), made from a
// table name and a key name as the scripts give them. The package's other namespaces that the scripts'
// using lines name (UnityEngine.Localization, .Metadata) hold one type each so that they exist.
namespace UnityEngine.Localization.Tables
{
    public struct TableReference
    {
        public string TableCollectionName { get; private set; }

        public static implicit operator TableReference(string tableCollectionName) { return new TableReference { TableCollectionName = tableCollectionName }; }
    }

    public struct TableEntryReference
    {
        public string Key { get; private set; }

        public static implicit operator TableEntryReference(string key) { return new TableEntryReference { Key = key }; }
    }
}

namespace UnityEngine.Localization
{
    public class Locale : ScriptableObject { }
}

namespace UnityEngine.Localization.Metadata
{
    public interface IMetadata { }
}
