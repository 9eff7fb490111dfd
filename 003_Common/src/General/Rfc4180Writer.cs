/*
 * Writes a DataTable as delimited text: an optional header row of column names, then one line per
 * data row. Every header and cell goes through QuoteValue and is joined with the separator. Both
 * the separator and the qualifier can be changed per call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace Common.General
{
    public static class Rfc4180Writer
    {
        public static void WriteDataTable(DataTable sourceTable, TextWriter writer, bool includeHeaders, string separator = ",", string textqualifier = "\"")
        {
            if (includeHeaders)
            {
                List<string> headerValues = new List<string>();

                foreach (DataColumn column in sourceTable.Columns)
                {
                    headerValues.Add(QuoteValue(column.ColumnName, textqualifier: textqualifier));
                }

                writer.WriteLine(String.Join(separator, headerValues.ToArray()));
            }

            string[] items = null;


            foreach (DataRow row in sourceTable.Rows)
            {
                // Each cell is turned into text with ToString, so DBNull cells become empty quoted
                // fields.
                items = row.ItemArray.Select(o => QuoteValue(o.ToString(), textqualifier)).ToArray();
                writer.WriteLine(String.Join(separator, items));
            }

            // The writer is flushed but left open, so the caller still owns and disposes it.
            writer.Flush();
        }

        private static string QuoteValue(string value, string textqualifier = "\"")
        {
            // An empty qualifier returns values untouched.
            if (textqualifier.Length == 0)
                return value;

            // Qualifier characters inside the value are doubled before it is wrapped, so with the
            // default quote, say "5" inch is written as "say ""5"" inch".
            return textqualifier + value.Replace(textqualifier, textqualifier + textqualifier) + textqualifier;
        }
    }
}
