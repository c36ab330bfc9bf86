/*
 * Holds the mutable state of one session: its code and name, search input, paging and scroll
 * counters, insert, update and ignore tallies, settings, and the lists of targets, Lead results,
 * logs and ids. The constructor leaves every string and list non-null, using empty strings and new
 * empty lists. SetData swaps the results and logs in one call and refreshes LastUpdate.
 */
using System;
using System.Collections.Generic;

namespace Obsalin
{
    public class AppSession
    {
        public string Code { get; set; }

        public string Name { get; set; }

        public string LastProcess { get; set; }

        public string SearchKeyword { get; set; }

        public string Category { get; set; }

        public int TargetLimit { get; set; } = 10;

        public bool IsDebug { get; set; } = false;

        public bool IsLoadImage { get; set; } = false;

        public int Page { get; set; } = 1;

        public int ScrollKe { get; set; } = 1;

        public bool IsProcessing { get; set; } = false;

        public bool IsStopScroll { get; set; } = false;

        public AppSettings Config { get; set; }

        public List<LeadTarget> Targets { get; set; }

        public List<Lead> Results { get; set; }

        public List<Log> Logs { get; set; }

        public List<string> ListIds { get; set; }

        public List<string> ListIdsStr { get; set; }

        public int JmlInsert { get; set; } = 0;

        public int JmlUpdate { get; set; } = 0;

        public int JmlIgnored { get; set; } = 0;

        public DateTime LastUpdate { get; set; }

        public AppSession(string code, string name, AppSettings cfg)
        {
            Code = code;
            Name = name;
            LastProcess = "";
            SearchKeyword = "";
            Category = "";
            Config = cfg;
            Targets = new List<LeadTarget>();
            Results = new List<Lead>();
            Logs = new List<Log>();
            ListIds = new List<string>();
            ListIdsStr = new List<string>();
            // LastUpdate is kept in UTC, both here and in SetData, so any comparison against it
            // needs a UTC time.
            LastUpdate = DateTime.UtcNow;
        }

        public void SetData(List<Lead> results, List<Log> logs)
        {
            // The caller's list objects are stored as given, so later changes through the caller's
            // references show here, and passing null leaves Results or Logs null.
            Results = results;
            Logs = logs;
            LastUpdate = DateTime.UtcNow;
        }
    }
}
