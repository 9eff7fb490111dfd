/*
 * Turns the timing data and headers of an HTTP request into what a FastReport template needs: data
 * tables, event or series metadata, report parameters and the path of the .frx file. Both
 * constructors read the Report* headers into Parameters. The data constructor then picks a
 * buildDatatable overload from the runtime type of the object it receives and puts that table into
 * Dataset, while a one-row event or series table goes into EventDataset. getReport finds the
 * template by searching a fixed chain of folders under the report_dir setting. Build must run
 * before GetDataset: it loads the template, registers both data sets and the parameters, rewrites
 * SQL placeholders into ODBC parameters and prepares the report.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Common.Timing;
using Common.Timing.Data;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.IO;
using Common.Timing.Communication;
using Common.DAO;
using Common.General;
using Common.ExportFormats;
using FastReport;

namespace Common.ActionResults
{
    public partial class FastReportData
    {
        /// <summary>
        /// Set by the data constructor to the kind of data received: result, teamcompetition,
        /// seriescontestant, series, contestant or free. When no ReportFile header is sent, it also
        /// serves as the template name, and it stays null for an object that matches no branch.
        /// </summary>
        public string Type { get; private set; }
        /// <summary>
        /// Full path of the resolved template, or an empty string when getReport found no file;
        /// only the data constructor sets it.
        /// </summary>
        public string Reportfile { get; private set; }
        /// <summary>
        /// The loaded template, which stays null until Build runs; GetDataset uses that null to
        /// tell that there is nothing to read yet.
        /// </summary>
        private Report report { get; set; }
        /// <summary>
        /// Value of the ReportTimeFormat header, an empty string when the header is absent.
        /// </summary>
        private string reportTimeFormat { get; set; }
        /// <summary>
        /// Locale passed to every translation lookup in translateString; a ReportLocale header
        /// replaces this default.
        /// </summary>
        private string reportLocale { get; set; } = "en";
        /// <summary>
        /// Receives the main data table. For diploma data it is replaced by the DataSet the diploma
        /// carries, so the result table ends up beside that set's own tables.
        /// </summary>
        public DataSet Dataset { get; private set; } = new DataSet();
        /// <summary>
        /// Receives the one-row EventAPI or SeriesAPI table; it stays empty for free DataTable
        /// input and for the request-only constructor.
        /// </summary>
        public DataSet EventDataset { get; private set; } = new DataSet();
        /// <summary>
        /// Report parameter names and values, filled once by setData. Entries go in with
        /// Dictionary.Add, so any name given twice throws ArgumentException, including a
        /// caller-supplied name that a header or the data path also adds.
        /// </summary>
        public Dictionary<string, object> Parameters { get; private set; } = new Dictionary<string, object>();
        /// <summary>
        /// Builds only the header-derived parameters and any extras, with no data tables, event
        /// table or template path; Build then needs the template name and event id passed to it.
        /// </summary>
        public FastReportData(HttpRequestMessage request, List<Tuple<string, object>> parameters = null)
        {
            setData(request, parameters);
        }

        /// <summary>
        /// Full setup: parameters first, then the data table chosen by the runtime type of data,
        /// the event or series table, the template path and the routing parameters taken from the
        /// URL.
        /// </summary>
        public FastReportData(object data, HttpRequestMessage request, List<Tuple<string, object>> parameters = null)
        {
            setData(data, request, parameters);
        }

        /// <summary>
        /// True whenever the header is present, whatever its value; used where a template must tell
        /// an absent header from one set to false.
        /// </summary>
        private bool gotParameter(string name, HttpRequestMessage request)
        {
            IEnumerable<string> values;
            return request.Headers != null && request.Headers.TryGetValues(name, out values);
        }

        /// <summary>
        /// Reads the first value of a header and converts it according to T: a string is returned
        /// as it is, a bool goes through bool.TryParse, and every other T goes through
        /// int.TryParse. A missing header or a value that fails to parse yields defaultValue; for
        /// example, ReportLimit set to "abc" with default 99999 returns 99999. The result is boxed
        /// as object, so callers cast it back to the type they asked for.
        /// </summary>
        public static object getHeader<T>(string name, HttpRequestMessage request, T defaultValue)
        {
            IEnumerable<string> values;
            if (request.Headers != null && request.Headers.TryGetValues(name, out values))
            {
                string value = values.FirstOrDefault();
                if (typeof(T) == typeof(string))
                {
                    // For strings the header value is returned without checks, so an empty header
                    // value arrives as an empty string rather than as the default.
                    return value;
                }
                else if (typeof(T) == typeof(bool))
                {
                    bool parsedVal;
                    if (bool.TryParse(value, out parsedVal))
                    {
                        return parsedVal;
                    }
                }
                else
                {
                    int parsedVal;
                    if (int.TryParse(value, out parsedVal))
                    {
                        return parsedVal;
                    }
                }
            }
            // For value types the boxed default is never null, so this branch always returns it;
            // only a null string default falls through to default(T), which is null as well.
            if (defaultValue != null)
            {
                return defaultValue;
            }
            return default(T);
        }

        private void setData(HttpRequestMessage request, List<Tuple<string, object>> parameters = null)
        {
            // The field's current value, "en", is passed as the default, so a request without the
            // header keeps English.
            reportLocale = (string)getHeader("ReportLocale", request, reportLocale);
            reportTimeFormat = (string)getHeader("ReportTimeFormat", request, "");

            // The casts match the type of each default given to getHeader, which also fixes the
            // type of the parameter value the template sees.
            Parameters.Add("ClassNewPage", (bool)getHeader("ReportClassNewPage", request, false));
            Parameters.Add("LicenceCode", (string)getHeader("ReportLicenceCode", request, ""));
            Parameters.Add("ShowFlag", (bool)getHeader("ReportShowFlag", request, false));
            Parameters.Add("ResultType", (string)getHeader("ReportResultType", request, "TOTAL"));
            Parameters.Add("ShowSportIcon", (bool)getHeader("ReportShowSportIcon", request, false));
            // Wraps the comma-separated field list in commas, so "Name,Club" becomes
            // ",Name,Club,". A template searching for ",Club," then matches whole entries only,
            // the first and last entries included.
            Parameters.Add("ReportFields", "," + (string)getHeader("ReportFields", request, "") + ",");
            Parameters.Add("ShowBackground", (bool)getHeader("ShowBackground", request, true));

            // Official is added only when the header exists, so a template can treat a missing key
            // differently from an explicit false.
            if (gotParameter("ReportOfficial", request))
            {
                Parameters.Add("Official", (bool)getHeader("ReportOfficial", request, false));
            }
            // Caller-supplied extras go in after the header values; reusing a name added above, or
            // one added later by the data constructor, throws.
            if (parameters != null)
            {
                foreach (Tuple<string, object> param in parameters)
                {
                    Parameters.Add(param.Item1, param.Item2);
                }
            }
        }


        /// <summary>
        /// The order of steps matters. Parameters are set first, the data table comes from the type
        /// dispatch, and the event id from the URL then drives the event table, the template lookup
        /// and the routing parameters added at the end.
        /// </summary>
        private void setData(object data, HttpRequestMessage request, List<Tuple<string, object>> parameters = null)
        {

            setData(request, parameters);

            DataTable dt = new DataTable();

            // Grouping that the per-group row limit of result tables counts by; defaults to class.
            string groupby = (string)getHeader("ReportGroupBy", request, "class");
            string reportfile = (string)getHeader("ReportFile", request, "");
            if (!string.IsNullOrEmpty(reportfile))
            {
                // Slashes are turned into backslashes and only the file name part is kept, so a
                // header such as "a/b/result.frx" arrives at getReport as "result.frx".
                reportfile = Path.GetFileName(reportfile.Replace('/', '\\')) ?? "";
            }
            bool statistics = (bool)getHeader("ReportResultStatistics", request, false);
            // Numeric headers default to 0 when absent or not an integer. raceId and organizerId
            // only steer the template search, while bib and contestantId only become parameters.
            int raceId = (int)getHeader("ReportRaceId", request, 0);
            int organizerId = (int)getHeader("ReportOrganizerId", request, 0);
            int bib = (int)getHeader("ReportContestantBib", request, 0);
            int contestantId = (int)getHeader("ReportContestantId", request, 0);
            // Maximum number of rows per group in result tables; the default of 99999 in effect
            // sets no limit.
            int limit = (int)getHeader("ReportLimit", request, 99999);

            // The branch order matters. The Resultset branch checks competition items before
            // series contestant data and series items, and an object that matches no branch leaves
            // dt as an empty, unnamed table with Type null.
            if (data is List<Resultset>)
            {
                Type = "result";

                List<Tid> times = new List<Tid>();
                // The times of all result sets are merged into one list, so sorting, grouping and
                // the limit apply across the sets rather than to each set.
                foreach (Resultset rs in data as List<Resultset>) times.AddRange(rs.Items);
                dt = buildDatatable(times, groupby, limit, statistics);
            }
            else if (data is Resultset)
            {
                if ((data as Resultset).CompetitionItems?.Count > 0)
                {
                    Type = "teamcompetition";
                    dt = buildDatatable((data as Resultset)?.CompetitionItems);
                }
                else if ((data as SerieContestantResultset)?.Series != null)
                {
                    Type = "seriescontestant";
                    dt = buildDatatable(data as SerieContestantResultset);
                }
                else if ((data as Resultset).SerieItems?.Count > 0)
                {
                    Type = "series";
                    dt = buildDatatable((data as Resultset)?.SerieItems);
                }
                else
                {
                    // A Resultset with no competition, series contestant or series data is treated
                    // as an ordinary result list.
                    Type = "result";
                    dt = buildDatatable((data as Resultset).Items, groupby, limit, statistics);
                }

            }
            else if (data is DeltakerSet)
            {
                // Start list data; the contestant overload runs with its default arguments.
                Type = "contestant";
                dt = buildDatatable(data as DeltakerSet);
            }
            else if (data is DataTable)
            {
                // A prepared DataTable is used as it is, under its own name, and gets no event
                // table below.
                Type = "free";
                dt = data as DataTable;
            }
            else if (data is DiplomaData)
            {
                // The diploma's own DataSet, when there is one, becomes the target so its tables
                // go to the report along with the results; null falls back to an empty set.
                Dataset = (data as DiplomaData).Data ?? new DataSet();

                Type = "result";
                // The diploma's StatisticItem is passed as sitem, which buildDatatable applies to
                // every row instead of looking statistics up per class and race.
                dt = buildDatatable((data as DiplomaData).Resultset.Items, groupby, limit, statistics, 0, (data as DiplomaData).StatisticItem);
            }

            // DataSet.Tables.Add throws on a duplicate table name, so an existing table with the
            // same name, such as a ResultAPI table in the diploma's DataSet, is removed and
            // replaced.
            if (Dataset.Tables.Contains(dt.TableName))
            {
                Dataset.Tables.Remove(dt.TableName);
            }
            Dataset.Tables.Add(dt);

            string pathAndQuery = request.RequestUri.PathAndQuery;

            var report_dir = Config.GetAppSetting<string>("report_dir", "");

            // The event id is the first run of digits that directly follows a slash, so
            // "/api/1234/Class?x=1" gives 1234 and "/v2/..." does not match. No match leaves 0,
            // and a digit run too large for int makes int.Parse throw OverflowException.
            int eventId = 0;
            Regex rgx = new Regex(@"\/(\d+)");
            var match = rgx.Match(pathAndQuery);
            if (match.Success)
            {
                eventId = int.Parse(match.Groups[1].ToString());
            }


            // Diploma data brings its own event. Free DataTable input gets no metadata table, the
            // two series types get a SeriesAPI table from the result set's Series, and all other
            // data loads the event from the cache by the URL id.
            if (data is DiplomaData)
            {
                EventDataset.Tables.Add(buildEventTable(eventId, (data as DiplomaData).Event));
            }
            else if (!(data is DataTable))
            {
                if (Type == "series" || Type == "seriescontestant")
                {
                    EventDataset.Tables.Add(buildSeriesTable((data as Resultset).Series));
                }
                else
                {
                    EventDataset.Tables.Add(buildEventTable(eventId));
                }
            }

            // Without a ReportFile header the Type string is the template name, so "result" is
            // looked up as result.frx through getReport's chain. A series UID, which only
            // Resultset data with Series supplies, limits the search to the series folder.
            Reportfile = getReport(eventId, raceId, organizerId, string.IsNullOrEmpty(reportfile) ? Type : reportfile, (data as Resultset)?.Series?.UID ?? 0);

            string reporttype = "total";

            // The first matching path fragment wins and the matching is case-sensitive; a path
            // containing none of them gives total.
            if (pathAndQuery.Contains("/Class"))
            {
                reporttype = "class";
            }
            else if (pathAndQuery.Contains("/Gender"))
            {
                reporttype = "gender";
            }
            else if (pathAndQuery.Contains("/Search"))
            {
                reporttype = "search";
            }
            else if (pathAndQuery.Contains("/Competition"))
            {
                reporttype = "teamcompetition";
            }

            // These Adds run after the caller's extras, so extras must not use any of these names.
            Parameters.Add("type", groupby);
            Parameters.Add("reporttype", reporttype);

            // The same values go out under several names: contestantId and DeltakerUID, then
            // contestantBib, Startnum and bib, then eventId, ArrUID and ArrID. A template that
            // reads any one of those names therefore gets the value.
            Parameters.Add("contestantId", contestantId);
            Parameters.Add("DeltakerUID", contestantId);

            Parameters.Add("contestantBib", bib);
            Parameters.Add("eventId", eventId);

            Parameters.Add("Startnum", bib);
            Parameters.Add("bib", bib);
            Parameters.Add("ArrUID", eventId);
            Parameters.Add("ArrID", eventId);
        }

        /// <summary>
        /// Builds one row per time of a single contestant, covering every event of a series. A
        /// first pass counts every time flagged SerieGjeldende across all events and classes. The
        /// second pass writes that total into NumUsed on every row, so with six rows of which four
        /// count, each row carries 4. Name and club come from the first SerieItems entry only, and
        /// an empty SerieItems makes First() throw.
        /// </summary>
        private DataTable buildDatatable(SerieContestantResultset srs)
        {
            Serie serie = srs.Series;
            DataTable dt = new DataTable("SerieContestantAPI");
            dt.Columns.Add("Name");
            dt.Columns.Add("Club");
            dt.Columns.Add("ClassName");
            dt.Columns.Add("EventName");
            dt.Columns.Add("Rank", typeof(int));
            dt.Columns.Add("Time");
            dt.Columns.Add("Points");
            dt.Columns.Add("Used", typeof(bool));
            dt.Columns.Add("NumUsed", typeof(int));

            int numUsed = 0;

            // The loops nest through the series events, their result groups, and class-keyed
            // entries whose values are the individual times; the second loop walks the same
            // structure in the same order.
            foreach (var arr in serie.SerieArrangement.Values)
            {
                foreach (var times in arr.Result.Values)
                {
                    foreach (var time in times)
                    {
                        foreach (var t in time.Value.Values)
                        {
                            if (t.SerieGjeldende) numUsed++;
                        }
                    }
                }
            }


            // The same person is used for every row, so this table assumes the result set holds
            // one contestant.
            Utover utover = srs.SerieItems.First().Utover;

            foreach (var arr in serie.SerieArrangement.Values)
            {
                foreach (var times in arr.Result.Values)
                {
                    foreach (var time in times)
                    {
                        foreach (var t in time.Value.Values)
                        {
                            DataRow row = dt.NewRow();

                            row.SetField("Name", utover.NavnFormatert);
                            row.SetField("EventName", arr.Arrangement.Navn);
                            row.SetField("Rank", t.Plassering.Klasse);
                            // time.Key is the class key used to look the class name up in the
                            // series master.
                            row.SetField("ClassName", serie.Master.Klasser[time.Key].Navn);
                            // Team and club names are joined with a space and trimmed, so when one
                            // name is empty no stray space is left.
                            row.SetField("Club", (utover.Team.Navn + " " + utover.Klubb.Navn).Trim());
                            // A row whose status is not TIME shows the translation of the key
                            // rep.<status>; timed rows show the formatted time.
                            row.SetField("Time", t.StatusTekst != "TIME" ? translateString("{rep." + t.StatusTekst + "}") : t.Formatert);
                            row.SetField("Points", t.SeriePoeng.ToString());
                            row.SetField("Used", t.SerieGjeldende);
                            row.SetField("NumUsed", numUsed);

                            dt.Rows.Add(row);
                        }
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// Adds an empty ResultAPI table with the full result schema, so a diploma template can
        /// bind to its columns without data. DataSet.Tables.Add throws if a ResultAPI table is
        /// already present.
        /// </summary>
        public void AddEmptyDiplomaSet()
        {
            Dataset.Tables.Add(buildDatatable(new List<Tid>()));
        }

        /// <summary>
        /// Resolves a template name to an existing file, returning "" when nothing matches. A path
        /// that already exists is returned as given; the admin folder is tried next with the name
        /// unchanged. Then ".frx" is removed and the chain under report_dir is searched. With
        /// seriesuid above 0 only the series folder counts. Otherwise, for name result, event 10,
        /// race 2 and organizer 5, the order is custom\event\10\2, custom\event\10,
        /// custom\organizer\5 and then default, each looked up for result.frx.
        /// </summary>
        private string getReport(int eventId, int raceId, int organizerId, string reportfile, int seriesuid=0)
        {
            if (File.Exists(reportfile))
            {
                return reportfile;
            }
            // A null or empty name stops here; the File.Exists check above returns false for it.
            if (string.IsNullOrEmpty(reportfile))
            {
                return "";
            }
            var report_dir = Config.GetAppSetting<string>("report_dir", "");
            var report_dir_admin = Config.GetAppSetting<string>("report_dir_admin", "");

            // The admin folder is consulted only when the setting is non-empty, and it takes
            // precedence over every folder under report_dir.
            if (!string.IsNullOrEmpty(report_dir_admin) && File.Exists(string.Format("{0}\\{1}", report_dir_admin, reportfile)))
            {
                return string.Format("{0}\\{1}", report_dir_admin, reportfile);
            }
            // Replace removes every ".frx" in the name, not only a trailing one, and the searches
            // below append ".frx" again.
            reportfile = reportfile.Replace(".frx", "");
            // Series templates have no fallback to event, organizer or default folders: a missing
            // series file yields "".
            if (seriesuid>0)
            {
                var reportfile3 = string.Format("{0}\\custom\\series\\{1}\\{2}.frx", report_dir, seriesuid, reportfile);
                if (File.Exists(reportfile3))
                {
                    return reportfile3;
                }
                return "";

            }
            else
            {
                var reportfile1 = string.Format("{0}\\custom\\event\\{1}\\{2}\\{3}.frx", report_dir, eventId, raceId, reportfile);
                var reportfile2 = string.Format("{0}\\custom\\event\\{1}\\{2}.frx", report_dir, eventId, reportfile);
                var reportfile3 = string.Format("{0}\\custom\\organizer\\{1}\\{2}.frx", report_dir, organizerId, reportfile);
                var reportfile4 = string.Format("{0}\\default\\{1}.frx", report_dir, reportfile);
                if (File.Exists(reportfile1))
                {
                    return reportfile1;
                }
                if (File.Exists(reportfile2))
                {
                    return reportfile2;
                }
                if (File.Exists(reportfile3))
                {
                    return reportfile3;
                }
                if (File.Exists(reportfile4))
                {
                    return reportfile4;
                }
                return "";
            }
        }

        /// <summary>
        /// One-row table with the series header fields, used for the series and seriescontestant
        /// templates.
        /// </summary>
        private DataTable buildSeriesTable(Serie series)
        {
            DataTable dt = new DataTable("SeriesAPI")
            {
                Columns = {
                    {"SeriesName", typeof(string) },
                    {"SeriesId", typeof(int) },
                    {"SeriesSeason", typeof(int) },
                    {"SeriesShowPoints", typeof(bool) },
                    {"SeriesShowTime", typeof(bool) }
                }
            };

            DataRow row = dt.NewRow();
            row.SetField("SeriesName", series.Navn);
            row.SetField("SeriesId", series.UID);
            row.SetField("SeriesSeason", series.Sesong);
            row.SetField("SeriesShowPoints", series.VisPoengAkkumulert);
            row.SetField("SeriesShowTime", series.VisTidAkkumulert);
            dt.Rows.Add(row);
            return dt;
        }

        /// <summary>
        /// One-row EventAPI table. An event passed in is used as it is; otherwise the event is
        /// fetched by id from the version2 cache. Every field is read without null checks, so the
        /// event and its city, country, organizer, sport, setup and theme must all be present.
        /// </summary>
        private DataTable buildEventTable(int eventId, TALVAVEX.Data.Event useevent = null)
        {
            TALVAVEX.Data.Event @event = null;
            if (useevent == null)
            {
                @event = Common.DAO.version2.CacheManager.Instance.GetEvent(eventId);
            }
            else
            {
                @event = useevent;
            }
            DataTable dt = new DataTable("EventAPI")
            {
                Columns = {
                {"EventName", typeof(string) },
                {"EventDate", typeof(DateTime) },
                {"EventLocation", typeof(string) },
                {"EventLocationCountryISO2", typeof(string) },
                {"EventLocationCountryIOC", typeof(string) },
                {"ThemeId", typeof(int) },
                {"Organizer", typeof(string) },
                {"EventGotLaps", typeof(bool ) },
                {"RaceTypeCode", typeof(string) },
                {"RaceTypeId", typeof(int) },
                {"ShowDistance", typeof(bool ) },
                {"ThemeKey", typeof(string) },
                {"ThemeName", typeof(string) },
                {"ThemePath", typeof(string) },
                {"SportId", typeof(int) },
                {"OrganizerID", typeof(int) },
                {"OrganizerName", typeof(string) },
                {"EventID", typeof(int) }
                }
            };

            DataRow row = dt.NewRow();
            row.SetField("EventName", @event.Name);
            row.SetField("EventDate", @event.Starttime);
            row.SetField("EventLocation", @event.City.Name);
            // ISO2 is lowercased and the IOC code is not, the same convention the CountryISO2 and
            // NationISO columns of the result table follow.
            row.SetField("EventLocationCountryISO2", @event.City.Country.Iso2.ToLower());
            row.SetField("EventLocationCountryIOC", @event.City.Country.Ioc);
            row.SetField("Organizer", @event.Organizer.Name);
            row.SetField("RaceTypeCode", @event.Sport.Code);
            row.SetField("RaceTypeId", @event.Sport.Id);
            row.SetField("ShowDistance", @event.Setup.ShowDistance);
            row.SetField("EventGotLaps", @event.GotRounds);
            row.SetField("ThemeKey", @event.Theme.Key);
            row.SetField("ThemeId", @event.Theme.Id);
            row.SetField("ThemeName", @event.Theme.Name);
            row.SetField("ThemePath", @event.Theme.Path);
            row.SetField("SportId", @event.Sport.Id);
            row.SetField("OrganizerID", @event.Organizer.Id);
            row.SetField("OrganizerName", @event.Organizer.Name);
            row.SetField("EventID", @event.Id);
            dt.Rows.Add(row);
            return dt;
        }

        /// <summary>
        /// One row per team competition time. The raw numbers sit next to their text forms, and the
        /// total and the diff are formatted by the shared Time.FormatMsTime with identical
        /// arguments, so the two read alike.
        /// </summary>
        private DataTable buildDatatable(List<KonkurranseTid> times)
        {
            DataTable dt = new DataTable("TeamCompetitionAPI");
            dt.Columns.Add("TeamName");
            dt.Columns.Add("TeamId", typeof(int));
            dt.Columns.Add("Time", typeof(long));
            dt.Columns.Add("FormattedTime");
            dt.Columns.Add("Rank", typeof(int));
            dt.Columns.Add("DiffTime", typeof(long));
            dt.Columns.Add("FormattedDiffTime");
            dt.Columns.Add("CompetitionId", typeof(int));
            dt.Columns.Add("CompetitionName");

            foreach (var time in times)
            {
                DataRow row = dt.NewRow();
                row.SetField("TeamName", time.Navn);
                row.SetField("TeamId", time.LagUID);
                row.SetField("Time", time.AkkumulertTid);
                row.SetField("FormattedTime", Common.Utils.Time.FormatMsTime(time.AkkumulertTid, 2, true, true, false));
                row.SetField("Rank", time.Plassering);
                row.SetField("DiffTime", time.Diff);
                row.SetField("FormattedDiffTime", Common.Utils.Time.FormatMsTime(time.Diff, 2, true, true, false));
                row.SetField("CompetitionId", time.Konkurranse.UID);
                row.SetField("CompetitionName", time.Konkurranse.Navn);

                dt.Rows.Add(row);

            }
            return dt;
        }

        /// <summary>
        /// Series standings table. It carries the ResultAPI name like the single-event result table
        /// but has its own columns, so a series template must bind to these names. Index is
        /// 1-based, Starttime and Finish are empty, and ExitStatus is always OK.
        /// </summary>
        private DataTable buildDatatable(List<SerieTid> times)
        {
            DataTable dt = new DataTable("ResultAPI");
            dt.Columns.Add("Index", typeof(int));
            dt.Columns.Add("Firstname");
            dt.Columns.Add("Surname");
            dt.Columns.Add("Birthdate", typeof(DateTime));
            dt.Columns.Add("Gender");
            dt.Columns.Add("Club");
            dt.Columns.Add("Nation");
            dt.Columns.Add("Type");
            dt.Columns.Add("Class");
            dt.Columns.Add("Starttime");
            dt.Columns.Add("Finish");
            dt.Columns.Add("RankValue");
            dt.Columns.Add("ExitStatus");
            dt.Columns.Add("Rank", typeof(int));
            dt.Columns.Add("RankPoints", typeof(double));
            dt.Columns.Add("Participated", typeof(int));
            dt.Columns.Add("ParticipantId", typeof(int));
            dt.Columns.Add("Team");
            dt.Columns.Add("TotalPoints", typeof(decimal));
            dt.Columns.Add("TotalTime", typeof(long));
            dt.Columns.Add("TotaltimeFormatted");
            dt.Columns.Add("TotalDiffTimeFormatted");
            dt.Columns.Add("BonusSeconds", typeof(int));
            dt.Columns.Add("ClassId", typeof(int));
            dt.Columns.Add("City");
            dt.Columns.Add("IOCCountryCode");
            dt.Columns.Add("NameFormatted");
            dt.Columns.Add("TotalPointsFormatted", typeof(double));

            int idx = 0;
            foreach (SerieTid time in times)
            {
                // Incremented before use, so the first row gets Index 1.
                idx++;
                DataRow row = dt.NewRow();
                row.SetField("Index", idx);
                row.SetField("Firstname", time.Utover.Fornavn);
                row.SetField("Surname", time.Utover.Etternavn);
                row.SetField("Birthdate", time.Utover.Fodt);
                row.SetField("Gender", time.Utover.Kjonn);
                row.SetField("Club", time.Klubb);
                row.SetField("Nation", time.Utover.Land.ISO2);
                row.SetField("Type", "Serie");
                row.SetField("Class", time.Klasse.Navn);
                row.SetField("Starttime", "");
                row.SetField("Finish", "");
                row.SetField("RankValue", time.RankPoeng.ToString());
                row.SetField("ExitStatus", "OK");
                row.SetField("Rank", time.Rank);
                row.SetField("RankPoints", time.RankPoeng);
                row.SetField("Participated", time.AntallResultater);
                row.SetField("ParticipantId", time.Utover.UID);
                row.SetField("Team", time.Utover.Team.Navn);
                row.SetField("TotalPoints", time.Poeng);
                row.SetField("TotalTime", time.Tid);
                row.SetField("TotaltimeFormatted", time.TidFormatert);
                row.SetField("TotalDiffTimeFormatted", time.DiffTime);
                row.SetField("BonusSeconds", time.BonusSekunder);
                row.SetField("ClassId", time.Klasse.UID);
                row.SetField("City", time.Utover.Poststed);
                row.SetField("IOCCountryCode", time.Utover.Land.IOC);
                row.SetField("NameFormatted", time.Utover.NavnFormatert);
                // The same points again, as a double, beside the decimal TotalPoints column.
                row.SetField("TotalPointsFormatted", (double)time.Poeng);
                dt.Rows.Add(row);
            }

            return dt;
        }

        /// <summary>
        /// Main result table: one row per passing time, sorted by accumulated time without penalty.
        /// Rows beyond the limit of their group are skipped, and the prize and validation columns
        /// come from the statistics. When all kept rows belong to one contestant whose last row is
        /// at a finish point, the finish ranks and up to nine public intermediate points are copied
        /// into every row.
        /// </summary>
        private DataTable buildDatatable(List<Tid> times, string groupby = "", int limit = 99999, bool statistics = false, int eventId = 0, StatisticItem sitem = null)
        {
            
            if (eventId > 0 && !string.IsNullOrEmpty(reportTimeFormat))
            {
                CacheManager.Instance.GetEvent(eventId);
            }

            // Number of rows kept so far per group id, checked against limit.
            Dictionary<int, int> groups = new Dictionary<int, int>();

            DataTable dt = new DataTable("ResultAPI");
            dt.Columns.Add("idx", typeof(int));
            dt.Columns.Add("ContestantId", typeof(int));
            dt.Columns.Add("ParticipantId", typeof(int));
            dt.Columns.Add("RaceContestantId", typeof(int));
            dt.Columns.Add("Bib", typeof(int));
            dt.Columns.Add("Firstname");
            dt.Columns.Add("Surname");
            dt.Columns.Add("NameFormatted");
            dt.Columns.Add("Gender");
            dt.Columns.Add("BirthDateTime", typeof(DateTime));
            dt.Columns.Add("City");
            dt.Columns.Add("Nation");
            dt.Columns.Add("ClubId", typeof(int));
            dt.Columns.Add("Club");
            dt.Columns.Add("TeamId", typeof(int));
            dt.Columns.Add("Team");
            dt.Columns.Add("ClubTeamFormatted");
            dt.Columns.Add("Chips");
            dt.Columns.Add("EventId", typeof(int));
            dt.Columns.Add("EventName");
            dt.Columns.Add("ClassId", typeof(int));
            dt.Columns.Add("ClassName");
            dt.Columns.Add("GroupId", typeof(int));
            dt.Columns.Add("GroupName");
            dt.Columns.Add("RaceId", typeof(int));
            dt.Columns.Add("RaceName");
            dt.Columns.Add("PointId", typeof(int));
            dt.Columns.Add("PointName");
            dt.Columns.Add("PointNumber", typeof(int));
            dt.Columns.Add("Lap", typeof(int));
            dt.Columns.Add("Status");
            dt.Columns.Add("Communique");
            dt.Columns.Add("Penalty");
            dt.Columns.Add("PassingTime", typeof(DateTime));
            dt.Columns.Add("AccumulatedTime", typeof(long));
            dt.Columns.Add("TimeFormatted");
            dt.Columns.Add("NetTime", typeof(long));
            dt.Columns.Add("NetTimeFormatted");
            dt.Columns.Add("TimeSmoothed", typeof(long));
            dt.Columns.Add("TimeSmoothedFormatted");
            dt.Columns.Add("LapTime", typeof(long));
            dt.Columns.Add("LapTimeFormatted");
            dt.Columns.Add("LapNetTime", typeof(long));
            dt.Columns.Add("LapNetTimeFormatted");
            dt.Columns.Add("LapTimeSmoothed", typeof(long));
            dt.Columns.Add("RankTotal", typeof(int));
            dt.Columns.Add("DiffTimeTotal", typeof(long));
            dt.Columns.Add("DiffTimeTotalFormatted");
            dt.Columns.Add("DiffRoundsTotal", typeof(int));
            dt.Columns.Add("RankClass", typeof(int));
            dt.Columns.Add("DiffTimeClass", typeof(long));
            dt.Columns.Add("DiffTimeClassFormatted");
            dt.Columns.Add("DiffRoundsClass", typeof(int));
            dt.Columns.Add("RankGender", typeof(int));
            dt.Columns.Add("DiffTimeGender", typeof(long));
            dt.Columns.Add("DiffTimeGenderFormatted");
            dt.Columns.Add("DiffRoundsGender", typeof(int));
            dt.Columns.Add("StartingTime", typeof(DateTime));
            dt.Columns.Add("StartingTimeFormatted");
            dt.Columns.Add("WaveStartingTime", typeof(DateTime));
            dt.Columns.Add("WaveStartingTimeFormatted");
            dt.Columns.Add("IOCCountryCode");
            dt.Columns.Add("SplitTime", typeof(long));
            dt.Columns.Add("SplitRankTotal", typeof(int));
            dt.Columns.Add("SplitRankGender", typeof(int));
            dt.Columns.Add("SplitRankClass", typeof(int));
            dt.Columns.Add("TrendTotal", typeof(int));
            dt.Columns.Add("TrendGender", typeof(int));
            dt.Columns.Add("TrendClass", typeof(int));
            dt.Columns.Add("RelayParticipantName");
            dt.Columns.Add("ContestantPoints", typeof(decimal));
            dt.Columns.Add("PriceType", typeof(int));
            dt.Columns.Add("PriceShare", typeof(decimal));
            dt.Columns.Add("Price", typeof(bool));
            dt.Columns.Add("StationRoleKm", typeof(decimal));
            dt.Columns.Add("StationRoleIsFinish", typeof(bool));
            dt.Columns.Add("SplitTotalSpeed", typeof(decimal));
            dt.Columns.Add("SplitTotalTempo", typeof(decimal));
            dt.Columns.Add("SplitFormatted");
            dt.Columns.Add("SplitTempo", typeof(decimal));
            dt.Columns.Add("SplitSpeed", typeof(decimal));
            dt.Columns.Add("CountryISO2");
            dt.Columns.Add("RankTotalFinish", typeof(int));
            dt.Columns.Add("RankClassFinish", typeof(int));
            dt.Columns.Add("RankGenderFinish", typeof(int));
            dt.Columns.Add("TimeFormattedFinish");
            dt.Columns.Add("TimeFinish", typeof(long));
            dt.Columns.Add("RankTotalIM1", typeof(int));
            dt.Columns.Add("RankClassIM1", typeof(int));
            dt.Columns.Add("RankGenderIM1", typeof(int));
            dt.Columns.Add("TimeFormattedIM1");
            dt.Columns.Add("TimeIM1", typeof(long));
            dt.Columns.Add("PointNameIM1");
            dt.Columns.Add("KmIM1", typeof(decimal));
            dt.Columns.Add("RankTotalIM2", typeof(int));
            dt.Columns.Add("RankClassIM2", typeof(int));
            dt.Columns.Add("RankGenderIM2", typeof(int));
            dt.Columns.Add("TimeFormattedIM2");
            dt.Columns.Add("TimeIM2", typeof(long));
            dt.Columns.Add("PointNameIM2");
            dt.Columns.Add("KmIM2", typeof(decimal));
            dt.Columns.Add("RankTotalIM3", typeof(int));
            dt.Columns.Add("RankClassIM3", typeof(int));
            dt.Columns.Add("RankGenderIM3", typeof(int));
            dt.Columns.Add("TimeFormattedIM3");
            dt.Columns.Add("TimeIM3", typeof(long));
            dt.Columns.Add("PointNameIM3");
            dt.Columns.Add("KmIM3", typeof(decimal));
            dt.Columns.Add("RankTotalIM4", typeof(int));
            dt.Columns.Add("RankClassIM4", typeof(int));
            dt.Columns.Add("RankGenderIM4", typeof(int));
            dt.Columns.Add("TimeFormattedIM4");
            dt.Columns.Add("TimeIM4", typeof(long));
            dt.Columns.Add("PointNameIM4");
            dt.Columns.Add("KmIM4", typeof(decimal));
            dt.Columns.Add("RankTotalIM5", typeof(int));
            dt.Columns.Add("RankClassIM5", typeof(int));
            dt.Columns.Add("RankGenderIM5", typeof(int));
            dt.Columns.Add("TimeFormattedIM5");
            dt.Columns.Add("TimeIM5", typeof(long));
            dt.Columns.Add("PointNameIM5");
            dt.Columns.Add("KmIM5", typeof(decimal));
            dt.Columns.Add("RankTotalIM6", typeof(int));
            dt.Columns.Add("RankClassIM6", typeof(int));
            dt.Columns.Add("RankGenderIM6", typeof(int));
            dt.Columns.Add("TimeFormattedIM6");
            dt.Columns.Add("TimeIM6", typeof(long));
            dt.Columns.Add("PointNameIM6");
            dt.Columns.Add("KmIM6", typeof(decimal));
            dt.Columns.Add("RankTotalIM7", typeof(int));
            dt.Columns.Add("RankClassIM7", typeof(int));
            dt.Columns.Add("RankGenderIM7", typeof(int));
            dt.Columns.Add("TimeFormattedIM7");
            dt.Columns.Add("TimeIM7", typeof(long));
            dt.Columns.Add("PointNameIM7");
            dt.Columns.Add("KmIM7", typeof(decimal));
            dt.Columns.Add("RankTotalIM8", typeof(int));
            dt.Columns.Add("RankClassIM8", typeof(int));
            dt.Columns.Add("RankGenderIM8", typeof(int));
            dt.Columns.Add("TimeFormattedIM8");
            dt.Columns.Add("TimeIM8", typeof(long));
            dt.Columns.Add("PointNameIM8");
            dt.Columns.Add("KmIM8", typeof(decimal));
            dt.Columns.Add("RankTotalIM9", typeof(int));
            dt.Columns.Add("RankClassIM9", typeof(int));
            dt.Columns.Add("RankGenderIM9", typeof(int));
            dt.Columns.Add("TimeFormattedIM9");
            dt.Columns.Add("TimeIM9", typeof(long));
            dt.Columns.Add("PointNameIM9");
            dt.Columns.Add("KmIM9", typeof(decimal));
            dt.Columns.Add("IsFinish", typeof(int));
            dt.Columns.Add("ShowRank", typeof(bool));
            dt.Columns.Add("ShowTime", typeof(bool));
            dt.Columns.Add("ValidationTime", typeof(long));
            dt.Columns.Add("ValidationTimeFormatted");
            dt.Columns.Add("ValidationTimePassed", typeof(bool));
            dt.Columns.Add("SplitKm", typeof(decimal));
            dt.Columns.Add("Points", typeof(decimal));
            dt.Columns.Add("NationISO");
            dt.Columns.Add("NationIOC");
            dt.Columns.Add("Region");
            dt.Columns.Add("PointKm", typeof(decimal));
            dt.Columns.Add("PointDistance", typeof(decimal));
            dt.Columns.Add("PointIsFinish", typeof(bool));
            dt.Columns.Add("PointIsPublic", typeof(bool));
            dt.Columns.Add("ClassIsRanked", typeof(bool));
            dt.Columns.Add("ClassGender");
            dt.Columns.Add("ClassAgeFrom", typeof(int));
            dt.Columns.Add("ClassAgeTo", typeof(int));
            dt.Columns.Add("UCICode");
            dt.Columns.Add("FISCode");
            dt.Columns.Add("ContestantTeamId", typeof(int));
            dt.Columns.Add("ContestantTeamName");
            dt.Columns.Add("ContestantTeamShortName");
            dt.Columns.Add("ContestantTeamLeader");
            dt.Columns.Add("Participated", typeof(int));

            // State carried across the loop: lazily loaded statistics, whether all kept rows share
            // one contestant, and the last kept row.
            Dictionary<string, StatisticItem> statistic = null;
            bool equalcontestant = true;
            int prevcontestantid = 0;
            DataRow finishRow = null;

            int idx = 0;



            // OrderBy is stable, so times that compare equal keep their input order.
            foreach (Tid time in times.OrderBy(t => t.AkkumulertTidUtenTillegg))
            {
                // Statistics are loaded once, from the event of the first time, and reused for
                // every row.
                if (statistics && statistic == null)
                {
                    statistic = CacheManager.Instance.ResultStatistics(time.Arrangement.UID);
                }
                int groupId = 0;

                // total groups by race and class groups by class; gender puts female (2) against
                // everyone else (1). Any other value leaves groupId at 0, so the limit then counts
                // all rows together.
                if (groupby == "total")
                {
                    groupId = time.Deltaker.EtappeDeltaker[time.EtappeDeltakerUID].Etappe.UID;
                }
                else if (groupby == "class")
                {
                    groupId = time.Deltaker.Klasse.UID;
                }
                else if (groupby == "gender")
                {
                    groupId = time.Deltaker.Utover.Kjonn.ToLower() == "f" ? 2 : 1;
                }

                int groupCount = groups.ContainsKey(groupId) ? groups[groupId] : 0;

                // For example, with limit 3 and class grouping, five class A times keep the three
                // fastest class A rows, while each other class is counted separately.
                if (groupCount >= limit)
                {
                    continue;
                }


                DataRow row = dt.NewRow();

                // idx counts only kept rows and starts at 0.
                row.SetField("idx", idx++);
                row.SetField("ContestantId", time.Deltaker.UID);
                row.SetField("ParticipantId", time.Deltaker.Utover.UID);
                row.SetField("RaceContestantId", time.EtappeDeltakerUID);
                // A contestant without a bib gets 0.
                row.SetField("Bib", time.Deltaker.Startnummer ?? 0);
                row.SetField("Firstname", time.Deltaker.Utover.Fornavn);
                row.SetField("Surname", time.Deltaker.Utover.Etternavn);
                row.SetField("NameFormatted", time.Deltaker.Utover.NavnFormatert);
                row.SetField("Gender", time.Deltaker.Utover.Kjonn);
                row.SetField("BirthDateTime", time.Deltaker.Utover.Fodt);
                row.SetField("City", time.Deltaker.Utover.Poststed);
                row.SetField("Nation", time.Deltaker.Utover.Land.ISO2);
                row.SetField("ClubId", time.Deltaker.Klubb.UID);
                row.SetField("Club", time.Deltaker.Klubb.Navn);
                row.SetField("TeamId", time.Deltaker.Team.UID);
                row.SetField("Team", time.Deltaker.Team.Navn);
                row.SetField("ClubTeamFormatted", time.Deltaker.KlubbTeamFormatert);
                row.SetField("Chips", time.Deltaker.Chips);
                row.SetField("EventId", time.Arrangement.UID);
                row.SetField("EventName", time.Arrangement.Navn);
                row.SetField("ClassId", time.Deltaker.Klasse.UID);
                row.SetField("ClassName", time.Deltaker.Klasse.Navn);
                row.SetField("GroupId", time.Deltaker.Pulje.UID);
                row.SetField("GroupName", time.Deltaker.Pulje.Navn);
                // The race and start time come from the race entry this time belongs to, looked up
                // by EtappeDeltakerUID; that key must exist in the contestant's entries.
                row.SetField("RaceId", time.Deltaker.EtappeDeltaker[time.EtappeDeltakerUID].Etappe.UID);
                row.SetField("RaceName", time.Deltaker.EtappeDeltaker[time.EtappeDeltakerUID].Etappe.Navn);
                row.SetField("PointId", time.StasjonsOppsett.UID);
                row.SetField("PointName", time.StasjonsOppsett.Navn);
                row.SetField("PointNumber", time.StasjonsOppsett.Sortering);
                row.SetField("Lap", time.Rundenummer);
                row.SetField("Status", time.StatusTekst);
                row.SetField("Communique", time.TidStatus);
                row.SetField("Penalty", time.Tillegg);
                row.SetField("PassingTime", time.PasseringstidAsDateTime);
                row.SetField("AccumulatedTime", time.AkkumulertTid);
                row.SetField("TimeFormatted", time.Formatert);
                row.SetField("NetTime", time.AkkumulertTidNetto);
                row.SetField("NetTimeFormatted", time.NettoFormatert);
                row.SetField("TimeSmoothed", time.AkkumulertTidGlattet);
                row.SetField("TimeSmoothedFormatted", time.GlattetTid);
                row.SetField("LapTime", time.OmgangsTid);
                row.SetField("LapTimeFormatted", time.OmgangsTidFormatert);
                row.SetField("LapNetTime", time.OmgangsTidNetto);
                row.SetField("LapNetTimeFormatted", time.NettoOmgangsTidFormatert);
                row.SetField("LapTimeSmoothed", time.OmgangsTidGlattet);
                row.SetField("RankTotal", time.Plassering.Total);
                row.SetField("DiffTimeTotal", time.Diff.Total);
                row.SetField("DiffTimeTotalFormatted", time.Diff.TotalFormatert);
                row.SetField("DiffRoundsTotal", time.Diff.TotalRunde);
                row.SetField("RankClass", time.Plassering.Klasse);
                row.SetField("DiffTimeClass", time.Diff.Klasse);
                row.SetField("DiffTimeClassFormatted", time.Diff.KlasseFormatert);
                row.SetField("DiffRoundsClass", time.Diff.KlasseRunde);
                row.SetField("RankGender", time.Plassering.Kjonn);
                row.SetField("DiffTimeGender", time.Diff.Kjonn);
                row.SetField("DiffTimeGenderFormatted", time.Diff.KjonnFormatert);
                row.SetField("DiffRoundsGender", time.Diff.KjonnRunde);
                row.SetField("StartingTime", time.Deltaker.EtappeDeltaker[time.EtappeDeltakerUID].Starttid);
                row.SetField("StartingTimeFormatted", time.Deltaker.EtappeDeltaker[time.EtappeDeltakerUID].StarttidFormatert);
                row.SetField("WaveStartingTime", time.Deltaker.Pulje.WaveStartTid);
                row.SetField("WaveStartingTimeFormatted", time.Deltaker.Pulje.WaveStartTidFormatert);
                row.SetField("IOCCountryCode", time.Deltaker.Utover.Land.IOC);
                row.SetField("SplitTime", time.Splitt.Tid);
                row.SetField("SplitRankTotal", time.Plassering.SplittTotal);
                row.SetField("SplitRankGender", time.Plassering.SplittKjonn);
                row.SetField("SplitRankClass", time.Plassering.SplittKlasse);
                row.SetField("TrendTotal", time.Trend.Total);
                row.SetField("TrendGender", time.Trend.Kjonn);
                row.SetField("TrendClass", time.Trend.Klasse);

                string relayParticipantName = "";
                // The relay member's name is found by the leg number of the timing point; without
                // relay members, or without a member for that leg, it stays an empty string.
                if (time.Deltaker.StafettDeltakere != null && time.Deltaker.StafettDeltakere.ContainsKey(time.StasjonsOppsett.Etappenummer))
                {
                    relayParticipantName = time.Deltaker.StafettDeltakere[time.StasjonsOppsett.Etappenummer].NavnFormatert ?? "";
                }
                row.SetField("RelayParticipantName", relayParticipantName);
                row.SetField("ContestantPoints", time.Deltaker.EtappeDeltaker[time.EtappeDeltakerUID].Poeng);
                // Prize and validation columns start neutral, with no prize and validation passed,
                // and keep those values for rows that have no statistics.
                row.SetField("PriceType", 0);
                row.SetField("PriceShare", 0m);
                row.SetField("Price", false);

                row.SetField("ValidationTime", (long)0);
                row.SetField("ValidationTimeFormatted", "");
                row.SetField("ValidationTimePassed", true);

                StatisticItem rowitem = sitem;
                // A given sitem applies to every row. Otherwise statistics are keyed
                // "<classId>-<raceId>" because the format swaps its arguments, so race 7 with
                // class 12 gives "12-7". Without an entry the neutral values stay.
                if (rowitem != null || (statistic != null && statistic.TryGetValue(string.Format("{1}-{0}", time.Deltaker.EtappeDeltaker[time.EtappeDeltakerUID].Etappe.UID, time.Deltaker.Klasse.UID), out rowitem)))
                {
                    row.SetField("PriceType", rowitem.priceType);
                    row.SetField("PriceShare", rowitem.priceShare);

                    // isPrice decides from the class rank.
                    row.SetField("Price", rowitem.isPrice(time.Plassering.Klasse));

                    // The validation fields are filled only when the statistic names a validation
                    // type; a row passes when its accumulated time is at or below MerkeTid.
                    if (!string.IsNullOrEmpty(rowitem.validationType))
                    {
                        row.SetField("ValidationTime", time.Diff.MerkeTid);
                        row.SetField("ValidationTimeFormatted", time.Diff.MerkeTidFormatert);
                        row.SetField("ValidationTimePassed", time.AkkumulertTid <= time.Diff.MerkeTid);
                    }

                }

                row.SetField("StationRoleKm", time.StasjonsOppsett.Km);
                row.SetField("StationRoleIsFinish", time.StasjonsOppsett.Er_stopp);
                row.SetField("SplitTotalSpeed", time.Splitt.TotalHastighet);
                row.SetField("SplitTotalTempo", time.Splitt.TotalTempo);
                row.SetField("SplitFormatted", time.Splitt.Formatert);
                row.SetField("SplitTempo", time.Splitt.Tempo);
                row.SetField("SplitSpeed", time.Splitt.Hastighet);

                row.SetField("CountryISO2", time.Deltaker.Utover.Land.ISO2.ToLower());

                // The finish columns start at 0 or empty here; the block after the loop may
                // overwrite them, and the IMn columns otherwise stay empty.
                row.SetField("RankTotalFinish", 0);
                row.SetField("RankClassFinish", 0);
                row.SetField("RankGenderFinish", 0);
                row.SetField("TimeFormattedFinish", "");
                row.SetField("TimeFinish", (long)0);

                row.SetField("IsFinish", time.StasjonsOppsett.Er_stopp);
                row.SetField("ShowRank", time.Deltaker.Klasse.Rangering);
                row.SetField("ShowTime", time.Deltaker.Klasse.VisTider);

                row.SetField("SplitKm", time.Splitt.Km);
                row.SetField("Points", time.Deltaker.EtappeDeltaker[time.EtappeDeltakerUID].Poeng);
                row.SetField("NationISO", time.Deltaker.Utover.Land.ISO2.ToLower());
                row.SetField("NationIOC", time.Deltaker.Utover.Land.IOC);
                row.SetField("Region", time.Deltaker.Region.Navn);
                row.SetField("PointKm", time.StasjonsOppsett.Km);
                row.SetField("PointDistance", time.StasjonsOppsett.Km);
                row.SetField("PointIsFinish", time.StasjonsOppsett.Er_stopp);
                row.SetField("PointIsPublic", time.StasjonsOppsett.Er_offentlig);
                row.SetField("ClassIsRanked", time.Deltaker.Klasse.Rangering);
                row.SetField("ClassGender", time.Deltaker.Klasse.Kjonn);
                row.SetField("ClassAgeFrom", time.Deltaker.Klasse.AlderFom);
                row.SetField("ClassAgeTo", time.Deltaker.Klasse.AlderTom);
                row.SetField("UCICode", CSV.LicenceValue(1, time.Deltaker.Lisens)); //UCI-Lisence
                row.SetField("FISCode", CSV.LicenceValue(4, time.Deltaker.Lisens)); //FIS-Lisence
                row.SetField("ContestantTeamId", time.Deltaker.Lag.UID);
                row.SetField("ContestantTeamName", time.Deltaker.Lag.Navn);
                row.SetField("ContestantTeamShortName", time.Deltaker.Lag.Kortnavn);
                row.SetField("ContestantTeamLeader", time.Deltaker.Lag.Leder);
                row.SetField("Participated", time.Deltaker.AKDeltatt);

                dt.Rows.Add(row);

                // The last kept row in time order is the finish candidate checked after the loop.
                finishRow = row;

                // equalcontestant turns false as soon as two kept rows differ in contestant; a
                // single row keeps it true.
                if (prevcontestantid != 0 && prevcontestantid != time.Deltaker.UID)
                {
                    equalcontestant = false;
                }
                prevcontestantid = time.Deltaker.UID;



                // Stores the new count for this group so later rows see it in the limit check.
                groups.AddOrReplace(groupId, groupCount + 1);
            }
            // Only a single-contestant list whose slowest kept row is at a finish point gets
            // finish and intermediate data. For example, one contestant with rows at 5 km, 10 km
            // and the finish gets the finish ranks and time on all three rows.
            if (finishRow != null && equalcontestant && finishRow.Field<bool>("StationRoleIsFinish"))
            {
                int rankTotalFinish = finishRow.Field<int>("RankTotal");
                int rankClassFinish = finishRow.Field<int>("RankClass");
                int rankGenderFinish = finishRow.Field<int>("RankGender");
                string timeFormattedFinish = finishRow.Field<string>("TimeFormatted");
                long timeFinish = finishRow.Field<long>("AccumulatedTime");

                List<int> imRankTotal = new List<int>();
                List<int> imRankClass = new List<int>();
                List<int> imRankGender = new List<int>();
                List<string> imTimeFormatted = new List<string>();
                List<long> imTime = new List<long>();

                List<string> imPointName = new List<string>();
                List<decimal> imKm = new List<decimal>();

                // Public points are collected in row order, that is in ascending time, into IM1
                // onward, and the finish row counts too when it is public. Public points at 5 and
                // 10 km alone fill IM1 and IM2 and leave IM3 to IM9 empty.
                foreach (DataRow checkpointRow in dt.Rows)
                {
                    if(checkpointRow.Field<bool>("PointIsPublic"))
                    {
                        imRankTotal.Add(checkpointRow.Field<int>("RankTotal"));
                        imRankClass.Add(checkpointRow.Field<int>("RankClass"));
                        imRankGender.Add(checkpointRow.Field<int>("RankGender"));
                        imTimeFormatted.Add(checkpointRow.Field<string>("TimeFormatted"));
                        imTime.Add(checkpointRow.Field<long>("AccumulatedTime"));
                        imPointName.Add(checkpointRow.Field<string>("PointName"));
                        imKm.Add(checkpointRow.Field<decimal>("StationRoleKm"));
                    }

                    // Checked after each row, so collection stops at nine, the number of IM column
                    // sets.
                    if(imRankTotal.Count == 9)
                    {
                        break;
                    }
                }

                // Every row gets the same finish and IM values, not only the finish row, so any
                // row of the contestant can print the whole split summary.
                foreach (DataRow row in dt.Rows)
                {
                    row.SetField("RankTotalFinish", rankTotalFinish);
                    row.SetField("RankClassFinish", rankClassFinish);
                    row.SetField("RankGenderFinish", rankGenderFinish);
                    row.SetField("TimeFormattedFinish", timeFormattedFinish);
                    row.SetField("TimeFinish", timeFinish);

                    for (int n = 0; n < imRankTotal.Count; n++)
                    {
                        row.SetField(string.Format("RankTotalIM{0}", n + 1), imRankTotal[n]);
                        row.SetField(string.Format("RankClassIM{0}", n + 1), imRankClass[n]);
                        row.SetField(string.Format("RankGenderIM{0}", n + 1), imRankGender[n]);
                        row.SetField(string.Format("TimeFormattedIM{0}", n + 1), imTimeFormatted[n]);
                        row.SetField(string.Format("TimeIM{0}", n + 1), imTime[n]);
                        row.SetField(string.Format("PointNameIM{0}", n + 1), imPointName[n]);
                        row.SetField(string.Format("KmIM{0}", n + 1), imKm[n]);
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// Start list table, one row per contestant in the order of the set. Race fields come from
        /// the first EtappeDeltaker entry only, so a contestant in several races shows just that
        /// one race, and a contestant with no entry makes First() throw.
        /// </summary>
        private DataTable buildDatatable(DeltakerSet cs, string type = "", bool ignoreNoBib = true)
        {
            DataTable dt = new DataTable("ContestantAPI");
            dt.Columns.Add("idx", typeof(int));
            dt.Columns.Add("ContestantId", typeof(int));
            dt.Columns.Add("ParticipantId", typeof(int));
            dt.Columns.Add("RaceContestantId", typeof(int));
            dt.Columns.Add("Bib", typeof(int));
            dt.Columns.Add("Firstname");
            dt.Columns.Add("Surname");
            dt.Columns.Add("NameFormatted");
            dt.Columns.Add("Gender");
            dt.Columns.Add("BirthDateTime", typeof(DateTime));
            dt.Columns.Add("City");
            dt.Columns.Add("Nation");
            dt.Columns.Add("ClubId", typeof(int));
            dt.Columns.Add("Club");
            dt.Columns.Add("TeamId", typeof(int));
            dt.Columns.Add("Team");
            dt.Columns.Add("ClubTeamFormatted");
            dt.Columns.Add("Chips");
            dt.Columns.Add("EventId", typeof(int));
            dt.Columns.Add("EventName");
            dt.Columns.Add("ClassId", typeof(int));
            dt.Columns.Add("ClassName");
            dt.Columns.Add("GroupId", typeof(int));
            dt.Columns.Add("GroupName");
            dt.Columns.Add("RaceId", typeof(int));
            dt.Columns.Add("RaceName");
            dt.Columns.Add("StartingTime", typeof(DateTime));
            dt.Columns.Add("StartingTimeFormatted");
            dt.Columns.Add("WaveStartingTime", typeof(DateTime));
            dt.Columns.Add("WaveStartingTimeFormatted");
            dt.Columns.Add("StartOrder", typeof(int));
            dt.Columns.Add("AlternativeBib", typeof(int));
            dt.Columns.Add("Status");
            dt.Columns.Add("NationISO");
            dt.Columns.Add("NationIOC");
            dt.Columns.Add("ClassIsRanked", typeof(bool));
            dt.Columns.Add("ClassGender");
            dt.Columns.Add("ClassAgeFrom", typeof(int));
            dt.Columns.Add("ClassAgeTo", typeof(int));
            dt.Columns.Add("UCICode");
            dt.Columns.Add("FISCode");
            dt.Columns.Add("ContestantTeamId", typeof(int));
            dt.Columns.Add("ContestantTeamName");
            dt.Columns.Add("ContestantTeamShortName");
            dt.Columns.Add("ContestantTeamLeader");

            int idx = 0;
            foreach (Deltaker contestant in cs.Items.Values)
            {
                DataRow row = dt.NewRow();
                EtappeDeltaker edeltaker = contestant.EtappeDeltaker.First().Value;

                // idx starts at 0 and follows the set's order.
                row.SetField("idx", idx++);
                row.SetField("ContestantId", contestant.UID);
                row.SetField("ParticipantId", contestant.Utover.UID);
                row.SetField("RaceContestantId", edeltaker.UID);
                row.SetField("Bib", contestant.Startnummer ?? 0);
                row.SetField("Firstname", contestant.Utover.Fornavn);
                row.SetField("Surname", contestant.Utover.Etternavn);
                row.SetField("NameFormatted", contestant.Utover.NavnFormatert);
                row.SetField("Gender", contestant.Utover.Kjonn);
                row.SetField("BirthDateTime", contestant.Utover.Fodt);
                row.SetField("City", contestant.Utover.Poststed);
                row.SetField("Nation", contestant.Utover.Land.ISO2);
                row.SetField("ClubId", contestant.Klubb.UID);
                row.SetField("Club", contestant.Klubb.Navn);
                row.SetField("TeamId", contestant.Team.UID);
                row.SetField("Team", contestant.Team.Navn);
                row.SetField("ClubTeamFormatted", contestant.KlubbTeamFormatert);
                row.SetField("Chips", contestant.Chips);
                row.SetField("EventId", contestant.Arrangement.UID);
                row.SetField("EventName", contestant.Arrangement.Navn);
                row.SetField("ClassId", contestant.Klasse.UID);
                row.SetField("ClassName", contestant.Klasse.Navn);
                row.SetField("GroupId", contestant.Pulje.UID);
                row.SetField("GroupName", contestant.Pulje.Navn);
                row.SetField("RaceId", edeltaker.Etappe.UID);
                row.SetField("RaceName", edeltaker.Etappe.Navn);
                row.SetField("StartingTime", edeltaker.Starttid);
                row.SetField("StartingTimeFormatted", edeltaker.StarttidFormatert);
                // WaveStartingTime is filled from StarttidNetto; StartOrder and AlternativeBib
                // come from the race entry rather than from the contestant.
                row.SetField("WaveStartingTime", edeltaker.StarttidNetto);
                row.SetField("StartOrder", edeltaker.Startrekkefolge);
                row.SetField("AlternativeBib", edeltaker.Startnummer);
                row.SetField("Status", contestant.Status.ToString());
                row.SetField("NationISO", contestant.Utover.Land.ISO2.ToLower());
                row.SetField("NationIOC", contestant.Utover.Land.IOC);
                row.SetField("ClassIsRanked", contestant.Klasse.Rangering);
                row.SetField("ClassGender", contestant.Klasse.Kjonn);
                row.SetField("ClassAgeFrom", contestant.Klasse.AlderFom);
                row.SetField("ClassAgeTo", contestant.Klasse.AlderTom);
                row.SetField("UCICode", CSV.LicenceValue(1, contestant.Lisens)); //UCI-Lisence
                row.SetField("FISCode", CSV.LicenceValue(4, contestant.Lisens)); //FIS-Lisence
                row.SetField("ContestantTeamId", contestant.Lag.UID);
                row.SetField("ContestantTeamName", contestant.Lag.Navn);
                row.SetField("ContestantTeamShortName", contestant.Lag.Kortnavn);
                row.SetField("ContestantTeamLeader", contestant.Lag.Leder);
                dt.Rows.Add(row);
            }
            return dt;
        }
        /// <summary>
        /// Rewrites the SQL of each table data source in the report. Every :name or ':name' whose
        /// name is a Parameters key becomes ?, and a matching CommandParameter is appended each
        /// time, so the ? markers and the parameters line up by position.
        /// </summary>
        public void PrepareStatements(Report report)
        {
            // The list of data sources is queried again for each index; only the SelectCommand and
            // the parameters of each source change inside the loop.
            for (int i = 0; i < report.Dictionary.AllObjects.OfType<FastReport.Data.TableDataSource>().Count(); i++)
            {
                FastReport.Data.TableDataSource tableDataSource = report.Dictionary.AllObjects.OfType<FastReport.Data.TableDataSource>().ElementAt(i);
                // values go to the ODBC connection as '?' parameters in order of appearance, never into the SQL text
                string keys = string.Join("|", Parameters.Keys.OrderByDescending(k => k.Length).Select(k => Regex.Escape(k)));
                // Keys are tried longest first, so if both :race and :raceId existed, :raceId
                // would be replaced as a whole. The quoted form is tried first and consumes its
                // quotes. For example, a=':ClassNewPage' AND b=:eventId becomes a=? AND b=?, with
                // p0 sent as the text "False" and p1 as Int.
                tableDataSource.SelectCommand = Regex.Replace(tableDataSource.SelectCommand, "':(" + keys + ")'|:(" + keys + ")", m =>
                {
                    // Group 1 is set for the quoted form. Quoted values are always sent as text,
                    // ints included; only unquoted int values go as ODBC Int, while bools and
                    // strings go as NVarChar of their ToString.
                    bool quoted = m.Groups[1].Success;
                    object value = Parameters[quoted ? m.Groups[1].Value : m.Groups[2].Value];
                    bool number = !quoted && value is int;
                    // Names p0, p1 and so on follow the running parameter count, so they stay
                    // unique within the data source even when it already had parameters.
                    tableDataSource.Parameters.Add(new FastReport.Data.CommandParameter()
                    {
                        Name = "p" + tableDataSource.Parameters.Count,
                        DataType = (int)(number ? System.Data.Odbc.OdbcType.Int : System.Data.Odbc.OdbcType.NVarChar),
                        Value = number ? value : value.ToString()
                    });
                    return "?";
                });


            }
        }

        /// <summary>
        /// Loads and prepares the report. The template name goes through getReport with race and
        /// organizer 0, so the search covers race folder 0, the event folder, organizer folder 0
        /// and default. Data and parameters are registered before Translate and PrepareStatements,
        /// and PrepareStatements must come before Prepare, which uses the rewritten queries.
        /// </summary>
        public void Build(int eventId, string reportFile)
        {
            reportFile = getReport(eventId, 0, 0, reportFile);

            report = Report.FromFile(reportFile);
            report.RegisterData(Dataset);
            report.RegisterData(EventDataset);

            // Every parameter collected by setData is handed to the template under the same name.
            foreach (var ent in Parameters)
            {
                report.SetParameterValue(ent.Key, ent.Value);

            }

            Translate(report);
            PrepareStatements(report);

            report.Prepare();
        }


        /// <summary>
        /// Copies every table of every ODBC connection in the prepared report into a new DataSet
        /// named Data, each under its alias, and returns null before Build. Clone copies only the
        /// schema and the rows are added again from their values, so the result shares no rows with
        /// the report. Two tables with the same alias would make Tables.Add throw.
        /// </summary>
        public DataSet GetDataset()
        {


            if (report == null)
            {
                return null;
            }


            System.Collections.IEnumerator connections = report.Dictionary.Connections.GetEnumerator();
            DataSet dsoverall = new DataSet();
            dsoverall.DataSetName = "Data";
            while (connections.MoveNext())
            {
                var connection = connections.Current;
                // Connections of other kinds are skipped, so only ODBC-backed tables appear in the
                // result.
                if (connection is FastReport.Data.OdbcDataConnection)
                {
                    System.Collections.IEnumerator tables = ((FastReport.Data.OdbcDataConnection)connection).Tables.GetEnumerator();

                    while (tables.MoveNext())
                    {

                        object table = tables.Current;
                        string tblname = ((FastReport.Data.DataComponentBase)tables.Current).Alias;

                        DataTable dt = ((FastReport.Data.TableDataSource)table).Table.Clone();
                        foreach (DataRow dr in ((FastReport.Data.TableDataSource)table).Table.Rows)
                        {
                            dt.Rows.Add(dr.ItemArray);
                        }
                        dt.TableName = tblname;
                        dsoverall.Tables.Add(dt);

                    }

                }
            }
            return dsoverall;
        }

        /// <summary>
        /// Replaces translation keys in braces with results of Locize.Translate for reportLocale,
        /// passing the key and its last dot segment, such as a.b.c and c. Each replacement covers
        /// every copy of that placeholder, and the method recurses until no pair is left. In
        /// doubleEscape mode only {{...}} counts. A first placeholder whose braces start more than
        /// 50 characters apart, or that contains a line break, ends the work and returns the text
        /// as it stands, later placeholders included.
        /// </summary>
        private string translateString(string text, bool doubleEscape = false)
        {
            if (doubleEscape && text.Contains("{{") && text.Contains("}}"))
            {
                int spos = text.IndexOf("{{");
                int epos = text.IndexOf("}}");
                string st = text.Substring(spos, epos - spos + 2);
                if (epos - spos > 50 || st.Contains('\r') || st.Contains('\n'))
                {
                    return text;
                }
                string x = st.Replace("{{", "").Replace("}}", "");
                text = text.Replace(st, Locize.Translate(x, x.Substring(x.LastIndexOf(".") + 1), reportLocale, "standard"));
                return translateString(text, doubleEscape);
            }
            else if (!doubleEscape && text.Contains("{") && text.Contains("}"))
            {
                int spos = text.IndexOf("{");
                int epos = text.IndexOf("}");
                string st = text.Substring(spos, epos - spos + 1);
                // The key is the text between the braces; its part after the last dot is passed
                // along with it, and the whole key when there is no dot.
                string x = st.Replace("{", "").Replace("}", "");
                text = text.Replace(st, Locize.Translate(x, x.Substring(x.LastIndexOf(".") + 1), reportLocale, "standard"));
                return translateString(text);
            }
            return text;
        }

        string formatTime(string originalTime, long time, Common.Timing.Data.Arrangement @event, int raceId = 0)
        {
            if (@event == null || string.IsNullOrEmpty(reportTimeFormat))
            {
                return originalTime;
            }
            return "";
        }

        /// <summary>
        /// Formats milliseconds as m:ss or mm:ss, with total hours in front when there are any, and
        /// 0 to 3 decimals. Days are folded into the hours, so 90,000,000 ms gives 25:00:00. For
        /// 65,432 ms at resolution 2 with roundup, overshoot is 10 and time becomes 65,440, giving
        /// 1:05.44; without roundup the TimeSpan ff format truncates, giving 1:05.43.
        /// </summary>
        string formatMsTime(long time, int resolution, bool roundup = false)
        {
            if (resolution > 3 || resolution < 0)
            {
                throw new ArgumentOutOfRangeException("Valid value for argument resolution is 0,1,2,3");
            }

            if (roundup)
            {
                // overshoot is the step of the chosen resolution in ms (1000 for 0, 100 for 1, 10
                // for 2, 1 for 3), and time is rounded up to a multiple of it.
                double overshoot = Math.Pow(10, 3 - resolution);
                time = (long)(Math.Ceiling(time / overshoot) * overshoot);
            }

            // The time is split into days, hours, minutes, seconds and the millisecond remainder
            // by subtracting each larger unit in turn.
            long days = time / (1000 * 60 * 60 * 24);
            long hours = (time - days * 24 * 60 * 60 * 1000) / (1000 * 60 * 60);
            long mins = (time - days * 24 * 60 * 60 * 1000 - hours * 1000 * 60 * 60) / (1000 * 60);
            long secs = (time - days * 24 * 60 * 60 * 1000 - hours * 1000 * 60 * 60 - mins * 1000 * 60) / 1000;
            long ms = time % 1000;

            string resolutionFormat = "";
            string dnf = "mm\\:ss";

            // Under ten minutes the minutes lose their leading zero, giving 5:07 instead of 05:07.
            if (days == 0 && hours == 0 && mins < 10)
            {
                dnf = "m\\:ss";
            }

            if (resolution > 0)
            {
                resolutionFormat += "\\.";
                for (int i = 0; i < Math.Min(3, resolution); i++)
                {
                    resolutionFormat += "f";
                }
            }

            // The TimeSpan only renders minutes, seconds and the fraction; the hours are added by
            // the code below.
            var timeString = new TimeSpan((int)days, (int)hours, (int)mins, (int)secs, (int)ms).ToString(dnf + resolutionFormat);

            // A time under an hour returns just minutes and seconds; a longer one gets the total
            // hours as a prefix, so 3,723,000 ms gives 1:02:03.
            if (days * 24 + hours == 0)
            {
                return timeString;
            }
            return string.Format("{0}:{1}", (days * 24 + hours), timeString);
        }
    }
}
