using System;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;
using Sunny.UI;

namespace Obsalin
{
    /// <summary>
    /// The tool windows' base form: what a tool window shares.
    /// </summary>
    public class FrmWithCallBack : UIForm
    {
        protected ListBox LogList;

        public AppSession Session { get; protected set; }

        public string ToolId { get; protected set; }

        public string ToolName { get; protected set; }

        public string Account { get; set; }

        public bool IsDevelopment { get; set; }

        /// <summary>
        /// The session file: named after the tool, beside the program.
        /// </summary>
        public string SessionFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ToolName + ".json");

        /// <summary>
        /// Reads the saved session back, or starts a new one with the default settings.
        /// </summary>
        protected void LoadSession()
        {
            Session = File.Exists(SessionFile)
                ? JsonConvert.DeserializeObject<AppSession>(File.ReadAllText(SessionFile))
                : new AppSession(ToolId, ToolName, new AppSettings());
        }

        public void SaveSession(bool isLog)
        {
            Session.SetData(Session.Results, Session.Logs);
            File.WriteAllText(SessionFile, JsonConvert.SerializeObject(Session, Formatting.Indented));
            if (isLog)
                AddLog(SessionFile, nameof(SaveSession), true);
        }

        public void AddLog(string message, string type, bool isShow)
        {
            var log = new Log { Time = DateTime.Now, Type = type, Message = message };
            Session.Logs.Add(log);
            if (!isShow)
                return;

            LogList.Items.Add(string.Format("{0:HH:mm:ss} {1} {2}", log.Time, type, message));
            LogList.TopIndex = LogList.Items.Count - 1;
        }

        public void ShowWaiting(int seconds)
        {
            var local = BaseConfig<TranslationStrings>.Current;
            AddLog(seconds + " " + local.Seconds, local.Interval, true);
        }
    }
}
