// Stand-in for SQL Server, written from this project's calls: runs the T-SQL it receives on SQLite
// after the plainest translation (statements end with ';'), and keeps CREATE PROCEDURE scripts to run them.
namespace SqlServerStandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Mono.Data.Sqlite;

    /// <summary>An error with SQL Server's number and text.</summary>
    public class SqlError : Exception
    {
        public readonly int Number;

        public SqlError(int number, string message) : base(message) { Number = number; }
    }

    internal class Engine
    {
        private const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private readonly SqliteConnection _Db;

        public Engine(string file)
        {
            _Db = new SqliteConnection("Data Source=" + file);
            _Db.Open();
            new SqliteCommand("CREATE TABLE IF NOT EXISTS StandInProcedures (Name TEXT PRIMARY KEY COLLATE NOCASE, Text TEXT)", _Db).ExecuteNonQuery();
        }

        public void Close() { _Db.Close(); }

        /// <summary>Runs a batch (or a procedure body when inProc) and writes its tokens; returns the RETURN value.</summary>
        public int Run(string text, Dictionary<string, object> pars, BinaryWriter w, bool inProc)
        {
            var m = Regex.Match(text, @"^(\s*--[^\n]*\n)*\s*CREATE\s+PROC(EDURE)?\s+([\w.\[\]]+)", I);
            if (m.Success)
            {
                // The body is not checked, and a second CREATE for the same name fails on the
                // primary key, not with SQL Server's error 2714.
                Exec("INSERT INTO StandInProcedures VALUES (@n, @t)", new Dictionary<string, object> { { "@n", Name(m.Groups[3].Value) }, { "@t", text } });
                return 0;
            }
            bool fmtOnly = false, noCount = false;
            // SET options are taken out of the whole batch before any statement runs and hold only
            // for this call, unlike SQL Server, where they take effect in statement order.
            text = Regex.Replace(text, @"\bSET\s+(\w+)\s+(ON|OFF)\b\s*;?", s =>
            {
                bool on = s.Groups[2].Value.ToUpperInvariant() == "ON";
                string option = s.Groups[1].Value.ToUpperInvariant();
                // SET FMTONLY OFF never clears an earlier ON here, unlike SQL Server.
                if (option == "FMTONLY") fmtOnly |= on;
                if (option == "NOCOUNT") noCount = on;
                return " ";
            }, RegexOptions.IgnoreCase);
            byte done = inProc ? (byte)0xFF : (byte)0xFD;
            foreach (string statement in Split(text))
            {
                var r = Regex.Match(statement, @"^RETURN\b(.*)$", I);
                if (r.Success)
                {
                    object v = Scalar("SELECT " + r.Groups[1].Value, pars);
                    return v is DBNull ? 0 : Convert.ToInt32(v);
                }
                if (fmtOnly && !Regex.IsMatch(statement, @"^SELECT\b", I))
                {
                    continue;
                }
                using (var reader = Command(Translate(statement), pars).ExecuteReader())
                {
                    if (reader.FieldCount > 0)
                    {
                        var rows = new List<object[]>();
                        var types = Enumerable.Range(0, reader.FieldCount).Select(reader.GetDataTypeName).ToArray();
                        while (!fmtOnly && reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            rows.Add(row);
                        }
                        Tds.Result(w, Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray(), types, rows);
                        Tds.Done(w, done, 0x11, 0xC1, rows.Count);
                    }
                    else if (!noCount && Regex.IsMatch(statement, @"^(--[^\n]*\n\s*)*(INSERT|UPDATE|DELETE)\b", I))
                    {
                        reader.Close();
                        Tds.Done(w, done, 0x11, 0, reader.RecordsAffected);
                    }
                }
            }
            return 0;
        }

        /// <summary>Runs a stored procedure that a CREATE PROCEDURE script stored.</summary>
        public void Call(string name, Dictionary<string, object> args, BinaryWriter w)
        {
            name = Name(name);
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                // The @params declaration is not read; every argument, @stmt included, is bound as
                // a parameter.
                Tds.ReturnStatus(w, Run((string)args["@stmt"], args, w, true));
                return;
            }
            var text = Scalar("SELECT Text FROM StandInProcedures WHERE Name = @n", new Dictionary<string, object> { { "@n", name } }) as string;
            if (text == null)
            {
                throw new SqlError(2812, "Could not find stored procedure '" + name + "'.");
            }
            var m = Regex.Match(text, @"^(\s*--[^\n]*\n)*\s*CREATE\s+PROC(EDURE)?\s+\S+(.*?)\bAS\b(.*)$", I);
            var pars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (Match p in Regex.Matches(m.Groups[3].Value, @"(@\w+)\s+\w+(\s*\([^)]*\))?(\s*=\s*('[^']*'|[-\w.]+))?"))
            {
                string key = p.Groups[1].Value;
                object value;
                if (!args.TryGetValue(key, out value))
                {
                    if (!p.Groups[3].Success)
                    {
                        throw new SqlError(201, "Procedure or function '" + name + "' expects parameter '" + key + "', which was not supplied.");
                    }
                    value = Scalar("SELECT " + p.Groups[4].Value, null);
                }
                pars[key] = value;
            }
            string body = Regex.Replace(m.Groups[4].Value, @"^\s*BEGIN\b(.*)\bEND\s*;?\s*$", "$1", I);
            Tds.ReturnStatus(w, Run(body, pars, w, true));
        }

        /// <summary>SQL Server's error for a SQLite error.</summary>
        public static SqlError Error(Exception e)
        {
            var m = Regex.Match(e.Message, @"no such table: (\w+\.)?(\w+)");
            // Only missing tables get a SQL Server number (208); every other SQLite error becomes
            // 50000 with SQLite's text.
            return e as SqlError ?? (m.Success ? new SqlError(208, "Invalid object name '" + m.Groups[2].Value + "'.") : new SqlError(50000, Regex.Replace(e.Message, @"^SQLite error\s*", "")));
        }

        public void Exec(string sql, Dictionary<string, object> pars = null)
        {
            Command(sql, pars).ExecuteNonQuery();
        }

        private object Scalar(string sql, Dictionary<string, object> pars)
        {
            return Command(Translate(sql), pars).ExecuteScalar() ?? DBNull.Value;
        }

        private SqliteCommand Command(string sql, Dictionary<string, object> pars)
        {
            var command = new SqliteCommand(sql, _Db);
            foreach (var p in pars ?? new Dictionary<string, object>())
            {
                object v = p.Value ?? DBNull.Value;
                // Decimals reach SQLite as double, so they can lose precision that SQL Server's
                // decimal keeps.
                command.Parameters.AddWithValue(p.Key, v is decimal ? (double)(decimal)v : v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.fff") : v);
            }
            return command;
        }

        private static string Name(string name)
        {
            // Schema and database parts are dropped, so procedures in different schemas share one
            // name, unlike SQL Server.
            return name.Split('.').Last().Trim('[', ']');
        }

        /// <summary>The T-SQL this project and its tests send, in SQLite's words.</summary>
        private static string Translate(string sql)
        {
            sql = Regex.Replace(sql, @"\[dbo\]\.|\bdbo\.", "", I);
            sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", "INTEGER", I);
            sql = Regex.Replace(sql, @"\(\s*max\s*\)", "", I);
            sql = Regex.Replace(sql, @"SCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY", "last_insert_rowid()", I);
            return Regex.Replace(sql, @"\bN'", "'");
        }

        /// <summary>Splits on ';' outside quotes.</summary>
        private static IEnumerable<string> Split(string text)
        {
            int start = 0;
            bool quoted = false;
            for (int i = 0; i <= text.Length; i++)
            {
                if (i < text.Length && text[i] == '\'')
                {
                    quoted = !quoted;
                }
                else if (i == text.Length || (text[i] == ';' && !quoted))
                {
                    string s = text.Substring(start, i - start).Trim();
                    if (s.Length > 0)
                    {
                        yield return s;
                    }
                    start = i + 1;
                }
            }
        }
    }
}
