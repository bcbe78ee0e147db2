// Part of the SQL Server stand-in: one SQLite database file per catalog, attached as schema dbo,
// and the few T-SQL forms that SQLite lacks translated to its own.
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

class ResultSet
{
    public string[] Names;
    public string[] DeclaredTypes;
    public List<object[]> Rows = new List<object[]>();
}

class Catalog
{
    static readonly Dictionary<string, Catalog> open = new Dictionary<string, Catalog>(StringComparer.OrdinalIgnoreCase);
    readonly SqliteConnection connection = new SqliteConnection("Data Source=:memory:");

    public static Catalog Open(string name, string dataFolder, IEnumerable<string> scripts)
    {
        lock (open)
        {
            if (!open.TryGetValue(name, out var catalog))
                open[name] = catalog = new Catalog(Path.Combine(dataFolder, name + ".db"), scripts);
            return catalog;
        }
    }

    Catalog(string file, IEnumerable<string> scripts)
    {
        bool isNew = !File.Exists(file);
        connection.Open();
        Execute("ATTACH DATABASE @file AS dbo", new Dictionary<string, object> { ["@file"] = file }, out _);
        if (isNew)
            foreach (string script in scripts)
                Execute(File.ReadAllText(script), new Dictionary<string, object>(), out _);
    }

    // ISNULL(a, b) becomes IFNULL(a, b) and + becomes ||, outside string literals and quoted
    // names: the program's SQL uses + only to join strings.
    public static string Translate(string sql)
    {
        string[] parts = Regex.Split(sql, @"('(?:[^']|'')*'|\[[^\]]*\]|""[^""]*"")");
        for (int i = 0; i < parts.Length; i += 2)
            parts[i] = Regex.Replace(parts[i], @"\bISNULL\s*\(", "IFNULL(", RegexOptions.IgnoreCase).Replace("+", "||");
        return string.Concat(parts);
    }

    /// <summary>
    /// All sessions on a catalog share this one SQLite connection, and the lock runs their commands
    /// one at a time, whereas SQL Server gives each connection its own session and runs them
    /// concurrently.
    /// </summary>
    public List<ResultSet> Execute(string sql, Dictionary<string, object> parameters, out int recordsAffected)
    {
        lock (connection)
        {
            using var command = connection.CreateCommand();
            command.CommandText = Translate(sql);
            foreach (var parameter in parameters)
                command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
            using var reader = command.ExecuteReader();
            var results = new List<ResultSet>();
            do
            {
                if (reader.FieldCount == 0)
                    continue;
                var result = new ResultSet { Names = new string[reader.FieldCount], DeclaredTypes = new string[reader.FieldCount] };
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    result.Names[i] = reader.GetName(i);
                    result.DeclaredTypes[i] = reader.GetDataTypeName(i).ToLowerInvariant();
                }
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    result.Rows.Add(row);
                }
                results.Add(result);
            } while (reader.NextResult());
            recordsAffected = reader.RecordsAffected;
            return results;
        }
    }
}
