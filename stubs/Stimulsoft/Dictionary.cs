// Stand-in for Stimulsoft.Report.Dictionary (Stimulsoft Reports): the report dictionary with its
// databases, data sources and variables, and the registry of functions that templates may call.
namespace Stimulsoft.Report.Dictionary
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;

    public class StiDatabase
    {
        public StiDatabase(string name)
        {
            this.Name = name;
        }

        public string Name { get; set; }
    }

    /// <summary>A SQL Server connection that the report's SQL data sources query.</summary>
    public class StiSqlDatabase : StiDatabase
    {
        public StiSqlDatabase(string name, string connectionString)
            : base(name)
        {
            this.ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }
    }

    /// <summary>
    /// A named table of the report: either data registered by the program (RegData) or a SQL
    /// query run against the database of that name when the report renders.
    /// </summary>
    public class StiDataSource
    {
        public string Name { get; set; }

        public string DatabaseName { get; set; }

        public string Sql { get; set; }

        public DataTable Table { get; set; }
    }

    public class StiVariable
    {
        public StiVariable(string name, Type type, object value)
        {
            this.Name = name;
            this.Type = type;
            this.ValueObject = value;
        }

        public string Name { get; set; }

        public Type Type { get; set; }

        public object ValueObject { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
    }

    public class StiDatabaseCollection : List<StiDatabase>
    {
    }

    public class StiVariablesCollection : List<StiVariable>
    {
        public StiVariable this[string name]
        {
            get { return this.FirstOrDefault(x => x.Name == name); }
        }
    }

    public class StiDictionary
    {
        public StiDictionary()
        {
            this.Databases = new StiDatabaseCollection();
            this.Variables = new StiVariablesCollection();
            this.DataSources = new List<StiDataSource>();
            this.Data = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);
        }

        public StiDatabaseCollection Databases { get; private set; }

        public StiVariablesCollection Variables { get; private set; }

        public List<StiDataSource> DataSources { get; private set; }

        /// <summary>Data registered through StiReport.RegData, by name.</summary>
        internal Dictionary<string, DataTable> Data { get; private set; }

        /// <summary>Adds a data source for each registered table the dictionary does not hold yet.</summary>
        public void Synchronize()
        {
            foreach (var pair in this.Data)
            {
                var source = this.DataSources.FirstOrDefault(x => string.Equals(x.Name, pair.Key, StringComparison.OrdinalIgnoreCase));
                if (source == null)
                {
                    this.DataSources.Add(new StiDataSource { Name = pair.Key, Table = pair.Value });
                }
                else
                {
                    source.Table = pair.Value;
                }
            }
        }

        /// <summary>
        /// Rows of the named source: registered data first, else its SQL run now. A {Name} in the
        /// SQL becomes the parameter @Name with that variable's value.
        /// </summary>
        internal DataTable GetTable(string name)
        {
            DataTable table;
            if (this.Data.TryGetValue(name, out table))
            {
                return table;
            }

            var source = this.DataSources.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
            if (source == null)
            {
                return null;
            }

            if (source.Table == null && !string.IsNullOrWhiteSpace(source.Sql))
            {
                var database = this.Databases.OfType<StiSqlDatabase>().FirstOrDefault(x => x.Name == source.DatabaseName)
                    ?? this.Databases.OfType<StiSqlDatabase>().FirstOrDefault();
                if (database == null)
                {
                    throw new InvalidOperationException("No database for the data source " + name);
                }

                var command = new SqlCommand();
                command.CommandText = Regex.Replace(source.Sql, @"\{(\w+)\}", m =>
                {
                    var variable = this.Variables[m.Groups[1].Value];
                    if (variable == null)
                    {
                        return m.Value;
                    }

                    if (!command.Parameters.Contains("@" + variable.Name))
                    {
                        command.Parameters.AddWithValue("@" + variable.Name, variable.ValueObject ?? DBNull.Value);
                    }

                    return "@" + variable.Name;
                });
                source.Table = new DataTable(name);
                using (var connection = new SqlConnection(database.ConnectionString))
                using (var adapter = new SqlDataAdapter(command))
                {
                    command.Connection = connection;
                    adapter.Fill(source.Table);
                }
            }

            return source.Table;
        }
    }

    /// <summary>Functions that report expressions may call by name.</summary>
    public static class StiFunctions
    {
        private static readonly Dictionary<string, MethodInfo> functions = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);

        public static void AddFunction(string category, string functionName, string description, Type typeOfFunction,
            Type returnType, string returnDescription, Type[] argumentTypes, string[] argumentNames, string[] argumentDescriptions)
        {
            var method = typeOfFunction.GetMethod(functionName, BindingFlags.Public | BindingFlags.Static, null, argumentTypes, null);
            if (method == null)
            {
                throw new ArgumentException("No public static method " + functionName + " on " + typeOfFunction.FullName);
            }

            functions[functionName] = method;
        }

        internal static MethodInfo Get(string name)
        {
            MethodInfo method;
            return functions.TryGetValue(name, out method) ? method : null;
        }
    }
}
