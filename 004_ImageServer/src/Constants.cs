/*
 * Holds the application version string as a compile-time constant.
 */
using System;

namespace ImageServer
{
    static class Constants
    {
        public const string Version = "3.2.8";
    }
}
