/*
 * Turns a collation name made of underscore-separated tokens, such as Latin1_General_CI_AS, into
 * one shared, read-only object. The object describes the name's sort mode, sensitivity flags,
 * comparison options, code page, locale and sort ID. Callers go through FromName, which returns a
 * cached instance or, under a lock, calls Create to validate and parse the name. Create reads
 * tokens from right to left, applies each recognised flag token, and treats everything up to the
 * first other token from the right as the designator, which it looks up for a code page and
 * locale. It then looks up the full name for a sort ID. Both lookup tables are filled by the two
 * Fill methods on first use, and because Create runs only inside FromName's lock, those fills run
 * under that lock too.
 */
#region Using Directives

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Runtime.CompilerServices;

#endregion

namespace Devart.DbEntities.SQLServer
{
  /// <summary>
  /// Instances come only from FromName, because the constructor and every setter are private.
  /// Create fills an instance in before it is added to the cache, and nothing changes it
  /// afterwards, so every caller asking for the same name string gets the same object.
  /// </summary>
  public sealed class SqlCollationInfo
  {
    /// <summary>
    /// Guards the create-and-add step in FromName. Create is private and is called only from inside
    /// this lock, so the lazy filling of both lookup tables also happens while this lock is held.
    /// </summary>
    private static object myInfoLock = new object();
    /// <summary>
    /// This caches one instance per exact collation name string. Lookup uses the dictionary's
    /// default comparer, so names that differ only in letter case get separate entries. It is a
    /// concurrent dictionary, so the lookup outside the lock is safe while another thread adds.
    /// </summary>
    private static ConcurrentDictionary<string, SqlCollationInfo> myInfoList = new ConcurrentDictionary<string, SqlCollationInfo>();
    /// <summary>
    /// Maps a designator, the part of a name to the left of its trailing flag tokens, to a pair.
    /// The pair's Key becomes CodePage and its Value becomes LocaleID. It uses the default
    /// comparer, so the designator must match an entry's letter case exactly. The table stays empty
    /// until the first Create call fills it.
    /// </summary>
    private static Dictionary<string, KeyValuePair<int, int>> PreKatmaiCollationFullNames = new Dictionary<string, KeyValuePair<int, int>>(200);
    /// <summary>
    /// Maps a complete collation name to a sort ID. Unlike the designator table, it compares names
    /// ignoring case, so SQL_Latin1_General_CP437_BIN finds the entry written with Cp437.
    /// </summary>
    private static Dictionary<string, int> KatmaiCollationSortID = new Dictionary<string, int>(200, StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Returns the cached description for a name, creating and caching it on first request. A null
    /// or empty name throws ArgumentNullException. A malformed name throws Create's
    /// ArgumentException on every request, because nothing is cached for it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static SqlCollationInfo FromName(string collationName)
    {
      if (string.IsNullOrEmpty(collationName))
        throw new ArgumentNullException("collationName");

      SqlCollationInfo info;
      // Fast path: a name that is already cached is returned without taking the lock.
      if (myInfoList.TryGetValue(collationName, out info))
        return info;

      lock (myInfoLock)
      {
        // The lookup is repeated inside the lock because another thread may have added the same
        // name between the first lookup and acquiring the lock. Without this check, the name would
        // be analysed again and a second instance handed out.
        if (myInfoList.TryGetValue(collationName, out info))
          return info;

        // Create runs before TryAdd, so a name that fails validation throws without leaving a partial
        // entry in the cache.
        info = Create(collationName);
        // TryAdd cannot find the key already present here. Only this method adds to the
        // dictionary, and it does so under the lock after checking that the key is absent, so the
        // result is not needed.
        myInfoList.TryAdd(collationName, info);
        return info;
      }
    }

    /// <summary>
    /// Validates the underscore layout of the name, then builds the description. Example:
    /// Latin1_General_CI_AS gives designator Latin1_General, CaseSensitive false and
    /// AccentSensitive true. Its comparison style is IgnoreCase, IgnoreKanaType and IgnoreWidth. It
    /// gets code page 1252 and locale 1033 from the designator table and sort ID 72 from the
    /// full-name table.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static SqlCollationInfo Create(string dbCollationName)
    {
      // Collects the index of every underscore in ascending order, for validation and for cutting
      // the name into tokens.
      List<int> underscorePositions = new List<int>(8);
      for (int i = 0; i < dbCollationName.Length; i++)
      {
        // The loop variable jumps to the next underscore. The loop's increment then moves it one
        // character past that underscore, so each underscore is found exactly once. On the first
        // pass the search begins at index 0.
        i = dbCollationName.IndexOf('_', i);
        if (i < 0)
          break;

        // A leading underscore would produce an empty first token.
        if (i == 0)
          throw new ArgumentException("Invalid collation name: it cannot start with underscore symbol.", "collationName");

        // A trailing underscore would produce an empty last token. For the one-character name "_",
        // the check for index 0 fires first.
        if (i == dbCollationName.Length -1)
          throw new ArgumentException("Invalid collation name: it cannot end with underscore symbol.", "collationName");

        // Comparing with the previous underscore catches an empty token between two underscores.
        // For example, Latin1__General has underscores at 6 and 7, and 7 equals 6 + 1, so it is
        // rejected.
        if (underscorePositions.Count > 0 && i == underscorePositions[underscorePositions.Count - 1] + 1)
          throw new ArgumentException("Invalid collation name: two sequential underscore symbols.", "collationName");

        underscorePositions.Add(i);
      }

      // A name with no underscore, such as Latin1, cannot be split into a designator and flag
      // tokens, so it is rejected.
      if (underscorePositions.Count == 0)
        throw new ArgumentException("The collation name must contain at least one underscore symbol.", "collationName");

      // Sentinels at -1 and at the name's length let every token, the first and last included, be
      // cut out the same way between two neighbouring entries. For Latin1_General_CI_AS, which has
      // length 20, the list becomes -1, 6, 14, 17, 20.
      underscorePositions.Insert(0, -1);
      underscorePositions.Add(dbCollationName.Length);

      // Starting values: booleans not set here start false, and LocaleVersion starts at 0.
      // CodePage and LocaleID stay -1 unless the designator is found in the table.
      SqlCollationInfo info = new SqlCollationInfo();
      info.Name = dbCollationName;
      info.SortMode = SqlCollationSortMode.Rules;
      info.IsWindows = true;
      info.CodePage = -1;
      info.LocaleID = -1;
      info.IsUTF16 = false;
      // The starting style ignores only kana type and width. The CI and AI tokens add IgnoreCase
      // and IgnoreNonSpace, and the WS and KS tokens remove the two starting flags.
      info.ComparisonStyle = System.Data.SqlTypes.SqlCompareOptions.IgnoreKanaType | System.Data.SqlTypes.SqlCompareOptions.IgnoreWidth;
      // Walks the tokens from right to left and stops before index 0, which holds the -1 sentinel.
      // Later steps overwrite earlier ones, so when two tokens decide the same setting, the one
      // further left wins.
      for (int i = underscorePositions.Count - 1; i > 0; i--)
      {
        // The start is one past the previous underscore, and the length is the gap minus one for
        // the underscore itself. With the list above, i = 4 gives Substring(18, 20 - 17 - 1),
        // which is AS, and i = 2 gives Substring(7, 7), which is General.
        string item = dbCollationName.Substring(underscorePositions[i - 1] + 1, underscorePositions[i] - underscorePositions[i - 1] - 1);
        // Tokens are matched without regard to case, so _ci_as and _CI_AS set the same flags. The
        // cache and the designator lookup still treat such names as different strings.
        string itemUpper = item.ToUpperInvariant();

        // BIN sets every sensitivity flag, clears IsWindows and selects binary sorting. It
        // replaces the whole comparison style with BinarySort instead of adjusting it, which
        // discards whatever tokens to its right had applied.
        if (itemUpper == "BIN")
        {
          info.CaseSensitive = true;
          info.AccentSensitive = true;
          info.KanaSensitive = true;
          info.WidthSensitive = true;
          info.IsWindows = false;
          info.SortMode = SqlCollationSortMode.Binary;
          info.ComparisonStyle = System.Data.SqlTypes.SqlCompareOptions.BinarySort;
          continue;
        }
        // BIN2 is handled like BIN but selects code-point sorting and BinarySort2.
        if (itemUpper == "BIN2")
        {
          info.CaseSensitive = true;
          info.AccentSensitive = true;
          info.KanaSensitive = true;
          info.WidthSensitive = true;
          info.IsWindows = false;
          info.SortMode = SqlCollationSortMode.CodePoints;
          info.ComparisonStyle = System.Data.SqlTypes.SqlCompareOptions.BinarySort2;
          continue;
        }
        // SC changes only IsUTF16 and leaves the comparison style untouched.
        if (itemUpper == "SC")
        {
          info.IsUTF16 = true;
          continue;
        }
        // WS sets width sensitivity and removes the IgnoreWidth bit that the starting style
        // carries.
        if (itemUpper == "WS")
        {
          info.WidthSensitive = true;
          info.ComparisonStyle &= ~System.Data.SqlTypes.SqlCompareOptions.IgnoreWidth;
          continue;
        }
        // KS does the same for kana type, removing the starting IgnoreKanaType bit.
        if (itemUpper == "KS")
        {
          info.KanaSensitive = true;
          info.ComparisonStyle &= ~System.Data.SqlTypes.SqlCompareOptions.IgnoreKanaType;
          continue;
        }
        // AS and AI set opposite values of the same flag and IgnoreNonSpace bit. If both appear,
        // the one further left is applied last and decides.
        if (itemUpper == "AS")
        {
          info.AccentSensitive = true;
          info.ComparisonStyle &= ~System.Data.SqlTypes.SqlCompareOptions.IgnoreNonSpace;
          continue;
        }
        if (itemUpper == "AI")
        {
          info.AccentSensitive = false;
          info.ComparisonStyle |= System.Data.SqlTypes.SqlCompareOptions.IgnoreNonSpace;
          continue;
        }
        // CS and CI work the same way for case sensitivity and the IgnoreCase bit.
        if (itemUpper == "CS")
        {
          info.CaseSensitive = true;
          info.ComparisonStyle &= ~System.Data.SqlTypes.SqlCompareOptions.IgnoreCase;
          continue;
        }
        if (itemUpper == "CI")
        {
          info.CaseSensitive = false;
          info.ComparisonStyle |= System.Data.SqlTypes.SqlCompareOptions.IgnoreCase;
          continue;
        }
        // The four tokens here each set a property, but unlike the flag tokens above they do not
        // skip the designator step. 90 sets LocaleVersion 1, and 100 sets it to 2. Any other
        // token, such as General or CP1, reaches the designator step without changing anything.
        if (itemUpper == "PREF")
        {
          info.UppercasePreference = true;
        }
        else if (itemUpper == "SQL")
          info.IsWindows = false;
        else if (itemUpper == "90")
          info.LocaleVersion = 1;
        else if (itemUpper == "100")
          info.LocaleVersion = 2;

        // Only the rightmost token that is not a pure flag sets the designator. Tokens further
        // left still apply their own settings but cannot move it. In SQL_Latin1_General_CP1_CI_AS
        // the designator ends at CP1, and the SQL token, reached later, still clears IsWindows.
        if (info.Designator == null)
        {
          // The designator runs from the start of the name through the current token. So
          // Latin1_General_100_CI_AS yields Latin1_General_100, and LocaleVersion 2 is set in the
          // same pass.
          info.Designator = dbCollationName.Substring(0, underscorePositions[i]);

          // Fills the designator table on first use. The count is checked again inside the lock so
          // the table is filled only once.
          if (PreKatmaiCollationFullNames.Count == 0)
          {
            lock (PreKatmaiCollationFullNames)
            {
              if (PreKatmaiCollationFullNames.Count == 0)
                FillPreKatmaiCollationFullNames();
            }
          }

          KeyValuePair<int, int> codepageAndLCID;
          // An unknown designator leaves CodePage and LocaleID at -1. An entry whose Key is 0
          // gives CodePage 0, which is distinct from that -1.
          if (PreKatmaiCollationFullNames.TryGetValue(info.Designator, out codepageAndLCID))
          {
            info.CodePage = codepageAndLCID.Key;
            info.LocaleID = codepageAndLCID.Value;
          }
        }
      }
      // The sort ID table is filled the same way. This happens after the token loop, whether or
      // not a designator was found.
      if (KatmaiCollationSortID.Count == 0)
      {
        lock (KatmaiCollationSortID)
        {
          if (KatmaiCollationSortID.Count == 0)
            FillKatmaiCollationSortID();
        }
      }

      int id;
      // The complete name is looked up ignoring case, so latin1_general_ci_as gets 72 just like
      // Latin1_General_CI_AS. Any name not in the table gets sort ID 0.
      if (!KatmaiCollationSortID.TryGetValue(dbCollationName, out id))
        id = 0;
      info.SortID = id;
      return info;
    }

    /// <summary>
    /// Fills the designator table. Add throws on a repeated key, so this must run only while the
    /// table is empty, which the count checks in Create ensure. Several designators share the same
    /// pair, for example Latin1_General and Latin1_General_100. Keys are case-sensitive, so a name
    /// gets a code page and locale only if its designator's letter case matches an entry here.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void FillPreKatmaiCollationFullNames()
    {
      PreKatmaiCollationFullNames.Add("Albanian", new KeyValuePair<int, int>(1250, 1052));
      PreKatmaiCollationFullNames.Add("Albanian_100", new KeyValuePair<int, int>(1250, 1052));
      PreKatmaiCollationFullNames.Add("Arabic", new KeyValuePair<int, int>(1256, 1025));
      PreKatmaiCollationFullNames.Add("Arabic_100", new KeyValuePair<int, int>(1256, 1025));
      PreKatmaiCollationFullNames.Add("Assamese_100", new KeyValuePair<int, int>(0, 1101));
      PreKatmaiCollationFullNames.Add("Azeri_Cyrillic_100", new KeyValuePair<int, int>(1251, 2092));
      PreKatmaiCollationFullNames.Add("Azeri_Latin_100", new KeyValuePair<int, int>(1254, 1068));
      PreKatmaiCollationFullNames.Add("Bashkir_100", new KeyValuePair<int, int>(1251, 1133));
      PreKatmaiCollationFullNames.Add("Bengali_100", new KeyValuePair<int, int>(0, 1093));
      PreKatmaiCollationFullNames.Add("Bosnian_Cyrillic_100", new KeyValuePair<int, int>(1251, 8218));
      PreKatmaiCollationFullNames.Add("Bosnian_Latin_100", new KeyValuePair<int, int>(1250, 5146));
      PreKatmaiCollationFullNames.Add("Breton_100", new KeyValuePair<int, int>(1252, 1150));
      PreKatmaiCollationFullNames.Add("Chinese_Hong_Kong_Stroke_90", new KeyValuePair<int, int>(950, 3076));
      PreKatmaiCollationFullNames.Add("Chinese_PRC", new KeyValuePair<int, int>(936, 2052));
      PreKatmaiCollationFullNames.Add("Chinese_PRC_90", new KeyValuePair<int, int>(936, 2052));
      PreKatmaiCollationFullNames.Add("Chinese_PRC_Stroke", new KeyValuePair<int, int>(936, 133124));
      PreKatmaiCollationFullNames.Add("Chinese_PRC_Stroke_90", new KeyValuePair<int, int>(936, 133124));
      PreKatmaiCollationFullNames.Add("Chinese_Simplified_Pinyin_100", new KeyValuePair<int, int>(936, 2052));
      PreKatmaiCollationFullNames.Add("Chinese_Simplified_Stroke_Order_100", new KeyValuePair<int, int>(936, 133124));
      PreKatmaiCollationFullNames.Add("Chinese_Taiwan_Bopomofo", new KeyValuePair<int, int>(950, 197636));
      PreKatmaiCollationFullNames.Add("Chinese_Taiwan_Bopomofo_90", new KeyValuePair<int, int>(950, 197636));
      PreKatmaiCollationFullNames.Add("Chinese_Taiwan_Stroke", new KeyValuePair<int, int>(950, 1028));
      PreKatmaiCollationFullNames.Add("Chinese_Taiwan_Stroke_90", new KeyValuePair<int, int>(950, 1028));
      PreKatmaiCollationFullNames.Add("Chinese_Traditional_Bopomofo_100", new KeyValuePair<int, int>(950, 197636));
      PreKatmaiCollationFullNames.Add("Chinese_Traditional_Pinyin_100", new KeyValuePair<int, int>(950, 5124));
      PreKatmaiCollationFullNames.Add("Chinese_Traditional_Stroke_Count_100", new KeyValuePair<int, int>(950, 1028));
      PreKatmaiCollationFullNames.Add("Chinese_Traditional_Stroke_Order_100", new KeyValuePair<int, int>(950, 136196));
      PreKatmaiCollationFullNames.Add("Corsican_100", new KeyValuePair<int, int>(1252, 1155));
      PreKatmaiCollationFullNames.Add("Croatian", new KeyValuePair<int, int>(1250, 1050));
      PreKatmaiCollationFullNames.Add("Croatian_100", new KeyValuePair<int, int>(1250, 1050));
      PreKatmaiCollationFullNames.Add("Cyrillic_General", new KeyValuePair<int, int>(1251, 1049));
      PreKatmaiCollationFullNames.Add("Cyrillic_General_100", new KeyValuePair<int, int>(1251, 1049));
      PreKatmaiCollationFullNames.Add("Czech", new KeyValuePair<int, int>(1250, 1029));
      PreKatmaiCollationFullNames.Add("Czech_100", new KeyValuePair<int, int>(1250, 1029));
      PreKatmaiCollationFullNames.Add("Danish_Greenlandic_100", new KeyValuePair<int, int>(1252, 1030));
      PreKatmaiCollationFullNames.Add("Danish_Norwegian", new KeyValuePair<int, int>(1252, 1030));
      PreKatmaiCollationFullNames.Add("Dari_100", new KeyValuePair<int, int>(1256, 1164));
      PreKatmaiCollationFullNames.Add("Divehi_100", new KeyValuePair<int, int>(0, 1125));
      PreKatmaiCollationFullNames.Add("Divehi_90", new KeyValuePair<int, int>(0, 1125));
      PreKatmaiCollationFullNames.Add("Estonian", new KeyValuePair<int, int>(1257, 1061));
      PreKatmaiCollationFullNames.Add("Estonian_100", new KeyValuePair<int, int>(1257, 1061));
      PreKatmaiCollationFullNames.Add("Finnish_Swedish", new KeyValuePair<int, int>(1252, 1035));
      PreKatmaiCollationFullNames.Add("Finnish_Swedish_100", new KeyValuePair<int, int>(1252, 1035));
      PreKatmaiCollationFullNames.Add("French", new KeyValuePair<int, int>(1252, 1036));
      PreKatmaiCollationFullNames.Add("French_100", new KeyValuePair<int, int>(1252, 1036));
      PreKatmaiCollationFullNames.Add("Frisian_100", new KeyValuePair<int, int>(1252, 1122));
      PreKatmaiCollationFullNames.Add("Georgian_Modern_Sort", new KeyValuePair<int, int>(1252, 66615));
      PreKatmaiCollationFullNames.Add("Georgian_Modern_Sort_100", new KeyValuePair<int, int>(1252, 66615));
      PreKatmaiCollationFullNames.Add("German_PhoneBook", new KeyValuePair<int, int>(1252, 66567));
      PreKatmaiCollationFullNames.Add("German_PhoneBook_100", new KeyValuePair<int, int>(1252, 66567));
      PreKatmaiCollationFullNames.Add("Greek", new KeyValuePair<int, int>(1253, 1032));
      PreKatmaiCollationFullNames.Add("Greek_100", new KeyValuePair<int, int>(1253, 1032));
      PreKatmaiCollationFullNames.Add("Hebrew", new KeyValuePair<int, int>(1255, 1037));
      PreKatmaiCollationFullNames.Add("Hebrew_100", new KeyValuePair<int, int>(1255, 1037));
      PreKatmaiCollationFullNames.Add("Hungarian", new KeyValuePair<int, int>(1250, 1038));
      PreKatmaiCollationFullNames.Add("Hungarian_100", new KeyValuePair<int, int>(1250, 1038));
      PreKatmaiCollationFullNames.Add("Hungarian_Technical", new KeyValuePair<int, int>(1250, 66574));
      PreKatmaiCollationFullNames.Add("Hungarian_Technical_100", new KeyValuePair<int, int>(1250, 66574));
      PreKatmaiCollationFullNames.Add("Icelandic", new KeyValuePair<int, int>(1252, 1039));
      PreKatmaiCollationFullNames.Add("Icelandic_100", new KeyValuePair<int, int>(1252, 1039));
      PreKatmaiCollationFullNames.Add("Indic_General_100", new KeyValuePair<int, int>(0, 1081));
      PreKatmaiCollationFullNames.Add("Indic_General_90", new KeyValuePair<int, int>(0, 1081));
      PreKatmaiCollationFullNames.Add("Japanese", new KeyValuePair<int, int>(932, 1041));
      PreKatmaiCollationFullNames.Add("Japanese_90", new KeyValuePair<int, int>(932, 1041));
      PreKatmaiCollationFullNames.Add("Japanese_Bushu_Kakusu_100", new KeyValuePair<int, int>(932, 263185));
      PreKatmaiCollationFullNames.Add("Japanese_Unicode", new KeyValuePair<int, int>(932, 66577));
      PreKatmaiCollationFullNames.Add("Japanese_XJIS_100", new KeyValuePair<int, int>(932, 1041));
      PreKatmaiCollationFullNames.Add("Kazakh_100", new KeyValuePair<int, int>(1251, 1087));
      PreKatmaiCollationFullNames.Add("Kazakh_90", new KeyValuePair<int, int>(1251, 1087));
      PreKatmaiCollationFullNames.Add("Khmer_100", new KeyValuePair<int, int>(0, 1107));
      PreKatmaiCollationFullNames.Add("Korean_100", new KeyValuePair<int, int>(949, 1042));
      PreKatmaiCollationFullNames.Add("Korean_90", new KeyValuePair<int, int>(949, 1042));
      PreKatmaiCollationFullNames.Add("Korean_Wansung", new KeyValuePair<int, int>(949, 1042));
      PreKatmaiCollationFullNames.Add("Lao_100", new KeyValuePair<int, int>(0, 1108));
      PreKatmaiCollationFullNames.Add("Latin1_General", new KeyValuePair<int, int>(1252, 1033));
      PreKatmaiCollationFullNames.Add("Latin1_General_100", new KeyValuePair<int, int>(1252, 1033));
      PreKatmaiCollationFullNames.Add("Latvian", new KeyValuePair<int, int>(1257, 1062));
      PreKatmaiCollationFullNames.Add("Latvian_100", new KeyValuePair<int, int>(1257, 1062));
      PreKatmaiCollationFullNames.Add("Lithuanian", new KeyValuePair<int, int>(1257, 1063));
      PreKatmaiCollationFullNames.Add("Lithuanian_100", new KeyValuePair<int, int>(1257, 1063));
      PreKatmaiCollationFullNames.Add("Macedonian_FYROM_100", new KeyValuePair<int, int>(1251, 1071));
      PreKatmaiCollationFullNames.Add("Macedonian_FYROM_90", new KeyValuePair<int, int>(1251, 1071));
      PreKatmaiCollationFullNames.Add("Maltese_100", new KeyValuePair<int, int>(0, 1082));
      PreKatmaiCollationFullNames.Add("Maori_100", new KeyValuePair<int, int>(0, 1153));
      PreKatmaiCollationFullNames.Add("Mapudungan_100", new KeyValuePair<int, int>(1252, 1146));
      PreKatmaiCollationFullNames.Add("Modern_Spanish", new KeyValuePair<int, int>(1252, 3082));
      PreKatmaiCollationFullNames.Add("Modern_Spanish_100", new KeyValuePair<int, int>(1252, 3082));
      PreKatmaiCollationFullNames.Add("Mohawk_100", new KeyValuePair<int, int>(1252, 1148));
      PreKatmaiCollationFullNames.Add("Nepali_100", new KeyValuePair<int, int>(0, 1121));
      PreKatmaiCollationFullNames.Add("Norwegian_100", new KeyValuePair<int, int>(1252, 1044));
      PreKatmaiCollationFullNames.Add("Pashto_100", new KeyValuePair<int, int>(0, 1123));
      PreKatmaiCollationFullNames.Add("Persian_100", new KeyValuePair<int, int>(1256, 1065));
      PreKatmaiCollationFullNames.Add("Polish", new KeyValuePair<int, int>(1250, 1045));
      PreKatmaiCollationFullNames.Add("Polish_100", new KeyValuePair<int, int>(1250, 1045));
      PreKatmaiCollationFullNames.Add("Romanian", new KeyValuePair<int, int>(1250, 1048));
      PreKatmaiCollationFullNames.Add("Romanian_100", new KeyValuePair<int, int>(1250, 1048));
      PreKatmaiCollationFullNames.Add("Romansh_100", new KeyValuePair<int, int>(1252, 1047));
      PreKatmaiCollationFullNames.Add("Sami_Norway_100", new KeyValuePair<int, int>(1252, 1083));
      PreKatmaiCollationFullNames.Add("Sami_Sweden_Finland_100", new KeyValuePair<int, int>(1252, 2107));
      PreKatmaiCollationFullNames.Add("Serbian_Cyrillic_100", new KeyValuePair<int, int>(1251, 3098));
      PreKatmaiCollationFullNames.Add("Serbian_Latin_100", new KeyValuePair<int, int>(1250, 2074));
      PreKatmaiCollationFullNames.Add("Slovak", new KeyValuePair<int, int>(1250, 1051));
      PreKatmaiCollationFullNames.Add("Slovak_100", new KeyValuePair<int, int>(1250, 1051));
      PreKatmaiCollationFullNames.Add("Slovenian", new KeyValuePair<int, int>(1250, 1060));
      PreKatmaiCollationFullNames.Add("Slovenian_100", new KeyValuePair<int, int>(1250, 1060));
      PreKatmaiCollationFullNames.Add("SQL_1xCompat_CP850", new KeyValuePair<int, int>(850, 1033));
      PreKatmaiCollationFullNames.Add("SQL_AltDiction_CP850", new KeyValuePair<int, int>(850, 1033));
      PreKatmaiCollationFullNames.Add("SQL_AltDiction_Pref_CP850", new KeyValuePair<int, int>(850, 1033));
      PreKatmaiCollationFullNames.Add("SQL_AltDiction2_CP1253", new KeyValuePair<int, int>(1253, 1033));
      PreKatmaiCollationFullNames.Add("SQL_Croatian_CP1250", new KeyValuePair<int, int>(1250, 1050));
      PreKatmaiCollationFullNames.Add("SQL_Czech_CP1250", new KeyValuePair<int, int>(1250, 1029));
      PreKatmaiCollationFullNames.Add("SQL_Danish_Pref_CP1", new KeyValuePair<int, int>(1252, 1030));
      PreKatmaiCollationFullNames.Add("SQL_EBCDIC037_CP1", new KeyValuePair<int, int>(1252, 1033));
      PreKatmaiCollationFullNames.Add("SQL_EBCDIC273_CP1", new KeyValuePair<int, int>(1252, 66567));
      PreKatmaiCollationFullNames.Add("SQL_EBCDIC277_CP1", new KeyValuePair<int, int>(1252, 1030));
      PreKatmaiCollationFullNames.Add("SQL_EBCDIC278_CP1", new KeyValuePair<int, int>(1252, 1035));
      PreKatmaiCollationFullNames.Add("SQL_EBCDIC280_CP1", new KeyValuePair<int, int>(1252, 1033));
      PreKatmaiCollationFullNames.Add("SQL_EBCDIC284_CP1", new KeyValuePair<int, int>(1252, 3082));
      PreKatmaiCollationFullNames.Add("SQL_EBCDIC285_CP1", new KeyValuePair<int, int>(1252, 1033));
      PreKatmaiCollationFullNames.Add("SQL_EBCDIC297_CP1", new KeyValuePair<int, int>(1252, 1036));
      PreKatmaiCollationFullNames.Add("SQL_Estonian_CP1257", new KeyValuePair<int, int>(1257, 1061));
      PreKatmaiCollationFullNames.Add("SQL_Hungarian_CP1250", new KeyValuePair<int, int>(1250, 1038));
      PreKatmaiCollationFullNames.Add("SQL_Icelandic_Pref_CP1", new KeyValuePair<int, int>(1252, 1039));
      PreKatmaiCollationFullNames.Add("SQL_Latin1_General_CP1", new KeyValuePair<int, int>(1252, 1033));
      PreKatmaiCollationFullNames.Add("SQL_Latin1_General_CP1250", new KeyValuePair<int, int>(1250, 1033));
      PreKatmaiCollationFullNames.Add("SQL_Latin1_General_CP1251", new KeyValuePair<int, int>(1251, 1033));
      PreKatmaiCollationFullNames.Add("SQL_Latin1_General_CP1253", new KeyValuePair<int, int>(1253, 1033));
      PreKatmaiCollationFullNames.Add("SQL_Latin1_General_CP1254", new KeyValuePair<int, int>(1254, 1055));
      PreKatmaiCollationFullNames.Add("SQL_Latin1_General_CP1255", new KeyValuePair<int, int>(1255, 1033));
      PreKatmaiCollationFullNames.Add("SQL_Latin1_General_CP1256", new KeyValuePair<int, int>(1256, 1033));
      PreKatmaiCollationFullNames.Add("SQL_Latin1_General_CP1257", new KeyValuePair<int, int>(1257, 1033));
      PreKatmaiCollationFullNames.Add("SQL_Latin1_General_CP437", new KeyValuePair<int, int>(437, 1033));
      PreKatmaiCollationFullNames.Add("SQL_Latin1_General_CP850", new KeyValuePair<int, int>(850, 1033));
      PreKatmaiCollationFullNames.Add("SQL_Latin1_General_Pref_CP1", new KeyValuePair<int, int>(1252, 1033));
      PreKatmaiCollationFullNames.Add("SQL_Latin1_General_Pref_CP437", new KeyValuePair<int, int>(437, 1033));
      PreKatmaiCollationFullNames.Add("SQL_Latin1_General_Pref_CP850", new KeyValuePair<int, int>(850, 1033));
      PreKatmaiCollationFullNames.Add("SQL_Latvian_CP1257", new KeyValuePair<int, int>(1257, 1062));
      PreKatmaiCollationFullNames.Add("SQL_Lithuanian_CP1257", new KeyValuePair<int, int>(1257, 1063));
      PreKatmaiCollationFullNames.Add("SQL_MixDiction_CP1253", new KeyValuePair<int, int>(1253, 1033));
      PreKatmaiCollationFullNames.Add("SQL_Polish_CP1250", new KeyValuePair<int, int>(1250, 1045));
      PreKatmaiCollationFullNames.Add("SQL_Romanian_CP1250", new KeyValuePair<int, int>(1250, 1048));
      PreKatmaiCollationFullNames.Add("SQL_Scandinavian_CP850", new KeyValuePair<int, int>(850, 1035));
      PreKatmaiCollationFullNames.Add("SQL_Scandinavian_Pref_CP850", new KeyValuePair<int, int>(850, 1035));
      PreKatmaiCollationFullNames.Add("SQL_Slovak_CP1250", new KeyValuePair<int, int>(1250, 1051));
      PreKatmaiCollationFullNames.Add("SQL_Slovenian_CP1250", new KeyValuePair<int, int>(1250, 1060));
      PreKatmaiCollationFullNames.Add("SQL_SwedishPhone_Pref_CP1", new KeyValuePair<int, int>(1252, 1035));
      PreKatmaiCollationFullNames.Add("SQL_SwedishStd_Pref_CP1", new KeyValuePair<int, int>(1252, 1035));
      PreKatmaiCollationFullNames.Add("SQL_Ukrainian_CP1251", new KeyValuePair<int, int>(1251, 1058));
      PreKatmaiCollationFullNames.Add("Syriac_100", new KeyValuePair<int, int>(0, 1114));
      PreKatmaiCollationFullNames.Add("Syriac_90", new KeyValuePair<int, int>(0, 1114));
      PreKatmaiCollationFullNames.Add("Tamazight_100", new KeyValuePair<int, int>(1252, 2143));
      PreKatmaiCollationFullNames.Add("Tatar_100", new KeyValuePair<int, int>(1251, 1092));
      PreKatmaiCollationFullNames.Add("Tatar_90", new KeyValuePair<int, int>(1251, 1092));
      PreKatmaiCollationFullNames.Add("Thai", new KeyValuePair<int, int>(874, 1054));
      PreKatmaiCollationFullNames.Add("Thai_100", new KeyValuePair<int, int>(874, 1054));
      PreKatmaiCollationFullNames.Add("Tibetan_100", new KeyValuePair<int, int>(0, 1105));
      PreKatmaiCollationFullNames.Add("Traditional_Spanish", new KeyValuePair<int, int>(1252, 1034));
      PreKatmaiCollationFullNames.Add("Traditional_Spanish_100", new KeyValuePair<int, int>(1252, 1034));
      PreKatmaiCollationFullNames.Add("Turkish", new KeyValuePair<int, int>(1254, 1055));
      PreKatmaiCollationFullNames.Add("Turkish_100", new KeyValuePair<int, int>(1254, 1055));
      PreKatmaiCollationFullNames.Add("Turkmen_100", new KeyValuePair<int, int>(1250, 1090));
      PreKatmaiCollationFullNames.Add("Uighur_100", new KeyValuePair<int, int>(1256, 1152));
      PreKatmaiCollationFullNames.Add("Ukrainian", new KeyValuePair<int, int>(1251, 1058));
      PreKatmaiCollationFullNames.Add("Ukrainian_100", new KeyValuePair<int, int>(1251, 1058));
      PreKatmaiCollationFullNames.Add("Upper_Sorbian_100", new KeyValuePair<int, int>(1252, 1070));
      PreKatmaiCollationFullNames.Add("Urdu_100", new KeyValuePair<int, int>(1256, 1056));
      PreKatmaiCollationFullNames.Add("Uzbek_Latin_100", new KeyValuePair<int, int>(1254, 1091));
      PreKatmaiCollationFullNames.Add("Uzbek_Latin_90", new KeyValuePair<int, int>(1254, 1091));
      PreKatmaiCollationFullNames.Add("Vietnamese", new KeyValuePair<int, int>(1258, 1066));
      PreKatmaiCollationFullNames.Add("Vietnamese_100", new KeyValuePair<int, int>(1258, 1066));
      PreKatmaiCollationFullNames.Add("Welsh_100", new KeyValuePair<int, int>(1252, 1106));
      PreKatmaiCollationFullNames.Add("Yakut_100", new KeyValuePair<int, int>(1251, 1157));
    }

    /// <summary>
    /// Fills the full-name table. Because the table ignores case, Add would throw for two names
    /// that differ only in letter case. Values need not be unique: several BIN names share 80, and
    /// others share 104.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void FillKatmaiCollationSortID()
    {
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp437_BIN", 30);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp437_CS_AS", 31);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp437_CI_AS", 32);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Pref_CP437_CI_AS", 33);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp437_CI_AI", 34);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp850_BIN", 40);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp850_CS_AS", 41);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp850_CI_AS", 42);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Pref_CP850_CI_AS", 43);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp850_CI_AI", 44);
      KatmaiCollationSortID.Add("SQL_1Xcompat_CP850_CI_AS", 49);
      KatmaiCollationSortID.Add("Latin1_General_BIN", 50);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1_CS_AS", 51);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1_CI_AS", 52);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Pref_CP1_CI_AS", 53);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1_CI_AI", 54);
      KatmaiCollationSortID.Add("SQL_AltDiction_Cp850_CS_AS", 55);
      KatmaiCollationSortID.Add("SQL_AltDiction_Pref_CP850_CI_AS", 56);
      KatmaiCollationSortID.Add("SQL_AltDiction_Cp850_CI_AI", 57);
      KatmaiCollationSortID.Add("SQL_Scandinavian_Pref_Cp850_CI_AS", 58);
      KatmaiCollationSortID.Add("SQL_Scandinavian_Cp850_CS_AS", 59);
      KatmaiCollationSortID.Add("SQL_Scandinavian_Cp850_CI_AS", 60);
      KatmaiCollationSortID.Add("SQL_AltDiction_Cp850_CI_AS", 61);
      KatmaiCollationSortID.Add("Latin1_General_CS_AS", 71);
      KatmaiCollationSortID.Add("Latin1_General_CI_AS", 72);
      KatmaiCollationSortID.Add("Danish_Norwegian_CS_AS", 73);
      KatmaiCollationSortID.Add("Finnish_Swedish_CS_AS", 74);
      KatmaiCollationSortID.Add("Icelandic_CS_AS", 75);
      KatmaiCollationSortID.Add("Hungarian_BIN", 80);
      KatmaiCollationSortID.Add("Albanian_BIN", 80);
      KatmaiCollationSortID.Add("Croatian_BIN", 80);
      KatmaiCollationSortID.Add("Czech_BIN", 80);
      KatmaiCollationSortID.Add("Romanian_BIN", 80);
      KatmaiCollationSortID.Add("Slovak_BIN", 80);
      KatmaiCollationSortID.Add("Slovenian_BIN", 80);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1250_CS_AS", 81);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1250_CI_AS", 82);
      KatmaiCollationSortID.Add("SQL_Czech_Cp1250_CS_AS", 83);
      KatmaiCollationSortID.Add("SQL_Czech_Cp1250_CI_AS", 84);
      KatmaiCollationSortID.Add("SQL_Hungarian_Cp1250_CS_AS", 85);
      KatmaiCollationSortID.Add("SQL_Hungarian_Cp1250_CI_AS", 86);
      KatmaiCollationSortID.Add("SQL_Polish_Cp1250_CS_AS", 87);
      KatmaiCollationSortID.Add("SQL_Polish_Cp1250_CI_AS", 88);
      KatmaiCollationSortID.Add("SQL_Romanian_Cp1250_CS_AS", 89);
      KatmaiCollationSortID.Add("SQL_Romanian_Cp1250_CI_AS", 90);
      KatmaiCollationSortID.Add("SQL_Croatian_Cp1250_CS_AS", 91);
      KatmaiCollationSortID.Add("SQL_Croatian_Cp1250_CI_AS", 92);
      KatmaiCollationSortID.Add("SQL_Slovak_Cp1250_CS_AS", 93);
      KatmaiCollationSortID.Add("SQL_Slovak_Cp1250_CI_AS", 94);
      KatmaiCollationSortID.Add("SQL_Slovenian_Cp1250_CS_AS", 95);
      KatmaiCollationSortID.Add("SQL_Slovenian_Cp1250_CI_AS", 96);
      KatmaiCollationSortID.Add("Cyrillic_General_BIN", 104);
      KatmaiCollationSortID.Add("Ukrainian_BIN", 104);
      KatmaiCollationSortID.Add("Macedonian_FYROM_90_BIN", 104);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1251_CS_AS", 105);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1251_CI_AS", 106);
      KatmaiCollationSortID.Add("SQL_Ukrainian_Cp1251_CS_AS", 107);
      KatmaiCollationSortID.Add("SQL_Ukrainian_Cp1251_CI_AS", 108);
      KatmaiCollationSortID.Add("Greek_BIN", 112);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1253_CS_AS", 113);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1253_CI_AS", 114);
      KatmaiCollationSortID.Add("SQL_MixDiction_Cp1253_CS_AS", 120);
      KatmaiCollationSortID.Add("SQL_AltDiction_Cp1253_CS_AS", 121);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1253_CI_AI", 124);
      KatmaiCollationSortID.Add("Turkish_BIN", 128);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1254_CS_AS", 129);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1254_CI_AS", 130);
      KatmaiCollationSortID.Add("Hebrew_BIN", 136);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1255_CS_AS", 137);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1255_CI_AS", 138);
      KatmaiCollationSortID.Add("Arabic_BIN", 144);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1256_CS_AS", 145);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1256_CI_AS", 146);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1257_CS_AS", 153);
      KatmaiCollationSortID.Add("SQL_Latin1_General_Cp1257_CI_AS", 154);
      KatmaiCollationSortID.Add("SQL_Estonian_Cp1257_CS_AS", 155);
      KatmaiCollationSortID.Add("SQL_Estonian_Cp1257_CI_AS", 156);
      KatmaiCollationSortID.Add("SQL_Latvian_Cp1257_CS_AS", 157);
      KatmaiCollationSortID.Add("SQL_Latvian_Cp1257_CI_AS", 158);
      KatmaiCollationSortID.Add("SQL_Lithuanian_Cp1257_CS_AS", 159);
      KatmaiCollationSortID.Add("SQL_Lithuanian_Cp1257_CI_AS", 160);
      KatmaiCollationSortID.Add("SQL_Danish_Pref_Cp1_CI_AS", 183);
      KatmaiCollationSortID.Add("SQL_SwedishPhone_Pref_Cp1_CI_AS", 184);
      KatmaiCollationSortID.Add("SQL_SwedishStd_Pref_Cp1_CI_AS", 185);
      KatmaiCollationSortID.Add("SQL_Icelandic_Pref_Cp1_CI_AS", 186);
      KatmaiCollationSortID.Add("Japanese_BIN", 192);
      KatmaiCollationSortID.Add("Japanese_CI_AS", 193);
      KatmaiCollationSortID.Add("Korean_Wansung_BIN", 194);
      KatmaiCollationSortID.Add("Korean_Wansung_CI_AS", 195);
      KatmaiCollationSortID.Add("Chinese_Taiwan_Stroke_BIN", 196);
      KatmaiCollationSortID.Add("Chinese_Taiwan_Stroke_CI_AS", 197);
      KatmaiCollationSortID.Add("Chinese_PRC_BIN", 198);
      KatmaiCollationSortID.Add("Chinese_PRC_CI_AS", 199);
      KatmaiCollationSortID.Add("Japanese_CS_AS", 200);
      KatmaiCollationSortID.Add("Korean_Wansung_CS_AS", 201);
      KatmaiCollationSortID.Add("Chinese_Taiwan_Stroke_CS_AS", 202);
      KatmaiCollationSortID.Add("Chinese_PRC_CS_AS", 203);
      KatmaiCollationSortID.Add("Thai_BIN", 204);
      KatmaiCollationSortID.Add("Thai_CI_AS", 205);
      KatmaiCollationSortID.Add("Thai_CS_AS", 206);
      KatmaiCollationSortID.Add("SQL_EBCDIC037_CP1_CS_AS", 210);
      KatmaiCollationSortID.Add("SQL_EBCDIC273_CP1_CS_AS", 211);
      KatmaiCollationSortID.Add("SQL_EBCDIC277_CP1_CS_AS", 212);
      KatmaiCollationSortID.Add("SQL_EBCDIC278_CP1_CS_AS", 213);
      KatmaiCollationSortID.Add("SQL_EBCDIC280_CP1_CS_AS", 214);
      KatmaiCollationSortID.Add("SQL_EBCDIC284_CP1_CS_AS", 215);
      KatmaiCollationSortID.Add("SQL_EBCDIC285_CP1_CS_AS", 216);
      KatmaiCollationSortID.Add("SQL_EBCDIC297_CP1_CS_AS", 217);
    }


    /// <summary>
    /// Holds the exact string passed to FromName, which is also its cache key.
    /// </summary>
    private string myName;
    private bool myIsWindows;
    /// <summary>
    /// Stays null for a name made only of flag tokens, such as CI_AS. That name also keeps CodePage
    /// and LocaleID at -1.
    /// </summary>
    private string myDesignator;
    private SqlCollationSortMode mySortMode;
    /// <summary>
    /// Is -1 when the designator is not in the table; otherwise it is the table entry's Key, which
    /// can be 0.
    /// </summary>
    private int myCodePage;
    private int myLocaleID;
    /// <summary>
    /// Is 0 by default, 1 after a 90 token and 2 after a 100 token. If both tokens appear, the one
    /// further left decides.
    /// </summary>
    private int myLocaleVersion;
    private bool myUppercasePreference;
    private bool myCaseSensitive;
    private bool myAccentSensitive;
    private bool myKanaSensitive;
    private bool myWidthSensitive;
    private bool myIsUTF16;
    /// <summary>
    /// Starts as IgnoreKanaType combined with IgnoreWidth. Each flag token then adjusts it, unless
    /// BIN or BIN2 replaces it outright.
    /// </summary>
    private System.Data.SqlTypes.SqlCompareOptions myComparisonStyle;
    /// <summary>
    /// Is 0 when the full name is missing from the sort ID table.
    /// </summary>
    private int mySortID;

    public string Name
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return myName; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { myName = value; }
    }
    /// <summary>
    /// Is true unless a SQL, BIN or BIN2 token appears anywhere in the name, because nothing after
    /// the starting value sets it back to true.
    /// </summary>
    public bool IsWindows
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return myIsWindows; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { myIsWindows = value; }
    }
    public string Designator
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return myDesignator; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { myDesignator = value; }
    }
    /// <summary>
    /// Is Rules unless the name has a BIN or BIN2 token. If both appear, the one further left
    /// decides.
    /// </summary>
    public SqlCollationSortMode SortMode
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return mySortMode; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { mySortMode = value; }
    }
    public int CodePage
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return myCodePage; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { myCodePage = value; }
    }
    public int LocaleID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return myLocaleID; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { myLocaleID = value; }
    }
    public int LocaleVersion
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return myLocaleVersion; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { myLocaleVersion = value; }
    }
    /// <summary>
    /// Is true only when a PREF token appears in the name.
    /// </summary>
    public bool UppercasePreference
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return myUppercasePreference; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { myUppercasePreference = value; }
    }
    /// <summary>
    /// Is true after CS, BIN or BIN2 and false after CI. With none of these tokens it stays false,
    /// even though the comparison style then lacks IgnoreCase.
    /// </summary>
    public bool CaseSensitive
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return myCaseSensitive; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { myCaseSensitive = value; }
    }
    /// <summary>
    /// Is true after AS, BIN or BIN2 and false after AI. With none of these tokens it stays false
    /// while IgnoreNonSpace stays off.
    /// </summary>
    public bool AccentSensitive
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return myAccentSensitive; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { myAccentSensitive = value; }
    }
    public bool KanaSensitive
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return myKanaSensitive; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { myKanaSensitive = value; }
    }
    public bool WidthSensitive
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return myWidthSensitive; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { myWidthSensitive = value; }
    }
    /// <summary>
    /// Is true only when an SC token appears; no other token changes it.
    /// </summary>
    public bool IsUTF16
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return myIsUTF16; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { myIsUTF16 = value; }
    }
    public System.Data.SqlTypes.SqlCompareOptions ComparisonStyle
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return myComparisonStyle; }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set { myComparisonStyle = value; }
    }
    public int SortID
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get { return mySortID; }
      [MethodImpl(MethodImplOptions.NoInlining)]
        private set { mySortID = value; }
    }

    /// <summary>
    /// Is private so that instances come only from Create. Every property keeps its type default
    /// until Create assigns it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    private SqlCollationInfo()
    {
    }
  }
}
