/*
 * Parses "key=value" or "key:value" strings into an ordered list of lowercased keys with raw
 * values. Lookups ignore case and match a key prefix unless exactMatch is set, and the first match
 * in input order wins. Missing keys give -1, false or an empty string depending on the method.
 */
using System;
using System.Collections.Generic;

namespace Common.CaldeTra.Classes
{
    public class SystemNotificationClientParameters
    {
        private readonly List<KeyValuePair<string, string>> parameterValues = new List<KeyValuePair<string, string>>();

        public SystemNotificationClientParameters(string[] parameters = null)
        {
            if (parameters == null)
                return;

            foreach (var p in parameters)
            {
                // '=' becomes ':' and the text splits at the first ':', e.g. "Timeout=5" gives
                // ("timeout","5") and "Gzip" gives ("gzip",""); an '=' inside a value also becomes
                // ':'.
                var parameterValue = p.Replace("=", ":").Split(new char[] { ':' }, 2, StringSplitOptions.RemoveEmptyEntries);
                parameterValues.Add(new KeyValuePair<string, string>(parameterValue[0].ToLower(), parameterValue.Length == 2 ? parameterValue[1] : string.Empty));
            }
        }

        public int ParameterIndexOf(string parameterName, bool exactMatch = false)
        {
            if (parameterValues.Count == 0)
                return -1;

            // A prefix match lets "Gzip" match a key "gzipfoo"; the first matching entry is
            // returned.
            return parameterValues.FindIndex(kvp => exactMatch ? kvp.Key.Equals(parameterName, StringComparison.OrdinalIgnoreCase) : kvp.Key.StartsWith(parameterName, StringComparison.OrdinalIgnoreCase));
        }

        public bool Contains(string parameterName, bool exactMatch = false) => ParameterIndexOf(parameterName, exactMatch) != -1;

        public string Parameter(string parameterName, bool exactMatch = false)
        {
            var paramIndex = ParameterIndexOf(parameterName, exactMatch);

            // A missing key gives the same empty string as a key without a value.
            if (paramIndex < 0)
                return string.Empty;

            return parameterValues[paramIndex].Value;
        }

        public bool TryGetParameterValue<T>(string parameterName, out T value)
        {
            value = default;

            try
            {
                // Uses an exact key match; a missing key yields "", which fails conversion to int
                // and returns false, but succeeds for string with value "".
                value = (T) Convert.ChangeType(Parameter(parameterName, true), typeof(T));
            }
            catch
            {
                return false;
            }

            return true;
        }
    }
}
