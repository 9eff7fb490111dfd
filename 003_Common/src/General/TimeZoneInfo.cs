/*
 * Empty class whose name, inside Common.General, hides System.TimeZoneInfo for unqualified
 * references.
 */
using System;

namespace Common.General {
    class TimeZoneInfo {
    }
}
