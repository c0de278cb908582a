/*
 * Sets up a form on the SAP Business One UI that, when loaded, turns off all six toolbar switches
 * and registers itself on the shared business object. Four flags record whether the F120060803 and
 * F120060805 windows were activated or selected. Outside code sets these flags through the
 * properties. On each FORM_ACTIVATE after-action event, a selected F120060805 clears all four
 * flags, so the next activation starts with none set.
 */
using System;
using SAPbouiCOM;
using CALLAZA.Base.Form;
using Microsoft.VisualBasic;

namespace CALLAZA.BANKA
{
    public class CALLAZA_FDBGND : CALLAZA.Base.Form.CALLAZA_Form
    {
        CALLAZA_AddOn callaza_i_clsAddOn;

        /// <summary>
        /// All four flags start false and are cleared together by the activate handler. Nothing in
        /// this class sets them to true; only the property setters do that.
        /// </summary>
        bool callaza_i_bF120060803Activated = false;
        bool callaza_i_bF120060803Selected = false;
        bool callaza_i_bF120060805Activated = false;
        bool callaza_i_bF120060805Selected = false;
        string callaza_i_sErrMsg = string.Empty;
        //------------------------------------------------------------------------
        //  Constructor.
        //------------------------------------------------------------------------
        public CALLAZA_FDBGND(CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormName, object callaza_a_ParentObject)
            : base(callaza_a_clsAddOn, callaza_a_sFormName, callaza_a_ParentObject)
        {
            // The add-on is kept here so that CALLAZA_p_AddOn and CALLAZA_p_Bussiness can reach
            // it.
            callaza_i_clsAddOn = callaza_a_clsAddOn;
        }
        //------------------------------------------------------------------------
        //  Properties.
        //------------------------------------------------------------------------
        public CALLAZA_AddOn CALLAZA_p_AddOn
        {
            get
            {
                return callaza_i_clsAddOn;
            }
        }

        /// <summary>
        /// Looks up the business object through the add-on on every access, so it always returns
        /// whatever the add-on holds at that moment.
        /// </summary>
        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get
            {
                return CALLAZA_p_AddOn.CALLAZA_p_Bussiness;
            }
        }

        public bool CALLAZA_p_F120060803Activated
        {
            get
            {
                return callaza_i_bF120060803Activated;
            }
            set
            {
                callaza_i_bF120060803Activated = value;
            }
        }

        public bool CALLAZA_p_F120060803Selected
        {
            get
            {
                return callaza_i_bF120060803Selected;
            }
            set
            {
                callaza_i_bF120060803Selected = value;
            }
        }

        public bool CALLAZA_p_F120060805Activated
        {
            get
            {
                return callaza_i_bF120060805Activated;
            }
            set
            {
                callaza_i_bF120060805Activated = value;
            }
        }

        /// <summary>
        /// Has a setter only, so callers can set the flag but cannot read it. Only the activate
        /// handler in this class reads it.
        /// </summary>
        public bool CALLAZA_p_F120060805Selected
        {
            set
            {
                callaza_i_bF120060805Selected = value;
            }
        }

        //------------------------------------------------------------------------
        //	is called, when event 'FORM_LOAD' is thrown.
        //------------------------------------------------------------------------
        protected override void CALLAZA_m_FormLoadEvent()
        {
            // The form is set up before the base load handling runs, so the toolbar state and the
            // registration are already in place when it does.
            CALLAZA_m_LoadForm();
            base.CALLAZA_m_FormLoadEvent();
        }
        //------------------------------------------------------------------------
        //	Validate FORM_ACTIVATE and new window after F12, 060805 is ok else 060803
        //------------------------------------------------------------------------
        protected override void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref SAPbouiCOM.ItemEvent pVal,
            out bool BubbleEvent)
        {
            // The base call runs first and assigns the out parameter BubbleEvent, so this override
            // never sets that value itself.
            base.CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
            try
            {
                //if the user OKs on the form 060805, so will not ask which one he wants to open
                if (callaza_i_bF120060805Selected == true)
                {
                    // Once F120060805 has been chosen, clearing both pairs stops the next
                    // activation from asking which window to open.
                    callaza_i_bF120060805Selected = false;
                    callaza_i_bF120060805Activated = false;
                    callaza_i_bF120060803Selected = false;
                    callaza_i_bF120060803Activated = false;
                }
            }
            catch
            { }
        }
        //------------------------------------------------------------------------
        //	initialize the user form
        //------------------------------------------------------------------------
        private void CALLAZA_m_LoadForm()
        {
            try
            {
                //initialize the toolbar according to the requirements
                CALLAZA_m_SwitchToolBarIcons(false, false, false, false, false, false);
                // Stores this instance on the business object so other code can reach the form
                // through CALLAZA_p_FDBGND. Each newly loaded form replaces the stored reference.
                CALLAZA_p_Bussiness.CALLAZA_p_FDBGND = this;

            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

    }
}
