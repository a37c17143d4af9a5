// Stand-in for SQL Server: the data reader that System.Data.SqlClient.SqlDataReader would be.
// SQLite gives back only long, double, string or blob; this gives the CLR types Entity Framework
// expects of SQL Server (int, short, byte, bool, float, DateTime, decimal…).
using System;
using System.Collections;
using System.Data.Common;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace Garnono.Hamgamsaz.Stubs
{
    /// <summary>
    /// Wraps a SQLite reader and converts each value to its expected type: the command tree's
    /// when Entity Framework wrote the command, else the column's declared SQL Server type.
    /// </summary>
    public sealed class StandInDataReader : DbDataReader
    {
        private readonly SqliteDataReader inner;
        private readonly Type[] resultTypes;
        private readonly DbConnection closeWith;

        internal StandInDataReader(SqliteDataReader inner, Type[] resultTypes, DbConnection closeWith)
        {
            this.inner = inner;
            this.resultTypes = resultTypes;
            this.closeWith = closeWith;
        }

        /// <inheritdoc />
        public override int FieldCount => inner.FieldCount;

        /// <inheritdoc />
        public override bool HasRows => inner.HasRows;

        /// <inheritdoc />
        public override bool IsClosed => inner.IsClosed;

        /// <inheritdoc />
        public override int RecordsAffected => inner.RecordsAffected;

        /// <inheritdoc />
        public override int Depth => 0;

        /// <inheritdoc />
        public override object this[int ordinal] => GetValue(ordinal);

        /// <inheritdoc />
        public override object this[string name] => GetValue(GetOrdinal(name));

        /// <inheritdoc />
        public override bool Read() => inner.Read();

        /// <inheritdoc />
        public override bool NextResult() => inner.NextResult();

        /// <inheritdoc />
        public override string GetName(int ordinal) => inner.GetName(ordinal);

        /// <inheritdoc />
        public override int GetOrdinal(string name) => inner.GetOrdinal(name);

        /// <inheritdoc />
        public override string GetDataTypeName(int ordinal) => inner.GetDataTypeName(ordinal);

        /// <inheritdoc />
        public override Type GetFieldType(int ordinal) => ExpectedType(ordinal) ?? inner.GetFieldType(ordinal);

        /// <inheritdoc />
        public override bool IsDBNull(int ordinal) => inner.IsDBNull(ordinal);

        /// <summary>
        /// The value converted to its expected type, or DBNull.
        /// </summary>
        public override object GetValue(int ordinal)
        {
            if (inner.IsDBNull(ordinal))
            {
                return DBNull.Value;
            }
            object value = inner.GetValue(ordinal);
            Type type = ExpectedType(ordinal);
            return type == null ? value : To(value, type);
        }

        /// <inheritdoc />
        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
            {
                values[i] = GetValue(i);
            }
            return count;
        }

        /// <inheritdoc />
        public override bool GetBoolean(int ordinal) => Get<bool>(ordinal);

        /// <inheritdoc />
        public override byte GetByte(int ordinal) => Get<byte>(ordinal);

        /// <inheritdoc />
        public override char GetChar(int ordinal) => Get<char>(ordinal);

        /// <inheritdoc />
        public override DateTime GetDateTime(int ordinal) => Get<DateTime>(ordinal);

        /// <inheritdoc />
        public override decimal GetDecimal(int ordinal) => Get<decimal>(ordinal);

        /// <inheritdoc />
        public override double GetDouble(int ordinal) => Get<double>(ordinal);

        /// <inheritdoc />
        public override float GetFloat(int ordinal) => Get<float>(ordinal);

        /// <inheritdoc />
        public override Guid GetGuid(int ordinal) => Get<Guid>(ordinal);

        /// <inheritdoc />
        public override short GetInt16(int ordinal) => Get<short>(ordinal);

        /// <inheritdoc />
        public override int GetInt32(int ordinal) => Get<int>(ordinal);

        /// <inheritdoc />
        public override long GetInt64(int ordinal) => Get<long>(ordinal);

        /// <inheritdoc />
        public override string GetString(int ordinal) => Get<string>(ordinal);

        /// <inheritdoc />
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) => inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length);

        /// <inheritdoc />
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) => inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length);

        /// <inheritdoc />
        public override IEnumerator GetEnumerator() => new DbEnumerator(this);

        /// <summary>
        /// Closes the SQLite reader (and the connection, when the command asked for that).
        /// </summary>
        public override void Close()
        {
            inner.Close();
            closeWith?.Close();
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Close();
                inner.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Converts a SQLite value (long, double, string or blob) to the given type.
        /// </summary>
        internal static object To(object value, Type type)
        {
            if (value == null || value is DBNull || type.IsInstanceOfType(value))
            {
                return value;
            }
            CultureInfo invariant = CultureInfo.InvariantCulture;
            string text = value as string;
            if (type == typeof(bool))
            {
                return text != null ? (bool.TryParse(text, out bool flag) ? flag : Convert.ToDouble(text, invariant) != 0) : Convert.ToDouble(value, invariant) != 0;
            }
            if (type == typeof(DateTime))
            {
                return DateTime.Parse(text, invariant);
            }
            if (type == typeof(decimal) && value is double real)
            {
                return (decimal)real;
            }
            return Convert.ChangeType(value, type, invariant);
        }

        private T Get<T>(int ordinal)
        {
            object value = GetValue(ordinal);
            return value is T typed ? typed : (T)To(value, typeof(T));
        }

        private Type ExpectedType(int ordinal)
        {
            if (resultTypes != null && resultTypes.Length == inner.FieldCount)
            {
                return resultTypes[ordinal];
            }
            return DeclaredType(inner.GetDataTypeName(ordinal));
        }

        /// <summary>
        /// The CLR type of a SQL Server type name, for columns of raw SQL; null keeps SQLite's own.
        /// </summary>
        private static Type DeclaredType(string declared)
        {
            string name = (declared ?? "").ToLowerInvariant();
            int parenthesis = name.IndexOf('(');
            name = (parenthesis >= 0 ? name.Substring(0, parenthesis) : name).Trim();
            switch (name)
            {
                case "int":
                    return typeof(int);
                case "smallint":
                    return typeof(short);
                case "tinyint":
                    return typeof(byte);
                case "bit":
                    return typeof(bool);
                case "float":
                    return typeof(double);
                case "decimal":
                    return typeof(decimal);
                case "datetime":
                    return typeof(DateTime);
                default:
                    return null;
            }
        }
    }
}
