/*
 * Writes timing trace lines to an attached debugger. Each Debug call logs its message with the
 * milliseconds elapsed since the previous logged call or construction, then restarts that clock.
 * The shared Instance is built with the prefix "disable", so its Debug calls log nothing.
 */
using System;
using System.Diagnostics;
namespace SydaTia
{
    public class BizDebugger
    {
        private DateTime lastTime;
        private string _prefix;
        public BizDebugger()
        {
            lastTime = DateTime.Now;
        }
        public BizDebugger(string prefix)
        {
            lastTime = DateTime.Now;
            _prefix = prefix;
        }
        static BizDebugger _Instance;
        public static BizDebugger Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new BizDebugger("disable");
                }
                return _Instance;
            }
        }
        public void Debug(string message)
        {
            // A prefix equal to "disable" in any letter case makes Debug return at once, and
            // lastTime is then not reset.
            if(!string.IsNullOrEmpty(_prefix) && _prefix.Equals("disable",StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            TimeSpan span = DateTime.Now.Subtract(lastTime);
            string resultMessage = string.Empty;
            if (string.IsNullOrEmpty(_prefix))
            {
                resultMessage = "RalbeVikVideoDebugger: " + message + ":" + span.TotalMilliseconds.ToString() + "\n";
            }
            else
            {
                // With prefix "net" and message "load" after 12.5 ms, this gives
                // "RalbeVikVideoDebugger: net--load:12.5" plus a newline.
                resultMessage = "RalbeVikVideoDebugger: " + _prefix + "--" + message + ":" + span.TotalMilliseconds.ToString() + "\n";
            }
            Debugger.Log(0, "RalbeVikVideoDebugger", resultMessage);
            lastTime = DateTime.Now;
        }
    }
}
