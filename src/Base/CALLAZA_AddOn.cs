/*
 * Connects to the client through its connection string and keeps the client's application, its
 * company object and the add-on's code and version. It then routes the client's item events to
 * per-form objects. A derived add-on builds its own parts first and only then calls
 * CALLAZA_m_Listen. From then on each item event is looked up by form UID in a shared table, and a
 * FORM_LOAD for a form without an object asks the derived CALLAZA_m_CreateForm for one and stores
 * it. CALLAZA_m_Run blocks its thread until the client's shut-down app event sets a one-shot
 * signal.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using SAPbouiCOM;

namespace CALLAZA.Base.AddOn
{
    /// <summary>
    /// Base of an add-on: connects to the client, keeps its application and company, hands the
    /// client's item events to the add-on's form objects and ends on the client's shut-down.
    /// </summary>
    public abstract class CALLAZA_AddOn
    {
        /// <summary>
        /// Taken once in the constructor; form objects and the business layer reach the client
        /// through this application.
        /// </summary>
        private SAPbouiCOM.Application callaza_i_oSboApplication;
        /// <summary>
        /// Obtained from the client's company rather than by a separate login. The result is cast
        /// from object, so any other type fails the constructor with InvalidCastException.
        /// </summary>
        private SAPbobsCOM.Company callaza_i_oSboCompany;
        private string callaza_i_sAddOnCode;
        private string callaza_i_sAddOnVersion;
        /// <summary>
        /// Maps form UID to the add-on's form object; entries are added here when a FORM_LOAD
        /// arrives for a UID without one.
        /// </summary>
        private Hashtable callaza_i_htForms = new Hashtable();
        /// <summary>
        /// Stays set once set, so a shut-down that arrives before CALLAZA_m_Run starts waiting
        /// still lets Run return at once.
        /// </summary>
        private ManualResetEventSlim callaza_i_oShutDown = new ManualResetEventSlim();
        //------------------------------------------------------------------------
        //  Constructor: connects with the client's connection string.
        //------------------------------------------------------------------------
        protected CALLAZA_AddOn(string callaza_a_sConnectionString, string callaza_a_sAddOnCode, string callaza_a_sAddOnVersion)
        {
            // The application has to be fetched before the company, since the company is read from
            // it.
            SboGuiApi callaza_l_oSboGuiApi = new SboGuiApi();
            callaza_l_oSboGuiApi.Connect(callaza_a_sConnectionString);
            callaza_i_oSboApplication = callaza_l_oSboGuiApi.GetApplication();
            callaza_i_oSboCompany = (SAPbobsCOM.Company)callaza_i_oSboApplication.Company.GetDICompany();
            callaza_i_sAddOnCode = callaza_a_sAddOnCode;
            callaza_i_sAddOnVersion = callaza_a_sAddOnVersion;
        }

        #region Properties
        public SAPbouiCOM.Application CALLAZA_p_SboApplication
        {
            get { return callaza_i_oSboApplication; }
        }

        public SAPbobsCOM.Company CALLAZA_p_SboCompany
        {
            get { return callaza_i_oSboCompany; }
        }

        public string CALLAZA_p_AddOnCode
        {
            get { return callaza_i_sAddOnCode; }
        }

        public string CALLAZA_p_AddOnVersion
        {
            get { return callaza_i_sAddOnVersion; }
        }

        public string CALLAZA_p_SqlSourceDirectoryPath
        {
            // Built by plain concatenation: a base directory of /app/ gives /app/Sql/, so the
            // result depends on the base directory ending in a separator.
            get { return AppContext.BaseDirectory + "Sql" + Path.DirectorySeparatorChar; }
        }

        public string CALLAZA_p_SqlSourceExtension
        {
            get { return ".xml"; }
        }

        /// <summary>
        /// The open forms' objects by form UID.
        /// </summary>
        public Hashtable CALLAZA_p_Forms
        {
            get { return callaza_i_htForms; }
        }
        #endregion

        //------------------------------------------------------------------------
        //  The add-on's object for a form of a type it knows, else null.
        //------------------------------------------------------------------------
        protected abstract CALLAZA.Base.Form.CALLAZA_Form CALLAZA_m_CreateForm(string callaza_a_sFormType, string callaza_a_sFormUID);
        //------------------------------------------------------------------------
        //  Listens to the client's events, once the add-on is built.
        //------------------------------------------------------------------------
        protected void CALLAZA_m_Listen()
        {
            // Subscribing is what starts event delivery. Derived constructors therefore call this
            // after their own fields are set; an earlier event could reach CALLAZA_m_CreateForm on
            // a half-built object.
            callaza_i_oSboApplication.ItemEvent += CALLAZA_m_ItemEvent;
            callaza_i_oSboApplication.AppEvent += CALLAZA_m_AppEvent;
        }
        //------------------------------------------------------------------------
        //  Runs until the client's shut-down event.
        //------------------------------------------------------------------------
        public void CALLAZA_m_Run()
        {
            // Wait has no timeout, so the calling thread stays here until CALLAZA_m_AppEvent
            // signals shut-down.
            callaza_i_oShutDown.Wait();
        }

        /// <summary>
        /// Hashtable gives null for an unknown UID, so events of forms without an object pass
        /// through with BubbleEvent true. Only FORM_LOAD creates an object. For example, a
        /// FORM_LOAD for UID X of type CALLAZA_FDBGND stores a new object under X, and that object
        /// then handles the same event. A FORM_ACTIVATE for a UID never loaded here is ignored.
        /// </summary>
        private void CALLAZA_m_ItemEvent(string FormUID, ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
            CALLAZA.Base.Form.CALLAZA_Form callaza_l_clsForm = (CALLAZA.Base.Form.CALLAZA_Form)callaza_i_htForms[FormUID];
            if (callaza_l_clsForm == null && pVal.EventType == BoEventTypes.et_FORM_LOAD)
            {
                // A null from the derived class stores nothing, so a later FORM_LOAD of the same
                // UID asks again.
                callaza_l_clsForm = CALLAZA_m_CreateForm(pVal.FormTypeEx, FormUID);
                if (callaza_l_clsForm != null)
                {
                    callaza_i_htForms[FormUID] = callaza_l_clsForm;
                }
            }
            if (callaza_l_clsForm != null)
            {
                // The form object's answer replaces the default true, so it can stop the client's
                // own handling.
                callaza_l_clsForm.CALLAZA_m_ItemEvent(ref pVal, out BubbleEvent);
            }
        }

        private void CALLAZA_m_AppEvent(BoAppEventTypes EventType)
        {
            // Any other app event type is ignored.
            if (EventType == BoAppEventTypes.aet_ShutDown)
            {
                callaza_i_oShutDown.Set();
            }
        }
    }
}
