/*
 * Tests FindByName on entity collections with schema-qualified, unqualified, bracket-quoted and
 * double-quote-quoted names. Case matching follows the database collation.
 */
using System;
using Devart.DbEntities;
using Devart.DbEntities.SQLServer;
using Xunit;

namespace BackEnd.Tests.Model
{
  public class FindByNameTests
  {
    [Fact]
    public void FindsBySchemaQualifiedAndQuotedNamesUnderTheCollation()
    {
      var m = new SqlModel(10);
      Assert.Same(m.Table, m.Database.Tables.FindByName("dbo.Orders"));
      // [DBO]."orders" matches because the default collation, Latin1_General_CI_AS, ignores case.
      Assert.Same(m.Table, m.Database.Tables.FindByName("[DBO].\"orders\""));
      Assert.Same(m.Table, m.Database.Tables.FindByName("Orders"));
      Assert.Same(m.Note, m.Table.Columns.FindByName<SqlColumn>("[NOTE]"));
      m.Note.Name = "a.b]c";
      // Inside brackets, a doubled closing bracket stands for one and a dot is part of the name,
      // so [A.B]]C] reads as a.b]c.
      Assert.Same(m.Note, m.Table.Columns.FindByName("[A.B]]C]"));
      Assert.Null(m.Database.Tables.FindByName("sales.Orders"));
      // An empty name throws ArgumentNullException, not ArgumentException.
      Assert.Throws<ArgumentNullException>(() => m.Database.Tables.FindByName(""));

      var caseSensitive = new SqlModel(10, "Latin1_General_CS_AS");
      Assert.Null(caseSensitive.Database.Tables.FindByName("dbo.orders"));
      Assert.Same(caseSensitive.Table, caseSensitive.Database.Tables.FindByName("dbo.Orders"));
    }

    [Fact]
    public void FindsOnServerLevelCollections()
    {
      var m = new SqlModel(10);
      var login = m.Fill(new SqlLogin(), 1, "sa", m.Server);
      m.Server.Logins = SqlModel.Collection(login);
      Assert.Same(login, m.Server.Logins.FindByName("sa"));
      // On the server's login collection, a name that differs only in case is not found.
      Assert.Null(m.Server.Logins.FindByName("SA"));
    }
  }
}
