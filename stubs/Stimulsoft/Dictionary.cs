// Stand-in for Stimulsoft Reports (Stimulsoft.Report.Dictionary): only the members that report calls.
using System.Data;

namespace Stimulsoft.Report.Dictionary
{
    public enum StiSelectionMode { First, FromVariable, Nothing }

    public enum StiVariableSortDirection { None, Asc, Desc }

    public enum StiItemsInitializationType { Items, Columns }

    public class StiDialogInfo
    {
        public StiVariableSortDirection SortDirection;
        public string[] Keys = new string[] { };
        public string[] Values = new string[] { };
        public bool AllowUserValues;
        public StiItemsInitializationType ItemsInitializationType;
        public string KeysColumn = "";
        public string ValuesColumn = "";
    }

    public class StiVariable
    {
        public string Name { get; set; }
        public string Alias { get; set; }
        public string Description { get; set; }
        public Type Type { get; set; }
        public string Value { get; set; } = "";
        public bool RequestFromUser { get; set; }
        public StiSelectionMode Selection { get; set; }
        public StiDialogInfo DialogInfo { get; } = new StiDialogInfo();

        // What the report reads: Value, or the first key of the dialog where the variable selects one
        public string GetValue()
        {
            if (Selection == StiSelectionMode.FromVariable || DialogInfo.Keys.Length == 0)
                return Value;
            return DialogInfo.Keys[0];
        }
    }

    public class StiVariablesCollection : List<StiVariable>
    {
        public StiVariable this[string name] => Find(v => v.Name == name);
    }

    // The registered data, by name
    public class StiDatabaseCollection : Dictionary<string, DataSet> { }

    public class StiDictionary
    {
        public StiDatabaseCollection Databases { get; } = new StiDatabaseCollection();
        public StiVariablesCollection Variables { get; } = new StiVariablesCollection();

        /// <summary>
        /// Does nothing here, unlike Stimulsoft, where it brings the dictionary in line with the
        /// registered data.
        /// </summary>
        public void Synchronize() { }
    }

    // The functions that templates may call: by name, the type that holds them
    public static class StiFunctions
    {
        private static readonly Dictionary<string, Type> Functions = new Dictionary<string, Type>();

        public static void AddFunction(string category, string group, string functionName, string description, Type typeOfFunction,
            Type returnType, string returnDescription, Type[] argumentTypes, string[] argumentNames, string[] argumentDescriptions)
        {
            // Keeps only the name and the type; Stimulsoft also records the category, descriptions
            // and argument details shown in the designer.
            Functions[functionName] = typeOfFunction;
        }

        public static void RemoveFunction(string functionName)
        {
            Functions.Remove(functionName);
        }

        public static Type GetFunctionType(string functionName)
        {
            return Functions.TryGetValue(functionName, out Type type) ? type : null;
        }
    }
}
