/*
 * Converts between SQL Server type names and SqlDataType values through two lookup tables, and
 * turns SqlGridDensity values into the keywords LOW, MEDIUM and HIGH. Each table is filled on the
 * first call that needs it, under a lock on that table, and after that it is only read, so callers
 * need no setup call. The two tables are not exact inverses: both "rowversion" and "timestamp"
 * parse to TimeStamp, but TimeStamp converts back only to "timestamp".
 */
using System;
using System.Collections.Generic;

namespace Devart.DbEntities.SQLServer {
	public static class SqlNameConverter {
		/// <summary>
		/// Keys are all lowercase, which is why DataTypeFromString lowercases its input before the
		/// lookup.
		/// </summary>
		static Dictionary<string, SqlDataType> _ms_DataTypes_ = new Dictionary<string, SqlDataType>();
		static Dictionary<SqlDataType, string> _ms_Values_ = new Dictionary<SqlDataType, string>();
		/// <summary>
		/// Volatile, so a thread that reads true also sees the table entries written before the
		/// flag was set.
		/// </summary>
		static volatile bool _ms_DataTypesFilled_;
		static volatile bool _ms_ValuesFilled_;

		static void Initialize_DataTypes() {
			// The flag, set once the table is filled, is checked before taking the lock so that
			// lookups after that skip locking. The count is checked inside the lock so that a
			// second caller does not add the same keys and get an exception from Add.
			if (_ms_DataTypesFilled_)
				return;
			lock (_ms_DataTypes_) {
				if (_ms_DataTypes_.Count != 0)
					return;
				_ms_DataTypes_.Add("bigint", SqlDataType.BigInt);
				_ms_DataTypes_.Add("binary", SqlDataType.Binary);
				_ms_DataTypes_.Add("bit", SqlDataType.Bit);
				_ms_DataTypes_.Add("char", SqlDataType.Char);
				_ms_DataTypes_.Add("date", SqlDataType.Date);
				_ms_DataTypes_.Add("datetime", SqlDataType.DateTime);
				_ms_DataTypes_.Add("datetime2", SqlDataType.DateTime2);
				_ms_DataTypes_.Add("datetimeoffset", SqlDataType.DateTimeOffset);
				_ms_DataTypes_.Add("decimal", SqlDataType.Decimal);
				_ms_DataTypes_.Add("float", SqlDataType.Float);
				_ms_DataTypes_.Add("geography", SqlDataType.Geography);
				_ms_DataTypes_.Add("geometry", SqlDataType.Geometry);
				_ms_DataTypes_.Add("hierarchyid", SqlDataType.HierarchyID);
				_ms_DataTypes_.Add("image", SqlDataType.Image);
				_ms_DataTypes_.Add("int", SqlDataType.Integer);
				_ms_DataTypes_.Add("money", SqlDataType.Money);
				_ms_DataTypes_.Add("nchar", SqlDataType.NChar);
				_ms_DataTypes_.Add("ntext", SqlDataType.NText);
				_ms_DataTypes_.Add("numeric", SqlDataType.Numeric);
				_ms_DataTypes_.Add("nvarchar", SqlDataType.NVarChar);
				_ms_DataTypes_.Add("real", SqlDataType.Real);
				// rowversion has no entry of its own in the reverse table, so a name parsed from
				// it comes back as "timestamp".
				_ms_DataTypes_.Add("rowversion", SqlDataType.TimeStamp);
				_ms_DataTypes_.Add("smalldatetime", SqlDataType.SmallDateTime);
				_ms_DataTypes_.Add("smallint", SqlDataType.SmallInt);
				_ms_DataTypes_.Add("smallmoney", SqlDataType.SmallMoney);
				_ms_DataTypes_.Add("sql_variant", SqlDataType.Variant);
				_ms_DataTypes_.Add("sysname", SqlDataType.SysName);
				_ms_DataTypes_.Add("text", SqlDataType.Text);
				_ms_DataTypes_.Add("time", SqlDataType.Time);
				_ms_DataTypes_.Add("timestamp", SqlDataType.TimeStamp);
				_ms_DataTypes_.Add("tinyint", SqlDataType.TinyInt);
				_ms_DataTypes_.Add("uniqueidentifier", SqlDataType.UniqueIdentifier);
				_ms_DataTypes_.Add("varbinary", SqlDataType.VarBinary);
				_ms_DataTypes_.Add("varchar", SqlDataType.VarChar);
				_ms_DataTypes_.Add("xml", SqlDataType.XML);
				// Set only after every Add has run, so a caller that skips the lock never reads a
				// partly filled table.
				_ms_DataTypesFilled_ = true;
			}
		}

		/// <summary>
		/// Uses the same flag, lock and count checks as Initialize_DataTypes, but for the table
		/// from enum value to name.
		/// </summary>
		static void Initialize_Values() {
			if (_ms_ValuesFilled_)
				return;
			lock (_ms_Values_) {
				if (_ms_Values_.Count != 0)
					return;
				_ms_Values_.Add(SqlDataType.BigInt, "bigint");
				_ms_Values_.Add(SqlDataType.Binary, "binary");
				_ms_Values_.Add(SqlDataType.Bit, "bit");
				_ms_Values_.Add(SqlDataType.Char, "char");
				_ms_Values_.Add(SqlDataType.Date, "date");
				_ms_Values_.Add(SqlDataType.DateTime, "datetime");
				_ms_Values_.Add(SqlDataType.DateTime2, "datetime2");
				_ms_Values_.Add(SqlDataType.DateTimeOffset, "datetimeoffset");
				_ms_Values_.Add(SqlDataType.Decimal, "decimal");
				_ms_Values_.Add(SqlDataType.Float, "float");
				_ms_Values_.Add(SqlDataType.Geography, "geography");
				_ms_Values_.Add(SqlDataType.Geometry, "geometry");
				_ms_Values_.Add(SqlDataType.HierarchyID, "hierarchyid");
				_ms_Values_.Add(SqlDataType.Image, "image");
				_ms_Values_.Add(SqlDataType.Integer, "int");
				_ms_Values_.Add(SqlDataType.Money, "money");
				_ms_Values_.Add(SqlDataType.NChar, "nchar");
				_ms_Values_.Add(SqlDataType.NText, "ntext");
				_ms_Values_.Add(SqlDataType.Numeric, "numeric");
				_ms_Values_.Add(SqlDataType.NVarChar, "nvarchar");
				_ms_Values_.Add(SqlDataType.Real, "real");
				_ms_Values_.Add(SqlDataType.SmallDateTime, "smalldatetime");
				_ms_Values_.Add(SqlDataType.SmallInt, "smallint");
				_ms_Values_.Add(SqlDataType.SmallMoney, "smallmoney");
				_ms_Values_.Add(SqlDataType.Variant, "sql_variant");
				_ms_Values_.Add(SqlDataType.SysName, "sysname");
				_ms_Values_.Add(SqlDataType.Text, "text");
				_ms_Values_.Add(SqlDataType.Time, "time");
				// The single reverse entry for TimeStamp, which covers values parsed from either
				// "timestamp" or "rowversion".
				_ms_Values_.Add(SqlDataType.TimeStamp, "timestamp");
				_ms_Values_.Add(SqlDataType.TinyInt, "tinyint");
				_ms_Values_.Add(SqlDataType.UniqueIdentifier, "uniqueidentifier");
				_ms_Values_.Add(SqlDataType.VarBinary, "varbinary");
				_ms_Values_.Add(SqlDataType.VarChar, "varchar");
				_ms_Values_.Add(SqlDataType.XML, "xml");
				_ms_ValuesFilled_ = true;
			}
		}

		/// <summary>
		/// Returns Unknown for null, empty or unlisted names instead of throwing. Matching ignores
		/// case, e.g. "NVarChar" is lowered to "nvarchar" and gives NVarChar. Whitespace is not
		/// trimmed, so " int" gives Unknown.
		/// </summary>
		public static SqlDataType DataTypeFromString(string typeName) {
			if (string.IsNullOrEmpty(typeName))
				return SqlDataType.Unknown;
			Initialize_DataTypes();
			SqlDataType res;
			if (!_ms_DataTypes_.TryGetValue(typeName.ToLowerInvariant(), out res))
				res = SqlDataType.Unknown; 
			return res;
		}

		/// <summary>
		/// Returns null, not an exception, for any value without an entry, such as Unknown.
		/// </summary>
		public  static string DataTypeToString(SqlDataType dataType) {
			Initialize_Values();
			string res; 
			if (!_ms_Values_.TryGetValue(dataType, out res))
				res = null;
			return res;
		}

		public static string GridDensityToString(SqlGridDensity density) {
			switch (density) {
				case SqlGridDensity.Low: return "LOW";
				case SqlGridDensity.Medium: return "MEDIUM";
				case SqlGridDensity.High: return "HIGH";
				default:
					// Any value other than the three handled ones throws, including values cast
					// from an integer; the message shows the value as an integer.
					throw new ArgumentException(string.Format("The value of '{0}' is not valid for a grid density.", (int)density), "density");
			}
		}
	}
}
