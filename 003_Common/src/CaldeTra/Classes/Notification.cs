/*
 * Carries a notification type with positional parameters that may be live objects or JsonElement
 * values after deserialization, and the getters handle both forms. Payloads are turned into JSON
 * HTTP content, optionally JSON-string-encoded and gzip-compressed to base64 text. CreatePatch
 * replaces the last two parameters with a diff between them.
 */
using Common.EQEnums;
using Common.Tools;
using JsonDiffPatchDotNet;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace Common.CaldeTra.Classes
{
    public class Notification
    {

        public NotificationType NotificationType { get; set; }
        public object[] Parameters { get; set; }

        /// <summary>
        /// Null-safe count that every bounds check in this class relies on, except the two
        /// StringContent builders, which read Parameters.Length directly.
        /// </summary>
        public int ParameterCount => Parameters?.Length ?? 0;

        public Notification()
        {
        }

        public Notification(NotificationType notificationType, params object[] parameters)
        {
            this.NotificationType = notificationType;
            this.Parameters = parameters;
        }

        public string GetParameterAtIndex(int idx = 0)
        {
            // JsonElement.ToString gives the raw JSON text for non-string values and the bare
            // value for strings.
            if (ParameterCount > idx && this.Parameters[idx] is JsonElement)
                return ((JsonElement)this.Parameters[idx]).ToString();

            return GetParameterAtIndex<string>(idx);
        }

        public T GetParameterAtIndex<T>(int idx = 0, JsonSerializerOptions opts = null)
        {
            // An index past the end yields default(T) rather than throwing.
            if (ParameterCount < idx + 1)
                return default;

            if (this.Parameters[idx] is JsonElement)
            {
                if (opts == null)
                {
                    opts = new JsonSerializerOptions();
                }

                // The caller's options object is configured in place, so a passed-in instance is
                // changed.
                JsonTools.SetupJsonOptions(opts);

                return JsonSerializer.Deserialize<T>((JsonElement)Parameters[idx], opts);
            }

            // A plain cast, so a boxed value of another type, e.g. a long read as int, throws
            // InvalidCastException, which TryGetParameterAtIndex turns into false.
            return (T)Parameters[idx];
        }

        public bool TryGetParameterAtIndex<T>(int idx, out T value)
        {
            try
            {
                // An index past the end still returns true, with value set to default(T).
                value = GetParameterAtIndex<T>(idx);
            }
            catch
            {
                value = default(T);
                return false;
            }

            return true;
        }

        public StringContent GetParameterAsStringContent(int idx = 0, bool zip = false, int zipMinimumBytes = 1024, JsonSerializerOptions options = null, bool serialize = true, bool encodeJsonAsString = false)
        {
            // Returns null when idx is past the end.
            if (this.Parameters.Length < idx + 1)
                return null;

            // With serialize false the parameter's ToString text is used as is.
            var content = serialize ? JsonTools.Serialize(this.Parameters[idx], options) : this.Parameters[idx]?.ToString();

            // Wraps the JSON text as a JSON string literal, e.g. {"a":1} becomes "{\"a\":1}".
            if (encodeJsonAsString)
            {
                content = JsonTools.Serialize(content);
            }

            // The threshold counts characters, not bytes; below 1024 by default the text stays
            // plain even when zip is set.
            if (zip && content.Length >= zipMinimumBytes)
            {
                content = this.zipContent(content);
            }

            return new StringContent(content, Encoding.UTF8, "application/json");
        }

        public StringContent GetParameterAsStringContent<T>(int idx = 0, bool zip = false, int zipMinimumBytes = 1024, JsonSerializerOptions options = null, bool serialize = true)
        {
            if (this.Parameters.Length < idx + 1)
                return null;

            // Goes through GetParameterAtIndex<T>, so a JsonElement is first turned into T and
            // then serialized with the given options.
            var content = JsonTools.Serialize(this.GetParameterAtIndex<T>(idx), options);

            if (zip && content.Length >= zipMinimumBytes)
                content = this.zipContent(content);

            return new StringContent(content, Encoding.UTF8, "application/json");
        }

        public Notification CreatePatch()
        {
            // Needs at least two parameters: the old and the new object.
            if (ParameterCount < 2)
                return null;

            try
            {
                // The last parameter is the new object, the one before it the old.
                var newObject = JsonTools.Serialize(Parameters[ParameterCount - 1]);
                var oldObject = JsonTools.Serialize(Parameters[ParameterCount - 2]);

                // Drops the last slot and overwrites the old object's slot with the patch, e.g.
                // [id, old, new] becomes [id, patch]; this instance is changed and returned.
                this.Parameters = this.Parameters.Take(ParameterCount - 1).ToArray();

                // The hash is taken over the old object's JSON text, and the diff runs from the
                // new object to the old.
                this.Parameters[ParameterCount - 1] = new JsonPatch { MD5Hash = generateMD5(oldObject), Patch = new JsonDiffPatch().Diff(JObject.Parse(newObject), JObject.Parse(oldObject)).ToString() };
            }
            catch
            {
                throw;
            }

            return this;
        }

        private string generateMD5(string @string)
        {
            // ASCII encoding turns non-ASCII characters into '?' before hashing; the result is 32
            // lowercase hex characters.
            return string.Join("",
                           MD5.Create().ComputeHash(
                                ASCIIEncoding.ASCII.GetBytes(@string))
                                .Select(s => s.ToString("x2")));
        }

        private void copyTo(Stream src, Stream dest)
        {
            byte[] bytes = new byte[4096];

            int cnt;

            while ((cnt = src.Read(bytes, 0, bytes.Length)) != 0)
            {
                dest.Write(bytes, 0, cnt);
            }
        }

        private string zipContent(string jsonData)
        {
            using (var msi = new MemoryStream(Encoding.UTF8.GetBytes(jsonData)))
            using (var mso = new MemoryStream())
            {
                // The gzip stream must be disposed before ToArray so its remaining data and footer
                // reach mso.
                using (var gs = new GZipStream(mso, CompressionMode.Compress))
                {
                    copyTo(msi, gs);
                }

                // Base64 text replaces the JSON in the content sent.
                return Convert.ToBase64String(mso.ToArray());
            }
        }
    }
}
