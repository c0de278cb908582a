/*
 * Gives an add-on's business code access to the company it connected to. It resolves admin info,
 * reads stored SQL text from XML files, runs queries through data-API recordsets, parses integers
 * and writes a value into an edit field of an open client form. It holds only the base add-on and
 * a one-file XML cache. It reaches the company and client through the add-on's properties on each
 * call.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using SAPbobsCOM;

namespace CALLAZA.Base.Bussiness
{
    /// <summary>
    /// Base of an add-on's business layer: the company, its admin info, stored queries and SQL.
    /// </summary>
    public class CALLAZA_Bussiness
    {
        private CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_i_clsBaseAddOn;
        private string callaza_i_sXmlPath;
        /// <summary>
        /// Cache of the last loaded XML file; it is replaced together with callaza_i_sXmlPath in
        /// CALLAZA_m_GetSelectFromXml.
        /// </summary>
        private XDocument callaza_i_oXml;
        //------------------------------------------------------------------------
        //  Constructor.
        //------------------------------------------------------------------------
        public CALLAZA_Bussiness(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn)
        {
            callaza_i_clsBaseAddOn = callaza_a_clsAddOn;
        }

        public SAPbobsCOM.Company CALLAZA_p_SboCompany
        {
            get { return callaza_i_clsBaseAddOn.CALLAZA_p_SboCompany; }
        }

        /// <summary>
        /// Resolves "Country" from the company's admin info; false for codes it does not know.
        /// </summary>
        public virtual bool CALLAZA_m_GetAdminInfo(string callaza_a_sCode, ref string callaza_a_sValue)
        {
            // Any other code returns false and leaves the ref value as it was: "Address" with "x"
            // passed in gives false and "x".
            if (callaza_a_sCode != "Country")
            {
                return false;
            }
            // Asks the company service for the admin info anew on each call; nothing is cached.
            callaza_a_sValue = CALLAZA_p_SboCompany.GetCompanyService().GetAdminInfo().Country;
            return true;
        }

        public virtual void CALLAZA_m_ReadStandardMessages()
        {
        }
        //------------------------------------------------------------------------
        //  The stored query of that entry id in the XML file, "" when the file has none.
        //------------------------------------------------------------------------
        public string CALLAZA_m_GetSelectFromXml(string callaza_a_sPath, int callaza_a_iId)
        {
            // Only one file is cached, so reading A, then B, then A again loads A twice; the
            // comparison is ordinal, so the same file named by two spellings is reloaded.
            if (callaza_a_sPath != callaza_i_sXmlPath)
            {
                callaza_i_oXml = XDocument.Load(callaza_a_sPath);
                callaza_i_sXmlPath = callaza_a_sPath;
            }
            // Expects a root whose select children carry an integer id. The int cast throws if a
            // select lacks id or its id is not a number, and the first match wins when ids repeat.
            XElement callaza_l_oSelect = callaza_i_oXml.Root.Elements("select").FirstOrDefault(s => (int)s.Attribute("id") == callaza_a_iId);
            // Whitespace around the query text is trimmed.
            return callaza_l_oSelect == null ? "" : callaza_l_oSelect.Value.Trim();
        }

        public void CALLAZA_m_ExecSQLCommand(string callaza_a_sSQLCommand)
        {
            // The recordset is discarded; only the statement's effect on the database matters.
            CALLAZA_m_DoQuery(callaza_a_sSQLCommand);
        }

        public string CALLAZA_m_GetFirstValueFromRecord(string callaza_a_sSQLCommand)
        {
            Recordset callaza_l_oRecordset = CALLAZA_m_DoQuery(callaza_a_sSQLCommand);
            // Reads only the first column of the first row; a query with no rows gives an empty
            // string.
            return callaza_l_oRecordset.EoF ? "" : Convert.ToString(callaza_l_oRecordset.Fields.Item(0).Value);
        }

        protected Recordset CALLAZA_m_DoQuery(string callaza_a_sSQLCommand)
        {
            // Each call gets a new recordset, so results held by earlier callers are not
            // overwritten.
            Recordset callaza_l_oRecordset = (Recordset)CALLAZA_p_SboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
            callaza_l_oRecordset.DoQuery(callaza_a_sSQLCommand);
            return callaza_l_oRecordset;
        }

        public int CALLAZA_m_ParseInt(string callaza_a_sValue)
        {
            // A failed parse leaves 0: "42" gives 42, while "", "4x" or "99999999999" (beyond int)
            // give 0.
            int.TryParse(callaza_a_sValue, out int callaza_l_iValue);
            return callaza_l_iValue;
        }

        public void CALLAZA_m_SetItemValue(int callaza_a_iFormType, int callaza_a_iFormCount, string callaza_a_sItemUID, string callaza_a_sValue)
        {
            // The form is found by numeric type and its instance count among forms of that type.
            // The item's Specific is then cast to EditText, which throws for any other kind of
            // item.
            SAPbouiCOM.Form callaza_l_oForm = callaza_i_clsBaseAddOn.CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(callaza_a_iFormType, callaza_a_iFormCount);
            ((SAPbouiCOM.EditText)callaza_l_oForm.Items.Item(callaza_a_sItemUID).Specific).Value = callaza_a_sValue;
        }
    }
}
