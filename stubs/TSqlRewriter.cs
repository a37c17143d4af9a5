// Stand-in for SQL Server: the part of SQL Server's T-SQL dialect that the program's commands use,
// rewritten into SQLite's at execution (Entity Framework's generated SQL and raw SQL alike).
using System;
using System.Collections.Generic;
using System.Text;

namespace Garnono.Hamgamsaz.Stubs
{
    /// <summary>
    /// Rewrites T-SQL for SQLite: drops "[dbo].", turns TOP (n) into LIMIT n, N'…' into '…',
    /// scope_identity() into last_insert_rowid(), @@ROWCOUNT into changes(), "INSERT [t]" and
    /// "DELETE [t]" into "INSERT INTO [t]" and "DELETE FROM [t]", SysDateTime() into local time
    /// text, drops "(max)" lengths, separates batch statements with ';', and turns
    /// DBCC CHECKIDENT (…, RESEED, n) into a sqlite_sequence update.
    /// </summary>
    public static class TSqlRewriter
    {
        private const string LocalNow = "strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')";

        private static readonly HashSet<string> StatementStarts = new HashSet<string> { "SELECT", "INSERT", "UPDATE", "DELETE", "DBCC", "DECLARE" };

        private static readonly HashSet<string> Continuations = new HashSet<string> { "", "(", ";", "UNION", "ALL", "EXCEPT", "INTERSECT" };

        private static readonly HashSet<string> SizedTypes = new HashSet<string> { "NVARCHAR", "VARCHAR", "NCHAR", "CHAR", "VARBINARY", "BINARY" };

        /// <summary>
        /// The SQLite text of a T-SQL command.
        /// </summary>
        public static string Rewrite(string sql)
        {
            List<string> tokens = Tokenize(sql ?? "");
            StringBuilder output = new StringBuilder(sql.Length + 32);
            Stack<KeyValuePair<int, string>> limits = new Stack<KeyValuePair<int, string>>();
            int depth = 0;
            int lastEnd = 0;
            string last = "";
            bool inStatement = false;
            for (int i = 0; i < tokens.Count; i++)
            {
                string token = tokens[i];
                if (IsSpace(token))
                {
                    output.Append(token);
                    continue;
                }
                string upper = token.ToUpperInvariant();
                if (depth == 0 && inStatement && StatementStarts.Contains(upper) && (i == 0 || tokens[i - 1].Contains('\n')) && !Continuations.Contains(last))
                {
                    lastEnd = EndScope(output, limits, 0, lastEnd);
                    output.Insert(lastEnd, ";");
                }
                int next = NextIndex(tokens, i);
                string following = next < tokens.Count ? tokens[next].ToUpperInvariant() : "";
                string text = token;
                if (upper == "[DBO]" && following == ".")
                {
                    i = next;
                    continue;
                }
                else if (token.Length > 1 && upper[0] == 'N' && token[1] == '\'')
                {
                    text = token.Substring(1);
                }
                else if (upper == "TOP" && (last == "SELECT" || last == "DISTINCT") && following == "(")
                {
                    // Only TOP followed by a parenthesised count right after SELECT or DISTINCT is
                    // turned into a LIMIT; a TOP without parentheses is left as it is, and a
                    // following PERCENT or WITH TIES stays in the text, whereas SQL Server accepts
                    // all of these forms.
                    int close = Closing(tokens, next);
                    limits.Push(new KeyValuePair<int, string>(depth, Rewrite(string.Concat(tokens.GetRange(next + 1, close - next - 1)))));
                    i = close;
                    continue;
                }
                else if (upper == "SCOPE_IDENTITY")
                {
                    text = "last_insert_rowid";
                }
                else if (upper == "@@ROWCOUNT")
                {
                    // SQLite's changes() counts only the rows changed by the latest INSERT, UPDATE
                    // or DELETE, whereas SQL Server's @@ROWCOUNT also counts the rows a SELECT
                    // returned.
                    text = "changes()";
                }
                else if (upper == "SYSDATETIME" && following == "(")
                {
                    text = LocalNow;
                    i = Closing(tokens, next);
                }
                else if (SizedTypes.Contains(upper) && following == "(" && string.Equals(Next(tokens, next), "max", StringComparison.OrdinalIgnoreCase))
                {
                    i = Closing(tokens, next);
                }
                else if ((upper == "INSERT" && following != "INTO") || (upper == "DELETE" && following != "FROM"))
                {
                    text = token + (upper == "INSERT" ? " INTO" : " FROM");
                }
                else if (upper == "DBCC" && following == "CHECKIDENT")
                {
                    int close = Closing(tokens, NextIndex(tokens, next));
                    text = CheckIdent(tokens.GetRange(i, close - i + 1));
                    i = close;
                }
                else if (upper == "DBCC")
                {
                    // SQL Server runs the other DBCC commands too; this stub throws for every one
                    // but CHECKIDENT.
                    throw new NotSupportedException("The SQL Server stand-in supports only DBCC CHECKIDENT: " + sql);
                }
                else if (token == "(")
                {
                    depth++;
                }
                else if (token == ")")
                {
                    lastEnd = EndScope(output, limits, depth, lastEnd);
                    depth--;
                }
                else if (token == ";" && depth == 0)
                {
                    lastEnd = EndScope(output, limits, 0, lastEnd);
                }
                output.Append(text);
                lastEnd = output.Length;
                last = upper;
                inStatement = depth > 0 || token != ";";
            }
            EndScope(output, limits, 0, lastEnd);
            return output.ToString();
        }

        /// <summary>
        /// SQL Server's DBCC CHECKIDENT ('[t]', RESEED, n) as setting SQLite's sequence of t to n.
        /// </summary>
        private static string CheckIdent(List<string> tokens)
        {
            List<string> parts = tokens.FindAll(t => !IsSpace(t));
            bool supported = parts.Count >= 9 && parts[3].EndsWith("'", StringComparison.Ordinal)
                && string.Equals(parts[1], "CHECKIDENT", StringComparison.OrdinalIgnoreCase)
                && string.Equals(parts[5], "RESEED", StringComparison.OrdinalIgnoreCase);
            if (!supported)
            {
                // SQL Server also accepts an unquoted table name, NORESEED, or RESEED without a
                // value; this stub throws for all of those and takes only a quoted name with
                // RESEED and an explicit value.
                throw new NotSupportedException("The SQL Server stand-in supports only DBCC CHECKIDENT ('table', RESEED, value): " + string.Concat(tokens));
            }
            string name = parts[3].Substring(parts[3].IndexOf('\'') + 1).TrimEnd('\'').Replace("''", "'");
            name = name.Substring(name.LastIndexOf('.') + 1).Trim('[', ']').Replace("'", "''");
            string value = string.Concat(parts.GetRange(7, parts.Count - 8));
            return "UPDATE sqlite_sequence SET seq = " + value + " WHERE name = '" + name + "'; "
                + "INSERT INTO sqlite_sequence (name, seq) SELECT '" + name + "', " + value
                + " WHERE NOT EXISTS (SELECT 1 FROM sqlite_sequence WHERE name = '" + name + "')";
        }

        /// <summary>
        /// Writes the LIMIT of each TOP whose SELECT ends here, after the last significant token.
        /// </summary>
        private static int EndScope(StringBuilder output, Stack<KeyValuePair<int, string>> limits, int depth, int lastEnd)
        {
            while (limits.Count > 0 && limits.Peek().Key >= depth)
            {
                string limit = " LIMIT " + limits.Pop().Value;
                output.Insert(lastEnd, limit);
                lastEnd += limit.Length;
            }
            return lastEnd;
        }

        private static int NextIndex(List<string> tokens, int i)
        {
            do
            {
                i++;
            }
            while (i < tokens.Count && IsSpace(tokens[i]));
            return i;
        }

        private static string Next(List<string> tokens, int i)
        {
            int next = NextIndex(tokens, i);
            return next < tokens.Count ? tokens[next] : "";
        }

        /// <summary>
        /// The index of the ')' that closes the '(' at <paramref name="open"/>.
        /// </summary>
        private static int Closing(List<string> tokens, int open)
        {
            int depth = 0;
            for (int i = open; i < tokens.Count; i++)
            {
                depth += tokens[i] == "(" ? 1 : tokens[i] == ")" ? -1 : 0;
                if (depth == 0)
                {
                    return i;
                }
            }
            throw new FormatException("Unbalanced parentheses in: " + string.Concat(tokens));
        }

        private static bool IsSpace(string token)
        {
            return char.IsWhiteSpace(token[0]) || token.StartsWith("--", StringComparison.Ordinal) || token.StartsWith("/*", StringComparison.Ordinal);
        }

        /// <summary>
        /// Splits T-SQL into whitespace, comments, string literals, bracketed or quoted names,
        /// words and single characters.
        /// </summary>
        private static List<string> Tokenize(string sql)
        {
            List<string> tokens = new List<string>();
            int i = 0;
            while (i < sql.Length)
            {
                int start = i;
                char c = sql[i];
                char next = i + 1 < sql.Length ? sql[i + 1] : '\0';
                if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i]))
                    {
                        i++;
                    }
                }
                else if (c == '-' && next == '-')
                {
                    i = sql.IndexOf('\n', i);
                    i = i < 0 ? sql.Length : i;
                }
                else if (c == '/' && next == '*')
                {
                    i = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = i < 0 ? sql.Length : i + 2;
                }
                else if (c == '\'' || c == '"' || c == '[' || ((c == 'N' || c == 'n') && next == '\''))
                {
                    i += c == 'N' || c == 'n' ? 1 : 0;
                    char end = sql[i] == '[' ? ']' : sql[i];
                    i++;
                    while (i < sql.Length && !(sql[i] == end && (i + 1 >= sql.Length || sql[i + 1] != end)))
                    {
                        // A doubled closing character stands for itself.
                        i += sql[i] == end ? 2 : 1;
                    }
                    i = Math.Min(i + 1, sql.Length);
                }
                else if (char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$')
                {
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$'))
                    {
                        i++;
                    }
                }
                else
                {
                    i++;
                }
                tokens.Add(sql.Substring(start, i - start));
            }
            return tokens;
        }
    }
}
