/*
 * Tests static SQL Server catalogue helpers: collation name parsing, type and grid density name
 * conversion, edition parsing, version rules for built-in types, and the trigger event tree. Info
 * builds Standard edition server info from a major version alone.
 */
using System;
using System.Linq;
using System.Reflection;
using Devart.DbEntities.SQLServer;
using Xunit;

namespace BackEnd.Tests.Model
{
  public class SqlCatalogTests
  {
    static SqlServerInfo Info(int major)
    {
      return new SqlServerInfo(new Version(major, 0, 0, 0), SqlServerEditions.Standard);
    }

    [Fact]
    public void CollationNamesAreParsed()
    {
      var info = SqlCollationInfo.FromName("SQL_Latin1_General_CP1_CI_AS");
      // Parsing SQL_Latin1_General_CP1_CI_AS gives sort ID 52, code page 1252 and locale 1033. CI
      // turns case sensitivity off, AS keeps accent sensitivity on, and the SQL_ prefix marks it
      // as not a Windows collation.
      Assert.Equal(52, info.SortID);
      Assert.Equal((1252, 1033), (info.CodePage, info.LocaleID));
      Assert.False(info.CaseSensitive);
      Assert.True(info.AccentSensitive);
      Assert.False(info.IsWindows);
      // The same name returns the same object, so FromName keeps parsed results.
      Assert.Same(info, SqlCollationInfo.FromName("SQL_Latin1_General_CP1_CI_AS"));

      var bin = SqlCollationInfo.FromName("Latin1_General_100_BIN2");
      Assert.Equal(SqlCollationSortMode.CodePoints, bin.SortMode);
      // The _100_ version gives locale version 2. BIN2 means code-point sorting, case and width
      // sensitive, with sort ID 0.
      Assert.Equal(2, bin.LocaleVersion);
      Assert.True(bin.CaseSensitive && bin.WidthSensitive);
      Assert.Equal(0, bin.SortID);

      // An empty segment between underscores, or a name with no sensitivity suffix, throws
      // ArgumentException; a null name throws ArgumentNullException.
      Assert.Throws<ArgumentException>(() => SqlCollationInfo.FromName("Latin1__CI"));
      Assert.Throws<ArgumentException>(() => SqlCollationInfo.FromName("Latin1"));
      Assert.Throws<ArgumentNullException>(() => SqlCollationInfo.FromName(null));
    }

    [Fact]
    public void TypeNamesConvertBothWays()
    {
      Assert.Equal(SqlDataType.NVarChar, SqlNameConverter.DataTypeFromString("NVARCHAR"));
      // rowversion is read as TimeStamp, and TimeStamp converts back to "timestamp". An unknown
      // name gives Unknown instead of throwing, and Unknown converts to null.
      Assert.Equal(SqlDataType.TimeStamp, SqlNameConverter.DataTypeFromString("rowversion"));
      Assert.Equal(SqlDataType.Unknown, SqlNameConverter.DataTypeFromString("nope"));
      Assert.Equal("timestamp", SqlNameConverter.DataTypeToString(SqlDataType.TimeStamp));
      Assert.Null(SqlNameConverter.DataTypeToString(SqlDataType.Unknown));
      Assert.Equal("MEDIUM", SqlNameConverter.GridDensityToString(SqlGridDensity.Medium));
      // The undefined enum value 5 throws rather than returning null.
      Assert.Throws<ArgumentException>(() => SqlNameConverter.GridDensityToString((SqlGridDensity)5));
    }

    [Fact]
    public void EditionsAreReadFromTheirNames()
    {
      ProcessorArchitecture architecture;
      // This overload also reads "(64-bit)" as Amd64. With true as the last argument, an unknown
      // edition throws, while the one-argument form returns Unknown.
      Assert.Equal(SqlServerEditions.ExpressAdvanced,
        SqlServerInfo.ServerEditionFromString("Express Edition with Advanced Services (64-bit)", out architecture, true));
      Assert.Equal(ProcessorArchitecture.Amd64, architecture);
      Assert.Equal(SqlServerEditions.Express, SqlServerInfo.ServerEditionFromString("Express Edition"));
      Assert.Equal(SqlServerEditions.Unknown, SqlServerInfo.ServerEditionFromString("Home Edition"));
      Assert.Throws<ArgumentException>(() => SqlServerInfo.ServerEditionFromString("Home Edition", out architecture, true));
      Assert.Throws<ArgumentNullException>(() => SqlServerInfo.ServerEditionFromString(null, out architecture, true));
    }

    [Fact]
    public void BuiltinTypesFollowTheServerVersion()
    {
      // XML is built in from major version 9, and Date is not yet built in at 9.
      Assert.False(SqlTypeBase.IsBuiltinDataType(SqlDataType.XML, Info(8)));
      Assert.True(SqlTypeBase.IsBuiltinDataType(SqlDataType.XML, Info(9)));
      Assert.False(SqlTypeBase.IsBuiltinDataType(SqlDataType.Date, Info(9)));
      // SysName is based on NVarChar. Geography is based on CLR at version 10, but is Unknown at
      // 9.
      Assert.Equal(SqlDataType.NVarChar, SqlTypeBase.GetBaseType(SqlDataType.SysName, Info(8)));
      Assert.Equal(SqlDataType.CLR, SqlTypeBase.GetBaseType(SqlDataType.Geography, Info(10)));
      Assert.Equal(SqlDataType.Unknown, SqlTypeBase.GetBaseType(SqlDataType.Geography, Info(9)));
      // Major version 12 is outside what GetBaseType handles, and the message names it as 12.0.
      var ex = Assert.Throws<NotSupportedException>(() => SqlTypeBase.GetBaseType(SqlDataType.Bit, Info(12)));
      Assert.Contains("12.0", ex.Message);
    }

    [Fact]
    public void TriggerEventCatalogueLinksEachEventBothWays()
    {
      // Takes every public static field of SqlTriggerEvents as an event; the next assert requires
      // their names to be unique.
      var all = typeof(SqlTriggerEvents).GetFields(BindingFlags.Public | BindingFlags.Static)
        .Select(f => (SqlTriggerEventType)f.GetValue(null)).ToList();
      Assert.Equal(all.Count, all.Select(e => e.Name).Distinct().Count());
      // Only these five events have no group.
      Assert.Equal(new[] { "INSERT", "UPDATE", "DELETE", "ALTER_SERVER_CONFIGURATION", "DDL_EVENTS" },
        all.Where(e => e.Group == null).Select(e => e.Name));
      foreach (var e in all.Where(e => e.Group != null))
      {
        Assert.Contains(e, e.Group.Events);
        // Each grouped event appears in its group's list and needs a server version no older than
        // its group's.
        Assert.True(e.MinServerVersion >= e.Group.MinServerVersion, e.Name);
      }
      foreach (var g in all.OfType<SqlTriggerEventGroup>().Where(g => g.Events != null))
        Assert.All(g.Events, e => Assert.Same(g, e.Group));
      Assert.Contains(SqlTriggerEvents.CREATE_SPATIAL_INDEX, SqlTriggerEvents.DDL_INDEX_EVENTS.Events);
    }
  }
}
