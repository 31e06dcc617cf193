// Stand-in for the maker's workflow client library (BPM.dll): only what XFormDesigner.Framework uses.
// The connection to the workflow server. This stand-in has no server to talk to: it reads the JSON
// data file named by the environment variable BPM_DATA (see stubs/data.json for its shape).
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.IO;
using Newtonsoft.Json.Linq;

// The stand-in server reads the same data file with the same helpers.
[assembly: InternalsVisibleTo("BPMServer")]

namespace BPM.Client
{
    public class BPMConnection : IDisposable
    {
        internal const string DataFileVariable = "BPM_DATA";

        private JObject _data;

        public BPMConnection()
        {
        }

        /// <summary>Opens the connection for the current web request.</summary>
        public void WebOpen()
        {
            _data = LoadDataFile();
        }

        /// <summary>Opens the connection for the given page's request.</summary>
        public void WebOpen(System.Web.UI.Page page)
        {
            _data = LoadDataFile();
        }

        public void Close()
        {
            _data = null;
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>The saved versions of a task's form; empty for a task without any.</summary>
        public SnapshotCollection GetSnapshots(int taskId)
        {
            SnapshotCollection snapshots = new SnapshotCollection();
            JObject task = FindTask(taskId, false);
            if (task == null)
                return snapshots;

            foreach (JObject jsnapshot in Items(task, "snapshots"))
            {
                SnapshotItem item = new SnapshotItem();
                item.Version = Int(jsnapshot, "version", 0);
                item.CreateDate = Date(jsnapshot, "createDate");
                item.TaskID = Int(jsnapshot, "taskId", taskId);
                snapshots.Add(item);
            }
            return snapshots;
        }

        /// <summary>The links that leave the node of the given step (the actions its handler can take).</summary>
        public ProcessInfo GetProcessInfo(int stepId)
        {
            foreach (JObject task in Items(Data, "tasks"))
            {
                foreach (JObject step in Items(task, "steps"))
                {
                    if (Int(step, "id", -1) != stepId)
                        continue;

                    JObject version = FindProcessVersion(Str(task, "process"), Str(task, "version"));
                    JObject node = FindNode(version, Str(task, "process"), Str(step, "node"));
                    return new ProcessInfo(LoadLinks(node));
                }
            }
            throw new BPMException(String.Format("Step {0} does not exist.", stepId));
        }

        /// <summary>
        /// The links that leave the start node of a process (the actions of a new task).
        /// A null or empty version means the newest version.
        /// </summary>
        public PostInfo GetPostInfo(string processName, string version)
        {
            JObject jversion = FindProcessVersion(processName, version);
            JObject node = FindNode(jversion, processName, Str(jversion, "startNode"));
            return new PostInfo(LoadLinks(node));
        }

        #region Data file

        internal JObject Data
        {
            get
            {
                if (_data == null)
                    throw new BPMException("The connection to the workflow server is not open.");
                return _data;
            }
        }

        private static JObject LoadDataFile()
        {
            string path = Environment.GetEnvironmentVariable(DataFileVariable);
            if (String.IsNullOrEmpty(path))
                throw new BPMException("The environment variable " + DataFileVariable + " is not set; it must name the workflow data file.");
            if (!File.Exists(path))
                throw new BPMException("The workflow data file '" + path + "' (named by " + DataFileVariable + ") does not exist.");

            try
            {
                return JObject.Parse(File.ReadAllText(path));
            }
            catch (Exception e)
            {
                throw new BPMException("The workflow data file '" + path + "' could not be read: " + e.Message);
            }
        }

        internal JObject FindTask(int taskId, bool mustExist)
        {
            foreach (JObject task in Items(Data, "tasks"))
            {
                if (Int(task, "id", -1) == taskId)
                    return task;
            }
            if (mustExist)
                throw new BPMException(String.Format("Task {0} does not exist.", taskId));
            return null;
        }

        internal JObject FindUser(string account)
        {
            if (String.IsNullOrEmpty(account))
                return null;

            foreach (JObject user in Items(Data, "users"))
            {
                if (NameCompare.EquName(Str(user, "account"), account))
                    return user;
            }
            return null;
        }

        internal JObject FindPosition(string positionId)
        {
            if (String.IsNullOrEmpty(positionId))
                return null;

            foreach (JObject position in Items(Data, "positions"))
            {
                if (NameCompare.EquName(Str(position, "id"), positionId))
                    return position;
            }
            return null;
        }

        /// <summary>
        /// The given version of a process, or its newest version when <paramref name="version"/> is
        /// null or empty. Throws a BPMException for an unknown process or version.
        /// </summary>
        internal JObject FindProcessVersion(string processName, string version)
        {
            foreach (JObject process in Items(Data, "processes"))
            {
                if (!NameCompare.EquName(Str(process, "name"), processName))
                    continue;

                JObject newest = null;
                foreach (JObject jversion in Items(process, "versions"))
                {
                    string name = Str(jversion, "version");
                    if (!String.IsNullOrEmpty(version))
                    {
                        if (NameCompare.EquName(name, version))
                            return jversion;
                    }
                    else if (newest == null || CompareVersions(name, Str(newest, "version")) >= 0)
                    {
                        newest = jversion;
                    }
                }

                if (newest != null)
                    return newest;
                if (!String.IsNullOrEmpty(version))
                    throw new BPMException(String.Format("Process '{0}' has no version '{1}'.", processName, version));
                throw new BPMException(String.Format("Process '{0}' has no version.", processName));
            }
            throw new BPMException(String.Format("Process '{0}' does not exist.", processName));
        }

        private static JObject FindNode(JObject version, string processName, string nodeName)
        {
            foreach (JObject node in Items(version, "nodes"))
            {
                if (NameCompare.EquName(Str(node, "name"), nodeName))
                    return node;
            }
            throw new BPMException(String.Format("Process '{0}' (version {1}) has no node '{2}'.", processName, Str(version, "version"), nodeName));
        }

        private static LinkCollection LoadLinks(JObject node)
        {
            LinkCollection links = new LinkCollection();
            foreach (JObject jlink in Items(node, "links"))
            {
                Link link = new Link();
                link.DisplayString = Str(jlink, "displayString");
                link.ValidationGroup = Str(jlink, "validationGroup");
                link.ConditionType = ParseEnum<TransConditionType>(jlink, "conditionType", TransConditionType.SendToNode);
                links.Add(link);
            }
            return links;
        }

        /// <summary>Compares "1.2"-like version names numerically; other names by text.</summary>
        private static int CompareVersions(string a, string b)
        {
            Version va, vb;
            if (System.Version.TryParse(a ?? "", out va) && System.Version.TryParse(b ?? "", out vb))
                return va.CompareTo(vb);
            return String.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }

        #endregion

        #region JSON helpers

        internal static JObject[] Items(JObject obj, string name)
        {
            JArray array = obj == null ? null : obj[name] as JArray;
            if (array == null)
                return new JObject[0];

            return System.Linq.Enumerable.ToArray(array.Children<JObject>());
        }

        internal static string Str(JObject obj, string name)
        {
            JToken token = obj == null ? null : obj[name];
            if (token == null || token.Type == JTokenType.Null)
                return null;
            return (string)token;
        }

        internal static int Int(JObject obj, string name, int defaultValue)
        {
            JToken token = obj == null ? null : obj[name];
            if (token == null || token.Type == JTokenType.Null)
                return defaultValue;
            return (int)token;
        }

        internal static bool Bool(JObject obj, string name, bool defaultValue)
        {
            JToken token = obj == null ? null : obj[name];
            if (token == null || token.Type == JTokenType.Null)
                return defaultValue;
            return (bool)token;
        }

        internal static DateTime Date(JObject obj, string name)
        {
            JToken token = obj == null ? null : obj[name];
            if (token == null || token.Type == JTokenType.Null)
                return DateTime.MinValue;
            if (token.Type == JTokenType.Date)
                return (DateTime)token;

            string text = (string)token;
            if (String.IsNullOrEmpty(text))
                return DateTime.MinValue;
            return DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        internal static T ParseEnum<T>(JObject obj, string name, T defaultValue) where T : struct
        {
            string text = Str(obj, name);
            if (String.IsNullOrEmpty(text))
                return defaultValue;

            T value;
            if (!Enum.TryParse(text, true, out value))
                throw new BPMException(String.Format("'{0}' is not a valid {1}.", text, typeof(T).Name));
            return value;
        }

        #endregion
    }

    /// <summary>What a handler can do at a step of a running task.</summary>
    public class ProcessInfo
    {
        private readonly LinkCollection _links;

        internal ProcessInfo(LinkCollection links)
        {
            _links = links;
        }

        public LinkCollection Links
        {
            get { return _links; }
        }
    }

    /// <summary>What the applicant can do when posting a new task of a process.</summary>
    public class PostInfo
    {
        private readonly LinkCollection _links;

        internal PostInfo(LinkCollection links)
        {
            _links = links;
        }

        public LinkCollection Links
        {
            get { return _links; }
        }
    }

    public static class BPMProcess
    {
        /// <summary>
        /// The name of the start node of a process. A null or empty version means the newest version.
        /// </summary>
        public static string GetStartNodeName(BPMConnection cn, string processName, string version)
        {
            JObject jversion = cn.FindProcessVersion(processName, version);
            string startNode = BPMConnection.Str(jversion, "startNode");
            if (String.IsNullOrEmpty(startNode))
                throw new BPMException(String.Format("Process '{0}' has no start node.", processName));
            return startNode;
        }
    }

    /// <summary>A position in the organisation.</summary>
    public class Member
    {
        public string LeaderTitle { get; internal set; }

        /// <summary>The member holding the given position, or null when there is no such position.</summary>
        public static Member TryGetMember(BPMConnection cn, string positionId)
        {
            JObject position = cn.FindPosition(positionId);
            if (position == null)
                return null;

            Member member = new Member();
            member.LeaderTitle = BPMConnection.Str(position, "leaderTitle");
            return member;
        }
    }

    public class User
    {
        public User()
        {
        }

        public string Account { get; set; }

        public string DisplayName { get; internal set; }

        /// <summary>The user with the given account, or null when there is none.</summary>
        public static User TryGetUser(BPMConnection cn, string account)
        {
            JObject juser = cn.FindUser(account);
            if (juser == null)
                return null;

            User user = new User();
            user.Account = BPMConnection.Str(juser, "account");
            user.DisplayName = BPMConnection.Str(juser, "displayName");
            return user;
        }
    }
}
