/*
 * One log entry, as AddLog records it: time, type, message.
 */
using System;

namespace Obsalin
{
    public class Log
    {
        public DateTime Time { get; set; }

        public string Type { get; set; }

        public string Message { get; set; }
    }
}
