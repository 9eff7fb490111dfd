/*
 * Turns a controller's result into an HTTP response whose format comes from the request's Accept
 * header: XML, CSV, a FastReport PDF, Excel or PNG export, a server-side print job, or JSON by
 * default. Both Create overloads pick the single most preferred media type and dispatch to a
 * per-format helper. The Stream overload first deserializes the stream as JSON into T for every
 * format except its JSON default, which returns the stream unchanged. The report-based helpers
 * wrap the value in FastReportData and load the report file it names. Request headers such as
 * ReportFields, ReportGroupBy and Printer steer CSV filtering and printing, and any exception
 * escaping a helper is logged and turned into a 500 response.
 */
using log4net;
using Newtonsoft.Json;
using Common.ExportFormats;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO;
using System.Reflection;
using XSerializer;
using Common.Timing;
using System.Web.Http;
using System.Text;

namespace Common.ActionResults
{
    public static class ApiResponse
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ApiResponse));
        /// <summary>
        /// These lists are matched exactly against the chosen Accept type with case-sensitive
        /// string equality; a type found in none of them falls through to JSON.
        /// </summary>
        static readonly List<string> xmltypes = new List<string>() { "application/xml", "text/xml" };
        static readonly List<string> csvtypes = new List<string>() { "text/csv" };
        static readonly List<string> pdftypes = new List<string>() { "application/pdf" };
        static readonly List<string> fastreporttypes = new List<string>() { "application/fastreport" };
        static readonly List<string> excelttypes = new List<string>() { "application/xls", "application/xlsx" };
        static readonly List<string> imagetypes = new List<string>() { "image/png", "image/bmp", "image/jpeg" };

        public static HttpResponseMessage Create<T>(T value, HttpRequestMessage request, Func<T, string> formatter = null)
        {
            try
            {
                // Sorting by quality, with a missing q treated as 1, picks the most preferred
                // type, and the stable sort keeps header order for ties. For "text/csv;q=0.5,
                // application/xml" the result is application/xml, and a request without Accept
                // yields "" and therefore JSON.
                string accepttype = request.Headers.Accept.OrderByDescending(a => a.Quality ?? 1).Select(a => a.MediaType).FirstOrDefault() ?? "";

                // Checked after reading Accept, so a null value gives 404 whatever format was
                // asked for; for a value type T this test is never true.
                if (value == null)
                {
                    return new HttpResponseMessage(HttpStatusCode.NotFound);
                }

                if (xmltypes.Contains(accepttype))
                {
                    return xml(value, request);
                }

                if (csvtypes.Contains(accepttype))
                {
                    return csv(value, formatter, request);
                }

                if (pdftypes.Contains(accepttype))
                {
                    return pdf(value, formatter, request);
                }

                if (fastreporttypes.Contains(accepttype))
                {
                    return fastreport(value, formatter, request);
                }

                if (excelttypes.Contains(accepttype))
                {
                    return excel(value, formatter, request);
                }

                if (imagetypes.Contains(accepttype))
                {
                    return image(value, formatter, request);
                }

                // A jsonstring's jsondata is passed with the flag set, so json writes its text as
                // it is instead of serializing it again.
                if (value is jsonstring)
                {
                    return json((value as jsonstring).jsondata, true, request);
                }

                return json(value, false, request);
            }
            catch (Exception e) { log.Error(e); return new HttpResponseMessage(HttpStatusCode.InternalServerError) { Content = new StringContent("Internal server error") }; }
        }

        /// <summary>
        /// Variant for results already held as a JSON stream; T names the type the stream is read
        /// into when a non-JSON format is requested.
        /// </summary>
        public static HttpResponseMessage Create<T>(Stream value, HttpRequestMessage request, Func<T, string> formatter = null)
        {
            try
            {
                string accepttype = request.Headers.Accept.OrderByDescending(a => a.Quality ?? 1).Select(a => a.MediaType).FirstOrDefault() ?? "";

                if (value == null)
                {
                    return new HttpResponseMessage(HttpStatusCode.NotFound);
                }

                if (xmltypes.Contains(accepttype))
                {
                    return xml<T>(value, request);
                }

                if (csvtypes.Contains(accepttype))
                {
                    return csv<T>(value, formatter, request);
                }

                if (pdftypes.Contains(accepttype))
                {
                    return pdf<T>(value, formatter, request);
                }

                if (fastreporttypes.Contains(accepttype))
                {
                    return fastreport<T>(value, formatter, request);
                }

                if (excelttypes.Contains(accepttype))
                {
                    return excel<T>(value, formatter, request);
                }

                if (imagetypes.Contains(accepttype))
                {
                    return image<T>(value, formatter, request);
                }

                // The JSON default copies nothing: the original stream becomes the response body
                // and is read from its current position.
                HttpResponseMessage ret = new HttpResponseMessage(HttpStatusCode.OK);
                ret.Content = new StreamContent(value);
                ret.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");

                return ret;


            }
            catch (Exception e) { log.Error(e); return new HttpResponseMessage(HttpStatusCode.InternalServerError) { Content = new StringContent("Internal server error") }; }
        }

        /// <summary>
        /// Each Stream overload here reads the stream into T with streamDeserializer and then
        /// delegates to the matching value overload.
        /// </summary>
        static HttpResponseMessage xml<T>(Stream value, HttpRequestMessage request)
        {
            return xml<T>(streamDeserializer<T>(value), request);
        }

        /// <summary>
        /// Serializes with XSerializer's XmlSerializer&lt;T&gt;. The content type set afterwards
        /// replaces the one StringContent built, so the header carries no charset although the body
        /// is UTF-8.
        /// </summary>
        static HttpResponseMessage xml<T>(T value, HttpRequestMessage request)
        {
            XmlSerializer<T> serializer = null;
            try
            {
                serializer = new XmlSerializer<T>();
            }
            catch (Exception e) { throw e; }
            HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK);
            response.Content = new StringContent(serializer.Serialize(value), Encoding.UTF8, "application/xml");
            response.Content.Headers.ContentType = new MediaTypeHeaderValue("application/xml");
            return response;
        }

        static HttpResponseMessage csv<T>(Stream value, Func<T, string> formatter, HttpRequestMessage request)
        {
            return csv<T>(streamDeserializer<T>(value), formatter, request);
        }

        /// <summary>
        /// CSV is built in one of two ways. When the ReportFields header lists columns, the value
        /// is treated as a Resultset and filtered and grouped by CSV.FilteredResultsetPublic;
        /// otherwise the caller's formatter must produce the text.
        /// </summary>
        static HttpResponseMessage csv<T>(T value, Func<T, string> formatter, HttpRequestMessage request)
        {
            List<string> fieldlist = getFieldList(request);
            HttpContent content = null;
            string field;
            // ReportGroupBy is optional: only its first value is used, and a missing header
            // becomes an empty group field.
            if (request.Headers != null && request.Headers.TryGetValues("ReportGroupBy", out IEnumerable<string> values))
            {
                field = values.FirstOrDefault();
            }
            else
            {
                field = "";
            }
            if (fieldlist.Count > 0)
            {
                // A value that is not a Resultset reaches the filter as null through the as cast.
                content = new StringContent(CSV.FilteredResultsetPublic(value as Resultset, field, fieldlist), Encoding.UTF8, "text/csv");
            }
            else if (formatter == null)
            {
                // With neither requested fields nor a formatter there is no way to produce CSV, so
                // 406 Not Acceptable is returned.
                return new HttpResponseMessage(HttpStatusCode.NotAcceptable);
            }
            else
            {
                content = new StringContent(formatter(value), Encoding.UTF8, "text/csv");
            }

            HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK);
            response.Content = content;
            response.Content.Headers.ContentType = new MediaTypeHeaderValue("text/csv");
            return response;
        }

        static HttpResponseMessage pdf<T>(Stream value, Func<T, string> formatter, HttpRequestMessage request)
        {
            return pdf<T>(streamDeserializer<T>(value), formatter, request);
        }

        static HttpResponseMessage fastreport<T>(Stream value, Func<T, string> formatter, HttpRequestMessage request)
        {
            return fastreport<T>(streamDeserializer<T>(value), formatter, request);
        }

        /// <summary>
        /// Unlike the other report helpers, this one sends the prepared report to a printer and
        /// answers with a plain "Ok" instead of returning a document.
        /// </summary>
        static HttpResponseMessage fastreport<T>(T value, Func<T, string> formatter, HttpRequestMessage request)
        {
            FastReportData frdata = new FastReportData(value, request);
            // A report file that does not exist gives 400 before the report is loaded.
            if (!File.Exists(frdata.Reportfile))
            {
                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }

            try
            {
                using (var report = FastReport.Report.FromFile(frdata.Reportfile))
                {
                    using (var pdfExport = new FastReport.Export.Pdf.PDFExport())
                    {
                        // The order matches fastReportResponse: both datasets and the parameters
                        // are registered, then translation and statement preparation run, and only
                        // then is the report prepared.
                        report.RegisterData(frdata.Dataset);
                        report.RegisterData(frdata.EventDataset);
                        foreach (var param in frdata.Parameters)
                        {
                            report.SetParameterValue(param.Key, param.Value);
                        }

                        pdfExport.Subject = frdata.Type;
                        pdfExport.Title = frdata.Type;
                        pdfExport.ShowProgress = false;
                        pdfExport.Compressed = true;
                        pdfExport.AllowPrint = true;
                        pdfExport.EmbeddingFonts = true;
                        pdfExport.ImagesOriginalResolution = true;

                        frdata.Translate(report);
                        frdata.PrepareStatements(report);

                        report.Prepare();
                        // The Printer header names the target printer. Only a non-empty name
                        // suppresses the print dialog, and when the header is absent the empty
                        // name is still assigned.
                        string printer = (string)FastReportData.getHeader<string>("Printer", request, "");
                        if (printer != "")
                        {
                            report.PrintSettings.ShowDialog = false;
                        }
                        FastReport.Utils.Config.ReportSettings.ShowProgress = false;
                        report.PrintSettings.Printer = printer;
                        report.Print();

                        HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK);
                        response.Content = new StringContent("Ok");
                        response.Content.Headers.ContentType = new MediaTypeHeaderValue("text/plain");
                        return response;

                    }
                }

            }
            catch (TypeInitializationException e)
            {
                // Type-load failures inside the report library arrive wrapped this way. Each
                // loader exception is logged because those hold the individual failures, and the
                // request gets 400; any other exception goes up to Create and becomes 500.
                if (e.InnerException != null && e.InnerException is ReflectionTypeLoadException)
                {
                    var typeLoadException = e.InnerException as ReflectionTypeLoadException;
                    var loaderExceptions = typeLoadException.LoaderExceptions;

                    foreach (var item in loaderExceptions)
                    {
                        log.Error(item);
                    }
                }

                return new HttpResponseMessage(HttpStatusCode.BadRequest);
            }
        }

        /// <summary>
        /// PDF export settings: compressed output with embedded fonts and images at original
        /// resolution, titled with the data's Type. The file check and rendering happen in
        /// fastReportResponse.
        /// </summary>
        static HttpResponseMessage pdf<T>(T value, Func<T, string> formatter, HttpRequestMessage request)
        {
            FastReportData frdata = new FastReportData(value, request);

            FastReport.Export.Pdf.PDFExport pdfExport = new FastReport.Export.Pdf.PDFExport()
            {
                Subject = frdata.Type,
                Title = frdata.Type
            };

            pdfExport.ShowProgress = false;
            pdfExport.Compressed = true;
            pdfExport.AllowPrint = true;
            pdfExport.EmbeddingFonts = true;
            pdfExport.ImagesOriginalResolution = true;
            return fastReportResponse(pdfExport, frdata);
        }

        static HttpResponseMessage image<T>(Stream value, Func<T, string> formatter, HttpRequestMessage request)
        {
            return image<T>(streamDeserializer<T>(value), formatter, request);
        }

        /// <summary>
        /// Only page 1 is exported and always as PNG, so a request for image/bmp or image/jpeg also
        /// gets a PNG labelled image/png.
        /// </summary>
        static HttpResponseMessage image<T>(T value, Func<T, string> formatter, HttpRequestMessage request)
        {
            FastReportData frdata = new FastReportData(value, request);
            FastReport.Export.Image.ImageExport imgExport = new FastReport.Export.Image.ImageExport()
            {
                ImageFormat = FastReport.Export.Image.ImageExportFormat.Png,
                PageRange = FastReport.PageRange.Current,
                CurPage = 1,
                ShowProgress = false
            };
            return fastReportResponse(imgExport, frdata);
        }

        static HttpResponseMessage excel<T>(Stream value, Func<T, string> formatter, HttpRequestMessage request)
        {
            return excel<T>(streamDeserializer<T>(value), formatter, request);
        }

        /// <summary>
        /// Excel 2007 export with Wysiwyg off. fastReportResponse labels the result application/xls
        /// even when application/xlsx was requested.
        /// </summary>
        static HttpResponseMessage excel<T>(T value, Func<T, string> formatter, HttpRequestMessage request)
        {
            FastReportData frdata = new FastReportData(value, request);
            FastReport.Export.OoXML.Excel2007Export excelExport = new FastReport.Export.OoXML.Excel2007Export()
            {
                Wysiwyg = false
            };

            excelExport.ShowProgress = false;
            return fastReportResponse(excelExport, frdata);
        }

        /// <summary>
        /// With jsonstring set, value.ToString() is sent verbatim; otherwise Newtonsoft serializes
        /// the value. Setting the header afterwards drops the charset that StringContent would have
        /// added.
        /// </summary>
        static HttpResponseMessage json<T>(T value, bool jsonstring, HttpRequestMessage request)
        {
            HttpResponseMessage response = new HttpResponseMessage(HttpStatusCode.OK);
            string data = !jsonstring ? JsonConvert.SerializeObject(value) : value.ToString();
            response.Content = new StringContent(data);
            response.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
            return response;
        }

        /// <summary>
        /// Disposing the StreamReader also closes the source stream, so the caller's stream is
        /// consumed and closed by this call.
        /// </summary>
        static T streamDeserializer<T>(Stream stream)
        {
            JsonSerializer serializer = new JsonSerializer();

            try
            {
                using (StreamReader sr = new StreamReader(stream))
                using (JsonTextReader reader = new JsonTextReader(sr))
                {
                    return serializer.Deserialize<T>(reader);
                }
            }
            catch (Exception e) { throw e; }
        }
        /// <summary>
        /// Shared renderer for PDF, Excel and image exports. It checks the report file, picks the
        /// content type from the export's runtime type, fills and prepares the report, and writes
        /// the export into memory.
        /// </summary>
        private static HttpResponseMessage fastReportResponse(FastReport.Export.ExportBase export, FastReportData fr)
        {

            var response = new HttpResponseMessage(HttpStatusCode.OK);

            if (!File.Exists(fr.Reportfile))
            {
                response.StatusCode = HttpStatusCode.BadRequest;
                response.Content = new StringContent("Unknown reportfile!");
                return response;
            }

            MediaTypeHeaderValue type = null;
            // An export of any other type leaves the content type null.
            if (export is FastReport.Export.Pdf.PDFExport)
            {
                type = new MediaTypeHeaderValue("application/pdf");
            }
            else if (export is FastReport.Export.OoXML.Excel2007Export)
            {
                type = new MediaTypeHeaderValue("application/xls");
            }
            else if (export is FastReport.Export.Image.ImageExport)
            {
                type = new MediaTypeHeaderValue("image/png");
            }

            using (var report = FastReport.Report.FromFile(fr.Reportfile))
            {
                report.RegisterData(fr.Dataset);
                report.RegisterData(fr.EventDataset);
                foreach (var param in fr.Parameters)
                {
                    report.SetParameterValue(param.Key, param.Value);
                }

                fr.Translate(report);
                fr.PrepareStatements(report);
                // The MemoryStream is not disposed here because the StreamContent in the returned
                // response reads it later.
                MemoryStream stream = new MemoryStream();
                report.Prepare();
                report.Report.Export(export, stream);

                // Writing leaves the position at the end of the data; without rewinding, the
                // response body would be empty.
                stream.Position = 0;
                // The export object the caller created is disposed here once its output is
                // written.
                export.Dispose();

                response.Content = new StreamContent(stream);
                response.Content.Headers.ContentType = type;
                return response;

            }
        }

        /// <summary>
        /// Takes the first ReportFields value and splits it on commas without trimming, so "a, b"
        /// gives "a" and " b". A missing header gives an empty list, which csv treats as no
        /// filtering.
        /// </summary>
        private static List<string> getFieldList(HttpRequestMessage request)
        {
            List<string> fieldlist = new List<string>();
            if (request.Headers != null && request.Headers.TryGetValues("ReportFields", out IEnumerable<string> fields))
            {
                string field = fields.FirstOrDefault();
                fieldlist = field.Split(',').ToList();
            }
            return fieldlist;
        }
    }
}
