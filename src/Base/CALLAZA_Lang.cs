/*
 * Looks up a text by form name and key in the add-on's Lang XML file. Each file is loaded once and
 * kept in a thread-safe cache shared by all callers.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace CALLAZA.Base
{
    /// <summary>
    /// Texts by key from the add-on's file of texts (Lang/[add-on code].xml).
    /// </summary>
    public static class CALLAZA_Lang
    {
        private static ConcurrentDictionary<string, XDocument> callaza_i_htFiles = new ConcurrentDictionary<string, XDocument>();

        public static string CALLAZA_m_GetErrMsgBusiness(string callaza_a_sAddOnCode, string callaza_a_sFormName, string callaza_a_sKey)
        {
            // A missing file throws on every call, since nothing is cached then. A file with no
            // matching text, such as for an unknown key, gives an empty string.
            XElement callaza_l_oText = callaza_i_htFiles.GetOrAdd(Path.Combine(AppContext.BaseDirectory, "Lang", callaza_a_sAddOnCode + ".xml"), XDocument.Load).Root.Elements("text")
                .FirstOrDefault(t => (string)t.Attribute("form") == callaza_a_sFormName && (string)t.Attribute("key") == callaza_a_sKey);
            return callaza_l_oText == null ? "" : callaza_l_oText.Value;
        }
    }
}
