using System.Collections.Generic;

namespace XFormDesigner.Framework
{
    /// <summary>
    /// Display names of the property-grid categories.
    /// </summary>
    internal static class SR
    {
        private static readonly Dictionary<string, string> _strings = new Dictionary<string, string>
        {
            { "Category_XForm", "XForm" },
            { "Category_Mobile", "Mobile" },
        };

        /// <summary>
        /// Returns null for a name it does not hold.
        /// </summary>
        public static string GetString(string name)
        {
            string s;
            return _strings.TryGetValue(name, out s) ? s : null;
        }
    }
}
