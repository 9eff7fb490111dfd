/*
 * Builds series result text with fields separated by the U+001E control character and rows
 * separated by CRLF. Both SerieResult overloads write a 17-column header and take each row's fixed
 * cells from serieResultRow. The overload taking the whole serie also adds four cells per series
 * arrangement, found by matching class id and contestant UID in that arrangement's results. Values
 * are written raw, with no escaping, no byte-order mark and no sorting, so rows follow dictionary
 * enumeration order.
 */
using Common.Timing;
using Common.Timing.Communication;
using Common.Timing.Data;
using System.Collections.Generic;
using System.Linq;

namespace Common.ExportFormats
{
  /// <summary>
  /// Contains methods for dumping data seperated by \u001E and '\r\n'.
  /// Do not use in internal sync or similair.
  /// </summary>
  public class Internal
  {
    #region Serie
    public static string SerieResult(Timing.Data.Serie serie)
    {
      List<string> resultRows = new List<string>();

      //Head
      string head = $"Rank\u001ERankPoints\u001EParticipated" +
        "\u001EContestantId" +
        "\u001EFirstname\u001ESurname\u001EGender" +
        "\u001EClub\u001ETeam\u001ENation" +
        "\u001ETotalPoints\u001ETotalTime\u001ETotalTimeFormatted\u001ETotalDiffTimeFormatted" +
        "\u001EBonusSeconds" +
        "\u001EBirthdate" +
        "\u001EClassId";

      // Four header columns per arrangement. Each row adds exactly four cells per arrangement in
      // the same order, whether real or empty.
      foreach (SerieArrangement item in serie.SerieArrangement.Values)
      {
        head += $"\u001E{item.Arrangement.Navn}-Points";
        head += $"\u001E{item.Arrangement.Navn}-Time";
        head += $"\u001E{item.Arrangement.Navn}-TimeFormatted";
        head += $"\u001E{item.Arrangement.Navn}-DiffTimeFormatted";
      }
      head += "\r\n";

      foreach (KeyValuePair<int, Dictionary<int, SerieTid>> pass in serie.Result)
      {
        int classId = pass.Key;
        foreach (KeyValuePair<int, SerieTid> time in pass.Value)
        {
          SerieTid serieTime = time.Value;
          List<string> resultInPass = serieResultRow(serieTime, classId);

          foreach (SerieArrangement item in serie.SerieArrangement.Values)
          {
            bool found = false;
            foreach (KeyValuePair<int, Dictionary<int, Dictionary<int, Tid>>> arrangementPass in item.Result)
            {
              int arrangementClassId = arrangementPass.Key;
              foreach (KeyValuePair<int, Dictionary<int, Tid>> arrangementResult in arrangementPass.Value)
              {
                // Only the second-level key (class id) and the third-level key (contestant UID)
                // take part in matching.
                if (arrangementResult.Key != classId) continue;

                foreach (KeyValuePair<int, Tid> arrangementTime in arrangementResult.Value)
                {
                  if (arrangementTime.Key == serieTime.Utover.UID)
                  {
                    resultInPass.Add(arrangementTime.Value.SeriePoeng.ToString());
                    resultInPass.Add(arrangementTime.Value.AkkumulertTid.ToString());
                    resultInPass.Add(arrangementTime.Value.Formatert);
                    resultInPass.Add(arrangementTime.Value.Diff.KlasseFormatert);
                    found = true;
                    break;
                  }
                }
              }
            }
            // Empty placeholders keep the row's cell count equal to the header's.
            if (!found)
            {
              resultInPass.Add(string.Empty);
              resultInPass.Add(string.Empty);
              resultInPass.Add(string.Empty);
              resultInPass.Add(string.Empty);
            }

          }

          resultRows.Add(string.Join("\u001E", resultInPass));
        }
      }

      // head already ends with CRLF, and the last row has no trailing line break.
      return head + string.Join("\r\n", resultRows);
    }

    /// <summary>
    /// Writes only the 17 fixed columns for caller-supplied results keyed by class id; the inner
    /// dictionary keys are not written.
    /// </summary>
    public static string SerieResult(Dictionary<int, Dictionary<int, SerieTid>> items)
    {
      string head = $"Rank\u001ERankPoints\u001EParticipated" +
        "\u001EContestantId" +
        "\u001EFirstname\u001ESurname\u001EGender" +
        "\u001EClub\u001ETeam\u001ENation" +
        "\u001ETotalPoints\u001ETotalTime\u001ETotalTimeFormatted\u001ETotalDiffTimeFormatted" +
        "\u001EBonusSeconds\u001EBirthdate\u001EClassId" +
        "\r\n";

      List<string> resultRows = new List<string>();
      foreach (KeyValuePair<int, Dictionary<int, SerieTid>> pass in items)
      {
        int classId = pass.Key;
        foreach (KeyValuePair<int, SerieTid> time in pass.Value)
        {
          List<string> resultInPass = serieResultRow(time.Value, classId);
          resultRows.Add(string.Join("\u001E", resultInPass));
        }
      }

      return head + string.Join("\r\n", resultRows);
    }

    /// <summary>
    /// Cells follow header order exactly. Club falls back to the club object's Navn when Klubbnavn
    /// is null or empty, and Nation uses the three-letter ISO code. The birth date is written as
    /// yyyyMMdd, so 9 March 2001 becomes 20010309. Null strings become empty cells in string.Join.
    /// </summary>
    private static List<string> serieResultRow(SerieTid time, int classId)
    {
      return new List<string>
      {
        time.Rank.ToString(),
        time.RankPoeng.ToString(),
        time.AntallResultater.ToString(),

        time.Utover.UID.ToString(),
        time.Utover.Fornavn,
        time.Utover.Etternavn,
        time.Utover.Kjonn,
        string.IsNullOrEmpty(time.Utover.Klubbnavn)?time.Utover.Klubb.Navn:time.Utover.Klubbnavn,
        time.Utover.Team.Navn,
        time.Utover.Land.ISO3,

        time.Poeng.ToString(),
        time.Tid.ToString(),
        time.TidFormatert,
        time.DiffTime,
        time.BonusSekunder.ToString(),

        time.Utover.Fodt.ToString("yyyyMMdd"),

        classId.ToString()
      };
    }
    #endregion

  }
}
