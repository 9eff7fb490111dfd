/*
 * Validation message with a Warning or Error level, an i18nText string, and the line and column it
 * points to, plus a referenced line and column.
 */
namespace Common.Timing
{
    public class ValidateError
    {
        public enum ValidateLevel { Warning, Error }

        public ValidateLevel Level { get; set; }
        public string i18nText { get; set; }
        public int Line { get; set; }
        public int RefLine { get; set; }
        public string Column { get; set; }
        public string RefColumn { get; set; }
    }
}
