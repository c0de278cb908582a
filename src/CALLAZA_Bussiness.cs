/*
 * Provides the banking add-on's business layer for SAP Business One, extending a shared base class
 * with database queries and DI/UI API calls. The constructor reads every SQL template from one XML
 * file by numeric ID and keeps it in a field. Its last step loads a single settings row, so the
 * option template must already be read by then. Later methods copy a template, replace its
 * callaza_parameter placeholders with table names, operators or escaped values, and hand it to
 * base helpers to run. Other methods wrap company admin info, the series service and UI
 * navigation, and the message properties stay empty until CALLAZA_m_ReadStandardMessages runs.
 */
using SAPbouiCOM;
using SAPbobsCOM;
using CALLAZA;
using CALLAZA.Base;
using CALLAZA.Base.AddOn;
using System;
using System.Collections;
using System.Data;

namespace CALLAZA.BANKA
{
    public partial class CALLAZA_Bussiness : CALLAZA.Base.Bussiness.CALLAZA_Bussiness
    {
        /// <summary>
        /// Add-on instance passed to the constructor. It backs CALLAZA_p_AddOn, which builds the
        /// path to the XML query file, so it must be set before any template is read.
        /// </summary>
        private CALLAZA_AddOn callaza_i_clsAddOn;
        /// <summary>
        /// Serves two purposes: it is the base name of the XML file that holds the query templates,
        /// and it is the form key for language lookups in CALLAZA_m_ReadStandardMessages and
        /// CALLAZA_m_ManualSeriesName.
        /// </summary>
        private string callaza_i_sFormName = "CALLAZA_Bussiness";
        private string callaza_i_sErrMsg = string.Empty;

        /// <summary>
        /// Single settings row built by m_GetAddOnSettings. It stays null when the option query
        /// returns no record.
        /// </summary>
        private DataRow _drNastavenia;

        /// <summary>
        /// Add-on version with every dot removed, so "2.10.5" becomes "2105".
        /// </summary>
        private string _sAddonVersionNum = "";

        /// <summary>
        /// The seven message texts start empty and are filled only by
        /// CALLAZA_m_ReadStandardMessages, so reading the matching properties before that call
        /// yields "".
        /// </summary>
        private string callaza_i_sMessageBOF = "";
        private string callaza_i_sMessageEOF = "";
        private string callaza_i_sMessageYes = "";
        private string callaza_i_sMessageNo = "";
        private string callaza_i_sMessageOK = "";
        private string callaza_i_sMessageCancel = "";
        private string callaza_i_sMessageContinue = "";

        /// <summary>
        /// Exposed with both getter and setter, so callers may either change this list in place or
        /// swap in a different instance.
        /// </summary>
        private ArrayList callaza_i_alFDLOG = new ArrayList();
        private System.Threading.Thread callaza_i_tFHIVThread;
        private int callaza_i_iFHIVCount;
        private int callaza_i_iFHIVCounter;
        private bool callaza_i_bFHIVCanceled;
        /// <summary>
        /// Exposed through a getter only, yet the same Hashtable instance is returned, so callers
        /// can still add and remove entries.
        /// </summary>
        private Hashtable callaza_i_htFHIVParams = new Hashtable();
        /// <summary>
        /// Assigned through a write-only property; this class exposes no getter for it.
        /// </summary>
        private CALLAZA_FDBGND callaza_i_clsFDBGND;

        /// <summary>
        /// SQL templates read by numeric ID in the constructor. Each keeps its placeholders until a
        /// method copies it and replaces them just before running it.
        /// </summary>
        private string callaza_i_sSelectUpdateBAmP = "";
        private string callaza_i_sSelectCurrType = "";
        private string callaza_i_sSelectMyBankInfo = "";
        private string callaza_i_sSelectAccountNumber = "";
        private string callaza_i_sSelectGetSubmodulPLPR = "";
        private string callaza_i_sSelectOutputDir = "";
        private string callaza_i_sSelectBankAccountCurr = "";
        private string callaza_i_sSelectDeleteBABO1 = "";
        private string callaza_i_sSelectInitPPL = "";
        private string callaza_i_sSelectUpdateDoc = "";
        private string callaza_i_sSelectUpdateBABO1 = "";
        private string callaza_i_sSelectBPBankInfo = "";
        private string callaza_i_sSelectBPInfo = "";
        private string callaza_i_sSelectUpdateJDT1 = "";
        private string callaza_i_sSelectUpdatePayment = "";
        private string callaza_i_sSelecISOCurrCod = "";
        private string callaza_i_sSelectUpdateDoc6 = "";
        private string callaza_i_sSelectUpdatePPL = "";
        private string callaza_i_sSelectPLPR_01 = "";
        private string callaza_i_sSelectSepa_01 = "";
        private string callaza_i_sSelectSepa_02 = "";
        private string callaza_i_sSelectPLPR_01X = "";
        private string callaza_i_sSelectKM_03 = "";
        private string callaza_i_sSelectCiti_01 = "";
        private string callaza_i_sSelectMC3_2_03 = "";
        private string callaza_i_sSelectMC3_2_04 = "";
        private string callaza_i_sSelectABO_03 = "";

        private string callaza_i_sSelectOption = "";
        private string callaza_i_sSelectColumnDescr = "";
        private string callaza_i_sSelectMultiDim = "";
        private string callaza_i_sSelectActiveDim = "";

        private string callaza_i_sSelectTableDescr = "";

        private string callaza_i_sSelectDuplOSCN = "";
        private string callaza_i_sSelectExistOCRN = "";
        private string callaza_i_sSelectUpdateBLK = "";
        private string callaza_i_sSelectBLK = "";

        /// <summary>
        /// Builds the banking business layer. Every stored query is read once here from the XML
        /// file named after callaza_i_sFormName, then kept in fields and filled in with
        /// placeholders later.
        /// </summary>
        public CALLAZA_Bussiness(CALLAZA_AddOn callaza_a_clsAddOn) : base(callaza_a_clsAddOn)
        {
            // Must come first: CALLAZA_p_AddOn returns this field, and every template read below
            // goes through that property.
            callaza_i_clsAddOn = callaza_a_clsAddOn;

            // Replace removes every dot, not only the first one. A version like "1.0.12" therefore
            // becomes "1012".
            _sAddonVersionNum = callaza_i_clsAddOn.CALLAZA_p_AddOnVersion.Replace(".", "");

            // The file path is the SQL source directory, then the form name, then the extension,
            // so all templates come from one file. The second argument is the query ID inside it.
            // IDs are not contiguous, and 6, 11 and 17 to 19 are not loaded here.
            callaza_i_sSelectUpdateBAmP = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 1);
            callaza_i_sSelectCurrType = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 2);
            callaza_i_sSelectMyBankInfo = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 3);
            callaza_i_sSelectAccountNumber = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 4);
            callaza_i_sSelectGetSubmodulPLPR = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 5);
            callaza_i_sSelectOutputDir = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 7);
            callaza_i_sSelectBankAccountCurr = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 8);
            callaza_i_sSelectDeleteBABO1 = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 9);
            callaza_i_sSelectInitPPL = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 10);
            callaza_i_sSelectUpdateDoc = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 12);
            callaza_i_sSelectUpdateBABO1 = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 13);
            callaza_i_sSelectBPBankInfo = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 14);
            callaza_i_sSelectBPInfo = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 15);
            callaza_i_sSelectUpdateJDT1 = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 16);
            callaza_i_sSelectUpdatePayment = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 20);
            callaza_i_sSelecISOCurrCod = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 21);
            callaza_i_sSelectUpdateDoc6 = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 22);
            callaza_i_sSelectUpdatePPL = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 23);

            // Templates numbered 100 and above are read into the fields named after the various
            // formats.
            callaza_i_sSelectPLPR_01 = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 100);
            callaza_i_sSelectSepa_01 = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 101);
            callaza_i_sSelectSepa_02 = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 102);
            callaza_i_sSelectPLPR_01X = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 103);
            callaza_i_sSelectKM_03 = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 113);
            callaza_i_sSelectCiti_01 = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 121);
            callaza_i_sSelectMC3_2_03 = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 143);
            callaza_i_sSelectMC3_2_04 = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 144);
            callaza_i_sSelectABO_03 = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 153);

            // Template 41 feeds m_GetAddOnSettings at the end of the constructor, so it has to be
            // loaded before that call.
            callaza_i_sSelectOption = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 41);
            callaza_i_sSelectColumnDescr = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 42);
            callaza_i_sSelectMultiDim = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 43);
            callaza_i_sSelectActiveDim = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 44);

            callaza_i_sSelectTableDescr = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 51);

            callaza_i_sSelectDuplOSCN = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 61);
            callaza_i_sSelectExistOCRN = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 71);
            callaza_i_sSelectUpdateBLK = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 81);
            callaza_i_sSelectBLK = CALLAZA_m_GetSelectFromXml(CALLAZA_p_AddOn.CALLAZA_p_SqlSourceDirectoryPath + callaza_i_sFormName + CALLAZA_p_AddOn.CALLAZA_p_SqlSourceExtension, 82);

            // Runs last because it executes callaza_i_sSelectOption, which is filled above. An
            // exception here propagates out of the constructor.
            m_GetAddOnSettings();
        }

        #region Properties
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get { return callaza_i_clsAddOn; }
        }

        /// <summary>
        /// Returns null when the option query found no record.
        /// </summary>
        public System.Data.DataRow p_Nastavenia
        {
            get { return _drNastavenia; }
        }

        /// <summary>
        /// Holds "" until CALLAZA_m_ReadStandardMessages has run, and the same goes for the six
        /// message properties after it.
        /// </summary>
        public string CALLAZA_p_MessageBOF
        {
            get { return callaza_i_sMessageBOF; }
        }

        public string CALLAZA_p_MessageEOF
        {
            get { return callaza_i_sMessageEOF; }
        }

        public string CALLAZA_p_MessageYes
        {
            get { return callaza_i_sMessageYes; }
        }

        public string CALLAZA_p_MessageNo
        {
            get { return callaza_i_sMessageNo; }
        }

        public string CALLAZA_p_MessageOK
        {
            get { return callaza_i_sMessageOK; }
        }

        public string CALLAZA_p_MessageCancel
        {
            get { return callaza_i_sMessageCancel; }
        }

        public string CALLAZA_p_MessageContinue
        {
            get { return callaza_i_sMessageContinue; }
        }

        public ArrayList CALLAZA_p_FDLOG
        {
            get { return callaza_i_alFDLOG; }
            set { callaza_i_alFDLOG = value; }
        }

        /// <summary>
        /// Read-only reference, but the table's contents can still be changed through it.
        /// </summary>
        public Hashtable CALLAZA_p_FHIVParams
        {
            get { return callaza_i_htFHIVParams; }
        }

        /// <summary>
        /// Write-only: the value is stored for use elsewhere and cannot be read back through this
        /// property.
        /// </summary>
        public CALLAZA_FDBGND CALLAZA_p_FDBGND
        {
            set { callaza_i_clsFDBGND = value; }
        }

        #endregion

        #region Overrides        
        /// <summary>
        /// The base class handles known codes first. Only when it returns false does this override
        /// ask the company service, and it fills only Address, AccountSegmentsSeparator and
        /// DisplayCurrencyontheRight. Any other code that the base class does not answer, for
        /// example "Country" if the base class lacks it, gives "" and false.
        /// </summary>
        public override bool CALLAZA_m_GetAdminInfo(string callaza_a_sCode, ref string callaza_a_sValue)
        {
            bool callaza_l_bSuccess = true;

            if (!base.CALLAZA_m_GetAdminInfo(callaza_a_sCode, ref callaza_a_sValue))
            {
                try
                {
                    // A new CompanyService and AdminInfo are fetched on each fallback call, so
                    // repeated lookups query the company again each time.
                    CompanyService sboCompanyService = CALLAZA_p_SboCompany.GetCompanyService();
                    AdminInfo sboAdminInfo = sboCompanyService.GetAdminInfo();

                    switch (callaza_a_sCode)
                    {
                        case "Address":
                            callaza_a_sValue = sboAdminInfo.Address;
                            break;
                        case "AccountSegmentsSeparator":
                            callaza_a_sValue = sboAdminInfo.AccountSegmentsSeparator;
                            break;
                        case "DisplayCurrencyontheRight":
                            // The yes/no enum is turned into bool.TrueString or bool.FalseString.
                            // For example, tYES gives "True" and tNO gives "False".
                            SAPbobsCOM.BoYesNoEnum callaza_l_eDisplayCurrencyontheRight = sboAdminInfo.DisplayCurrencyontheRight;
                            if (callaza_l_eDisplayCurrencyontheRight == SAPbobsCOM.BoYesNoEnum.tYES)
                            {
                                callaza_a_sValue = bool.TrueString;
                            }
                            else
                            {
                                callaza_a_sValue = bool.FalseString;
                            }
                            break;

                        default:
                            callaza_a_sValue = "";
                            callaza_l_bSuccess = false;
                            break;
                    }
                }
                catch (Exception exc)
                {
                    // The output value is cleared before the exception leaves, so a caller that
                    // catches it never sees a partial value.
                    callaza_a_sValue = "";
                    callaza_l_bSuccess = false;
                    throw exc;
                }
            }

            return callaza_l_bSuccess;
        }

        /// <summary>
        /// Each of the seven texts is looked up by add-on code, form name and a key suffixed 01 to
        /// 07, which maps in order to BOF, EOF, Yes, No, OK, Cancel and Continue.
        /// </summary>
        public override void CALLAZA_m_ReadStandardMessages()
        {
            callaza_i_sMessageBOF = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_01");
            callaza_i_sMessageEOF = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_02");
            callaza_i_sMessageYes = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_03");
            callaza_i_sMessageNo = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_04");
            callaza_i_sMessageOK = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_05");
            callaza_i_sMessageCancel = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_06");
            callaza_i_sMessageContinue = CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ReadStandardMessages_07");
        }
        #endregion

        #region Own Methods
        /// <summary>
        /// Funkcia vráti názov ruèného èíselníka, ktorý slúži na evidenciu postúpených pohadávok na banku
        /// </summary>
        /// <returns>Názov èíselníka na postúpené pohadávky</returns>
        public string CALLAZA_m_ManualSeriesName()
        {
            // Returns a text from the language resources keyed by the add-on code, the form name
            // and this method's key, not a value read from the database.
            return CALLAZA_Lang.CALLAZA_m_GetErrMsgBusiness(callaza_i_clsAddOn.CALLAZA_p_AddOnCode, callaza_i_sFormName, "CALLAZA_m_ManualSeriesName_01");
        }

        /// <summary>
        /// Načíta riadok nastavení doplnku cez uložený dotaz na nastavenia
        /// </summary>
        private void m_GetAddOnSettings()
        {
            try
            {
                // Only the first record is read, because the recordset is never advanced. Extra
                // rows from the option query are ignored.
                Recordset callaza_l_oRecordset = CALLAZA_m_DoQuery(callaza_i_sSelectOption);
                if (!callaza_l_oRecordset.EoF)
                {
                    DataTable callaza_l_dtNastavenia = new DataTable();
                    // One column per recordset field is created, named after the field and typed
                    // object, so values keep whatever type the recordset gives them.
                    object[] callaza_l_oValues = new object[callaza_l_oRecordset.Fields.Count];
                    for (int callaza_l_iField = 0; callaza_l_iField < callaza_l_oValues.Length; callaza_l_iField++)
                    {
                        callaza_l_dtNastavenia.Columns.Add(callaza_l_oRecordset.Fields.Item(callaza_l_iField).Name, typeof(object));
                        callaza_l_oValues[callaza_l_iField] = callaza_l_oRecordset.Fields.Item(callaza_l_iField).Value;
                    }
                    // Rows.Add returns the new row. The DataTable is kept reachable only through
                    // this row, which p_Nastavenia exposes.
                    _drNastavenia = callaza_l_dtNastavenia.Rows.Add(callaza_l_oValues);
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }
        #endregion

        /// <summary>
        /// Procedúra, ktorá dostane informáciu z nastavení administratívy o nastaveniach, ktoré sa týkajú len lokálnej spoloènosti v systéme. 
        /// Jedná sa o informáciu z udaju adresa.
        /// </summary>
        /// <param name="callaza_a_sAddress1">Adresa spoloènosti doplòujúci riadok 1/0</param>
        /// <param name="callaza_a_sAddress2">Adresa spoloènosti doplòujúci riadok 2/0</param>
        /// <param name="callaza_a_sAddress3">Adresa spoloènosti doplòujúci riadok 3/0</param>
        public string CALLAZA_m_GetCompanyAddresses(out string callaza_a_sAddress1, out string callaza_a_sAddress2, out string callaza_a_sAddress3, bool a_bCountry)
        {
            // Filled by the Country lookup below and returned whether or not a_bCountry is set. It
            // stays "" if the lookup yields nothing.
            string callaza_l_sCountry = "";

            // The out values are cleared first, so they hold "" if an exception leaves early.
            callaza_a_sAddress1 = "";
            callaza_a_sAddress2 = "";
            callaza_a_sAddress3 = "";

            try
            {
                string callaza_l_sAddress = "";
                string callaza_l_sSQLCommand = "";

                // Both lookups go through the override above, which handles "Address" itself but
                // "Country" only if the base class knows that code.
                CALLAZA_m_GetAdminInfo("Address", ref callaza_l_sAddress);
                CALLAZA_m_GetAdminInfo("Country", ref callaza_l_sCountry);

                // The address is split at each "\r" into at most three lines. For "A\rB\rC\rD",
                // the lines are "A", "B" and "C", and the text after the third break ("D") is
                // dropped.
                int callaza_l_iPosition = callaza_l_sAddress.IndexOf("\r");
                if (callaza_l_iPosition > -1)
                {
                    // When the address starts with "\r", this slot stays empty and only the break
                    // is skipped, so "\rB" gives "" here and "B" in the next slot.
                    if (callaza_l_iPosition > 0)
                    {
                        callaza_a_sAddress1 = callaza_l_sAddress.Substring(0, callaza_l_iPosition);
                        if (callaza_l_sAddress.Length > callaza_l_iPosition) { callaza_l_sAddress = callaza_l_sAddress.Substring(callaza_l_iPosition + 1); }
                        else { callaza_l_sAddress = ""; }
                    }
                    else
                    {
                        callaza_a_sAddress1 = "";
                        // Only the "\r" itself is skipped. Any character after it, such as "\n",
                        // stays at the start of the rest.
                        callaza_l_sAddress = callaza_l_sAddress.Substring(callaza_l_iPosition + 1);
                    }
                }
                else
                {
                    // With no more breaks, the whole remainder goes into this slot and later slots
                    // get "".
                    callaza_a_sAddress1 = callaza_l_sAddress;
                    callaza_l_sAddress = "";
                }

                // Same split step for the second line, using what is left after the first.
                callaza_l_iPosition = callaza_l_sAddress.IndexOf("\r");
                if (callaza_l_iPosition > -1)
                {
                    if (callaza_l_iPosition > 0)
                    {
                        callaza_a_sAddress2 = callaza_l_sAddress.Substring(0, callaza_l_iPosition);
                        if (callaza_l_sAddress.Length > callaza_l_iPosition) { callaza_l_sAddress = callaza_l_sAddress.Substring(callaza_l_iPosition + 1); }
                        else { callaza_l_sAddress = ""; }
                    }
                    else
                    {
                        callaza_a_sAddress2 = "";
                        callaza_l_sAddress = callaza_l_sAddress.Substring(callaza_l_iPosition + 1);
                    }
                }
                else
                {
                    callaza_a_sAddress2 = callaza_l_sAddress;
                    callaza_l_sAddress = "";
                }

                // Third and last split. Any text after a further "\r" is discarded.
                callaza_l_iPosition = callaza_l_sAddress.IndexOf("\r");
                if (callaza_l_iPosition > -1)
                {
                    if (callaza_l_iPosition > 0)
                    {
                        callaza_a_sAddress3 = callaza_l_sAddress.Substring(0, callaza_l_iPosition);
                        if (callaza_l_sAddress.Length > callaza_l_iPosition) { callaza_l_sAddress = callaza_l_sAddress.Substring(callaza_l_iPosition + 1); }
                        else { callaza_l_sAddress = ""; }
                    }
                    else
                    {
                        callaza_a_sAddress3 = "";
                        callaza_l_sAddress = callaza_l_sAddress.Substring(callaza_l_iPosition + 1);
                    }
                }
                else
                {
                    callaza_a_sAddress3 = callaza_l_sAddress;
                    callaza_l_sAddress = "";
                }

                // When requested, the country name is removed from the address lines. The name
                // comes from OCRY by the country code, with single quotes doubled before it goes
                // into the SQL.
                if (a_bCountry)
                {
                    callaza_l_sSQLCommand = "SELECT \"Name\" FROM \"OCRY\" WHERE \"Code\"='" + (callaza_l_sCountry ?? "").Replace("'", "''") + "'";
                    string callaza_l_sName = CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSQLCommand);

                    if (callaza_a_sAddress3.ToUpper() == callaza_l_sName.ToUpper())
                    {
                        callaza_a_sAddress3 = "";
                    }
                    else if (callaza_a_sAddress2.ToUpper() == callaza_l_sName.ToUpper())
                    {
                        callaza_a_sAddress2 = "";
                    }
                    else if (callaza_a_sAddress1.ToUpper() == callaza_l_sName.ToUpper())
                    {
                        callaza_a_sAddress1 = "";
                    }
                }

                // Empty slots are shifted up so filled lines come first: line 2 first, then line 1,
                // each clearing the slot it empties. For example, "A", "", "C" becomes "A", "C", "",
                // and "", "", "C" becomes "C", "", "".
                if (callaza_a_sAddress2 == "")
                {
                    callaza_a_sAddress2 = callaza_a_sAddress3;
                    callaza_a_sAddress3 = "";
                }

                if (callaza_a_sAddress1 == "")
                {
                    callaza_a_sAddress1 = callaza_a_sAddress2;
                    callaza_a_sAddress2 = callaza_a_sAddress3;
                    callaza_a_sAddress3 = "";
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }

            return callaza_l_sCountry;
        }

        /// <summary>
        /// Procedúra na potlaèenie záporných hodnôt v prípade bankových platieb pred pridaním do banky
        /// </summary>
        /// <param name="a_sTypPlatby">PLN - platba v meste, PPL - preplatenie pohladávky</param>
        public void CALLAZA_m_CorrectNegativeValues_BAmP(string a_sTypPlatby)
        {
            try
            {
                string sSQL;

                // Only "PLN" and "PPL" do anything; any other payment type leaves the data
                // untouched. Each table runs the same stored template. callaza_parameter0 is
                // replaced by the table name and callaza_parameter1 by the comparison operator
                // that marks the values to clear.
                if (a_sTypPlatby == "PLN")
                {
                    // The same stored template is used for each table, copied fresh from the field
                    // each time. ">" is used for ORPC, OINV and OCSI, and "<" for every other
                    // table.
                    sSQL = callaza_i_sSelectUpdateBAmP.Replace("callaza_parameter0", "OPCH");
                    sSQL = sSQL.Replace("callaza_parameter1", "<");
                    // Every table runs as its own statement. If one fails, the exception stops the
                    // rest, and the statements already run stay applied as far as this method is
                    // concerned.
                    CALLAZA_m_ExecSQLCommand(sSQL);

                    sSQL = callaza_i_sSelectUpdateBAmP.Replace("callaza_parameter0", "PCH6");
                    sSQL = sSQL.Replace("callaza_parameter1", "<");
                    CALLAZA_m_ExecSQLCommand(sSQL);

                    sSQL = callaza_i_sSelectUpdateBAmP.Replace("callaza_parameter0", "ODPO");
                    sSQL = sSQL.Replace("callaza_parameter1", "<");
                    CALLAZA_m_ExecSQLCommand(sSQL);


                    sSQL = callaza_i_sSelectUpdateBAmP.Replace("callaza_parameter0", "ORPC");
                    sSQL = sSQL.Replace("callaza_parameter1", ">");
                    CALLAZA_m_ExecSQLCommand(sSQL);

                    sSQL = callaza_i_sSelectUpdateBAmP.Replace("callaza_parameter0", "OCPI");
                    sSQL = sSQL.Replace("callaza_parameter1", "<");
                    CALLAZA_m_ExecSQLCommand(sSQL);

                    sSQL = callaza_i_sSelectUpdateBAmP.Replace("callaza_parameter0", "CPI6");
                    sSQL = sSQL.Replace("callaza_parameter1", "<");
                    CALLAZA_m_ExecSQLCommand(sSQL);

                    sSQL = callaza_i_sSelectUpdateBAmP.Replace("callaza_parameter0", "ODRF");
                    sSQL = sSQL.Replace("callaza_parameter1", "<");
                    CALLAZA_m_ExecSQLCommand(sSQL);

                    sSQL = callaza_i_sSelectUpdateBAmP.Replace("callaza_parameter0", "DRF6");
                    sSQL = sSQL.Replace("callaza_parameter1", "<");
                    CALLAZA_m_ExecSQLCommand(sSQL);

                    sSQL = callaza_i_sSelectUpdateBAmP.Replace("callaza_parameter0", "JDT1");
                    sSQL = sSQL.Replace("callaza_parameter1", "<");
                    CALLAZA_m_ExecSQLCommand(sSQL);


                    sSQL = callaza_i_sSelectUpdateBAmP.Replace("callaza_parameter0", "OINV");
                    sSQL = sSQL.Replace("callaza_parameter1", ">");
                    CALLAZA_m_ExecSQLCommand(sSQL);

                    sSQL = callaza_i_sSelectUpdateBAmP.Replace("callaza_parameter0", "OCSI");
                    sSQL = sSQL.Replace("callaza_parameter1", ">");
                    CALLAZA_m_ExecSQLCommand(sSQL);

                    sSQL = callaza_i_sSelectUpdateBAmP.Replace("callaza_parameter0", "ORIN");
                    sSQL = sSQL.Replace("callaza_parameter1", "<");
                    CALLAZA_m_ExecSQLCommand(sSQL);

                    sSQL = callaza_i_sSelectUpdateBAmP.Replace("callaza_parameter0", "ORCT");
                    sSQL = sSQL.Replace("callaza_parameter1", "<");
                    CALLAZA_m_ExecSQLCommand(sSQL);
                }
                else if (a_sTypPlatby == "PPL")
                {
                    // For "PPL" the stored template runs as it is, with no placeholders replaced.
                    sSQL = callaza_i_sSelectInitPPL;
                    CALLAZA_m_ExecSQLCommand(sSQL);
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Procedúra na zobrazenie dokladu v systéme, ktorý je linkovaný na doklad banky. Doklad sa po spustení procedúry zobrazí
        /// </summary>
        /// <param name="callaza_a_sTypeAndDocNum">Reazec, v ktorom je typ a èislo dokladu v tvare typ + "_" + DocNum(napr. ZP_154)</param>
        public void CALLAZA_m_LinkToDocumentsSpec(string callaza_a_sTypeAndDocNum)
        {
            string callaza_l_sFormType = "";
            string callaza_l_sMenu = "";
            int callaza_l_iFormCount = 0;

            try
            {
                // Expects the type in the first two characters and the number after the separator
                // at index 2, so "ZP_154" gives "ZP" and "154". Input shorter than three
                // characters makes Substring throw.
                string callaza_l_sType = callaza_a_sTypeAndDocNum.Substring(0, 2);
                string callaza_l_sDocNum = callaza_a_sTypeAndDocNum.Substring(3);

                // Only "ZP" is mapped. For any other type, the form type and menu stay "".
                switch (callaza_l_sType)
                {
                    case "ZP":
                        callaza_l_sFormType = "65309";
                        callaza_l_sMenu = "2330";
                        break;
                }

                // Opens the target form through its menu, then triggers menu item 1281 on it
                // before the document number is entered.
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem(callaza_l_sMenu);
                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.ActivateMenuItem("1281");
                // The open form of this type with the highest TypeCount is taken as the one just
                // opened. If none matches, the count stays 0.
                foreach (SAPbouiCOM.Form callaza_l_oForm in CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms)
                {
                    if (callaza_l_oForm.TypeEx == callaza_l_sFormType)
                    {
                        if (callaza_l_oForm.TypeCount > callaza_l_iFormCount)
                        {
                            callaza_l_iFormCount = callaza_l_oForm.TypeCount;
                        }
                    }
                }

                int callaza_l_iFormType = CALLAZA_m_ParseInt(callaza_l_sFormType);
                // Writes the document number into item "8" of that form through the add-on's
                // shared business object, then clicks item "1" to act on it.
                CALLAZA_p_AddOn.CALLAZA_p_Bussiness.CALLAZA_m_SetItemValue(callaza_l_iFormType, callaza_l_iFormCount, "8", callaza_l_sDocNum);

                CALLAZA_p_AddOn.CALLAZA_p_SboApplication.Forms.GetFormByTypeAndCount(callaza_l_iFormType, callaza_l_iFormCount).Items.Item("1").Click();
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Funkcia na získanie meny, v ktorej je doklad platný podľa série
        /// </summary>
        /// <param name="callaza_a_sSeries">Reazec s parametrom pre numerický rad - série</param>
        /// <returns>Ozdnaèenie meny</returns>
        public string CALLAZA_m_GetCurrType(string callaza_a_sSeries)
        {
            string callaza_l_sCurrType = "";

            try
            {
                // Every "callaza_parameter" in the template is replaced by the series value, with
                // single quotes doubled. A null series is treated as "".
                string callaza_l_sSQLCommand = callaza_i_sSelectCurrType.Replace("callaza_parameter", (callaza_a_sSeries ?? "").Replace("'", "''"));

                // Only the first value of the result is returned as the currency.
                callaza_l_sCurrType = CALLAZA_m_GetFirstValueFromRecord(callaza_l_sSQLCommand);
            }
            catch (Exception exc)
            {
                throw exc;
            }

            return callaza_l_sCurrType;
        }

        #region vlastna funkcia objektov serie + get/set default serie
        /// <summary>
        /// Funkcia pre prácu s objektami pre séiu (getseries, setdefaultser...) podla vstupu
        /// </summary>
        /// <param name="callaza_a_sMethod">Metoda na vykonanie</param>
        /// <param name="callaza_a_alParam">Parametre pre metodu/0</param>
        /// <param name="callaza_a_bThrow">True, potom exception/False</param>
        /// <returns>Objekt/0</returns>
        public object CALLAZA_m_SeriesObjects(string callaza_a_sMethod, ArrayList callaza_a_alParam, bool callaza_a_bThrow)
        {
            // Stays null for the setter cases, for an unknown method name, and when an exception
            // is swallowed.
            object objekt = null;

            try
            {
                // A new CompanyService and SeriesService are fetched on every call.
                CompanyService sboCompanyService = CALLAZA_p_SboCompany.GetCompanyService();
                SeriesService sboSeriesService = (SeriesService)sboCompanyService.GetBusinessService(ServiceTypes.SeriesService);

                // The method name picks the action. Parameter positions are fixed: [0] is the
                // document type or series, [1] the series, and [2] the user, as each case shows. A
                // shorter list fails on the index.
                switch (callaza_a_sMethod)
                {
                    case "GetSeries":
                        // [0] holds a series number here, not a document type. The result is a
                        // Series object, which the caller must cast from object.
                        SeriesParams sboSeriesParams1 = (SeriesParams)sboSeriesService.GetDataInterface(SeriesServiceDataInterfaces.ssdiSeriesParams);
                        sboSeriesParams1.Series = CALLAZA_m_ParseInt(callaza_a_alParam[0].ToString());
                        Series sboSeries1 = sboSeriesService.GetSeries(sboSeriesParams1);

                        objekt = sboSeries1;
                        break;

                    case "GetDefaultSeries":
                        DocumentTypeParams sboDocumentTypeParams1 = (DocumentTypeParams)sboSeriesService.GetDataInterface(SeriesServiceDataInterfaces.ssdiDocumentTypeParams);
                        sboDocumentTypeParams1.Document = callaza_a_alParam[0].ToString();
                        // The document subtype is always "--" in every case that sets one.
                        sboDocumentTypeParams1.DocumentSubType = "--";
                        Series sboSeries2 = sboSeriesService.GetDefaultSeries(sboDocumentTypeParams1);

                        objekt = sboSeries2;
                        break;

                    case "GetDocumentSeries":
                        // The result is a SeriesCollection rather than a single Series, so callers
                        // must cast according to the method name they passed.
                        SeriesCollection sboSeriesCollection1 = (SeriesCollection)sboSeriesService.GetDataInterface(SeriesServiceDataInterfaces.ssdiSeriesCollection);
                        DocumentTypeParams sboDocumentTypeParams2 = (DocumentTypeParams)sboSeriesService.GetDataInterface(SeriesServiceDataInterfaces.ssdiDocumentTypeParams);
                        sboDocumentTypeParams2.Document = callaza_a_alParam[0].ToString();
                        sboDocumentTypeParams2.DocumentSubType = "--";
                        sboSeriesCollection1 = sboSeriesService.GetDocumentSeries(sboDocumentTypeParams2);

                        objekt = sboSeriesCollection1;
                        break;

                    // The setters return null. Callers can tell the outcome only from an
                    // exception, so they should pass callaza_a_bThrow = true.
                    case "SetDefaultSeriesForCurrentUser":
                        DocumentSeriesParams sboDocumentSeriesParams1 = (DocumentSeriesParams)sboSeriesService.GetDataInterface(SeriesServiceDataInterfaces.ssdiDocumentSeriesParams);
                        sboDocumentSeriesParams1.Document = callaza_a_alParam[0].ToString();
                        sboDocumentSeriesParams1.DocumentSubType = "--";
                        sboDocumentSeriesParams1.Series = CALLAZA_m_ParseInt(callaza_a_alParam[1].ToString());
                        sboSeriesService.SetDefaultSeriesForCurrentUser(sboDocumentSeriesParams1);
                        break;

                    case "SetDefaultSeriesForAllUsers":
                        DocumentSeriesParams sboDocumentSeriesParams2 = (DocumentSeriesParams)sboSeriesService.GetDataInterface(SeriesServiceDataInterfaces.ssdiDocumentSeriesParams);
                        sboDocumentSeriesParams2.Document = callaza_a_alParam[0].ToString();
                        sboDocumentSeriesParams2.DocumentSubType = "--";
                        sboDocumentSeriesParams2.Series = CALLAZA_m_ParseInt(callaza_a_alParam[1].ToString());
                        sboSeriesService.SetDefaultSeriesForAllUsers(sboDocumentSeriesParams2);
                        break;

                    case "SetDefaultSeriesForUser":
                        DocumentSeriesUserParams sboDocumentSeriesUserParams1 = (DocumentSeriesUserParams)sboSeriesService.GetDataInterface(SeriesServiceDataInterfaces.ssdiDocumentSeriesUserParams);
                        sboDocumentSeriesUserParams1.Document = callaza_a_alParam[0].ToString();
                        sboDocumentSeriesUserParams1.DocumentSubType = "--";
                        sboDocumentSeriesUserParams1.Series = CALLAZA_m_ParseInt(callaza_a_alParam[1].ToString());
                        // Only this case reads a third parameter, the user, which is converted to
                        // an int like the series.
                        sboDocumentSeriesUserParams1.User = CALLAZA_m_ParseInt(callaza_a_alParam[2].ToString());
                        sboSeriesService.SetDefaultSeriesForUser(sboDocumentSeriesUserParams1);
                        break;
                }
            }
            catch (Exception exc)
            {
                // With callaza_a_bThrow false, any error gives null, which cannot be told apart
                // from a setter that worked or an unknown method name.
                if (callaza_a_bThrow)
                {
                    throw exc;
                }
            }

            return objekt;
        }
        #endregion
    }
}
