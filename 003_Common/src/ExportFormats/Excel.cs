/*
 * Builds semicolon-separated spreadsheet text for series results, prefixed with a byte-order mark.
 * Both SerieResult overloads write a fixed 25-column header and walk the results class by class,
 * with rows sorted by class name and then rank. serieResultRow builds the fixed cells of each row.
 * The first overload also adds four cells per series arrangement, found by matching class id and
 * contestant UID in that arrangement's results. Every cell passes through format, which strips
 * double quotes and semicolons from text so a value cannot shift columns.
 */
using Common.Timing;
using Common.Timing.Communication;
using Common.Timing.Data;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Common.ExportFormats
{
  /// <summary>
  /// Contains methods for dumping data seperated by semicolon.
  /// Note that these are not semicolon escaped.
  /// Do not use in internal sync or similair.
  /// </summary>
  public class Excel
  {
    #region Serie

    public static string SerieResult(Timing.Data.Serie serie)
    {
      List<string> resultRows = new List<string>();

      //Head
      string head = $"Number;Firstname;Surname;Birthday;Gender;Club;Nation;Type;Class;Starttime;Finish;RankValue;ExitStatus;Rank;RankPoints;Participated;ContestantId;Team;TotalPoints;TotalTime;TotalTimeFormatted;TotalDiffTimeFormatted;BonusSeconds;ClassId;IOCCountryCode";

      // Each arrangement adds four header columns, so two arrangements give 25 + 8 = 33. Every row
      // must add exactly four cells per arrangement, in this same order of
      // serie.SerieArrangement.Values.
      foreach (SerieArrangement item in serie.SerieArrangement.Values)
      {
        head += $";{item.Arrangement.Navn}-Points";
        head += $";{item.Arrangement.Navn}-Time";
        head += $";{item.Arrangement.Navn}-TimeFormatted";
        head += $";{item.Arrangement.Navn}-DiffTimeFormatted";
      }
      head += "\r\n";

      // Running value for the Number column. It is not reset per class, so rows are numbered 1..N
      // across the whole export.
      int counter = 0;
      foreach (KeyValuePair<int, Dictionary<int, SerieTid>> pass in serie.Result)
      {
        int classId = pass.Key;

        // Within one result group, rows are ordered by class name and then by Rank.
        List<SerieTid> results = pass.Value.
          OrderBy(x => x.Value.Klasse.Navn).
          ThenBy(x => x.Value.Rank).
          Select(x => x.Value).ToList();

        foreach (SerieTid time in results)
        {
          counter++;
          List<string> resultInPass = serieResultRow(time, classId, counter, serie);

          foreach (SerieArrangement item in serie.SerieArrangement.Values)
          {
            bool found = false;
            // Matching uses only the second-level key, against classId, and the third-level key,
            // against the contestant UID. A hit yields Points, Time, TimeFormatted and
            // DiffTimeFormatted.
            foreach (KeyValuePair<int, Dictionary<int, Dictionary<int, Tid>>> arrangementPass in item.Result)
            {
              int arrangementClassId = arrangementPass.Key;
              foreach (KeyValuePair<int, Dictionary<int, Tid>> arrangementResult in arrangementPass.Value)
              {
                if (arrangementResult.Key != classId) continue;

                foreach (KeyValuePair<int, Tid> arrangementTime in arrangementResult.Value)
                {
                  if (arrangementTime.Key == time.Utover.UID)
                  {
                    resultInPass.Add(format(arrangementTime.Value.SeriePoeng));
                    resultInPass.Add(format(arrangementTime.Value.AkkumulertTid));
                    resultInPass.Add(format(arrangementTime.Value.Formatert));
                    resultInPass.Add(format(arrangementTime.Value.Diff.KlasseFormatert));
                    found = true;
                    break;
                  }
                }
              }
            }
            // A contestant with no result in this arrangement gets four empty cells, so later
            // cells stay under their headers.
            if (!found)
            {
              resultInPass.Add(format(string.Empty));
              resultInPass.Add(format(string.Empty));
              resultInPass.Add(format(string.Empty));
              resultInPass.Add(format(string.Empty));
            }

          }
          resultRows.Add(string.Join(";", resultInPass));
        }
      }

      // The U+FEFF mark lets spreadsheet programs read the text as UTF-8. head already ends with
      // CRLF, and the last row has no trailing line break.
      return "\uFEFF" + head + string.Join("\r\n", resultRows);
    }

    /// <summary>
    /// Writes only the 25 fixed columns for caller-supplied results keyed by class id. serie is
    /// used only for class names and the ranking mode.
    /// </summary>
    public static string SerieResult(Dictionary<int, Dictionary<int, SerieTid>> items, Timing.Data.Serie serie)
    {
      List<string> resultRows = new List<string>();

      //Head
      string head = $"Number;Firstname;Surname;Birthday;Gender;Club;Nation;Type;Class;Starttime;Finish;RankValue;ExitStatus;Rank;RankPoints;Participated;ContestantId;Team;TotalPoints;TotalTime;TotalTimeFormatted;TotalDiffTimeFormatted;BonusSeconds;ClassId;IOCCountryCode";

      int counter = 0;
      foreach (KeyValuePair<int, Dictionary<int, SerieTid>> pass in items)
      {
        int classId = pass.Key;

        List<SerieTid> results = pass.Value.
          OrderBy(x => x.Value.Klasse.Navn).
          ThenBy(x => x.Value.Rank).
          Select(x => x.Value).ToList();

        foreach (SerieTid time in results)
        {
          counter++;

          List<string> resultInPass = serieResultRow(time, classId, counter, serie);

          resultRows.Add(string.Join(";", resultInPass));
        }
      }

      // This header carries no CRLF of its own, so one is inserted before the rows.
      return "\uFEFF" + head + "\r\n" + string.Join("\r\n", resultRows);
    }

    private static List<string> serieResultRow(SerieTid time, int classId, int counter, Timing.Data.Serie serie)
    {
      // Club falls back to the club object's Navn when Klubbnavn is null or empty. Nation uses the
      // two-letter ISO code, while the last column uses the IOC code.
      List<string> resultInPass = new List<string>
      {
        format(counter),
        format(time.Utover.Fornavn),
        format(time.Utover.Etternavn),
        format(time.Utover.Aar.ToString()),
        format(time.Utover.Kjonn),
        format(string.IsNullOrEmpty(time.Utover.Klubbnavn) ? time.Utover.Klubb.Navn : time.Utover.Klubbnavn),
        format(time.Utover.Land.ISO2),
        format("Serie")
      };

      // Uses the master class's Navn when classId is known there, and otherwise the bare id
      // number.
      if (serie.Master.Klasser.ContainsKey(classId))
      {
        resultInPass.Add(format(serie.Master.Klasser[classId].Navn));
      }
      else
      {
        resultInPass.Add(format(classId));
      }
      resultInPass.Add(format("00:00:00.000"));
      resultInPass.Add(format("Mål"));

      // RankValue shows the formatted time when RangerEtter is RangerEtterType.T or 0; any other
      // mode shows points.
      if (serie.RangerEtter == Timing.Serie.RangerEtterType.T || serie.RangerEtter == 0)
      {
        resultInPass.Add(format(time.TidFormatert));
      }
      else
      {
        resultInPass.Add(format(time.Poeng));
      }
      resultInPass.Add(format("OK"));
      resultInPass.Add(format(time.Rank));
      resultInPass.Add(format(time.RankPoeng));
      resultInPass.Add(format(time.AntallResultater));
      resultInPass.Add(format(time.Utover.UID));
      resultInPass.Add(format(time.Utover.Team.Navn));
      resultInPass.Add(format(time.Poeng));
      resultInPass.Add(format(time.Tid));
      resultInPass.Add(format(time.TidFormatert));
      resultInPass.Add(format(time.DiffTime));
      resultInPass.Add(format(time.BonusSekunder));
      resultInPass.Add(format(classId));
      resultInPass.Add(format(time.Utover.Land.IOC));

      return resultInPass;
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Null becomes empty text. Numbers use plain ToString, so a double 1.5 may come out as 1,5
    /// under the current culture. DateTime is written in invariant culture with six fraction
    /// digits, such as 2020-05-01T09:30:00.000000. Other values have quotes and semicolons removed,
    /// so A;"B" becomes AB.
    /// </summary>
    private static string format(object value)
    {
      if (value == null) value = string.Empty;
      if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long || value is ulong || value is float || value is double || value is decimal)
      {
        return value.ToString();
      }

      if (value is DateTime)
      {
        string fmt = "yyyy-MM-ddTHH:mm:ss.ffffff";
        return ((DateTime)value).ToString(fmt, CultureInfo.InvariantCulture);
      }

      return value.ToString().Replace("\"", "").Replace(";", "");
    }
    #endregion
  }
}
