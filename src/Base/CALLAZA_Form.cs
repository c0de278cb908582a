/*
 * Represents one open client form for the add-on, known by its UID and resolved through the
 * add-on's application whenever it is used. The base add-on passes each item event of the form to
 * CALLAZA_m_ItemEvent, which picks an overridable handler by event type. FORM_LOAD makes the form
 * visible, and an after-action FORM_ACTIVATE goes to a hook that by default lets the event
 * continue. Derived forms can also switch the six navigation toolbar menus on or off for this
 * form.
 */
using System;
using SAPbouiCOM;

namespace CALLAZA.Base.Form
{
    /// <summary>
    /// Base of the add-on's form objects: hands the client's events on to the handlers.
    /// </summary>
    public class CALLAZA_Form
    {
        private CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_i_clsBaseAddOn;
        /// <summary>
        /// Only the UID is kept, not the client's form object, so every use goes through
        /// CALLAZA_p_Form.
        /// </summary>
        private string callaza_i_sFormUID;
        //------------------------------------------------------------------------
        //  Constructor.
        //------------------------------------------------------------------------
        public CALLAZA_Form(CALLAZA.Base.AddOn.CALLAZA_AddOn callaza_a_clsAddOn, string callaza_a_sFormUID, object callaza_a_ParentObject)
        {
            callaza_i_clsBaseAddOn = callaza_a_clsAddOn;
            callaza_i_sFormUID = callaza_a_sFormUID;
        }

        public SAPbouiCOM.Form CALLAZA_p_Form
        {
            // A fresh lookup on each read, so callers get whatever form the client holds under
            // this UID at that moment.
            get { return callaza_i_clsBaseAddOn.CALLAZA_p_SboApplication.Forms.Item(callaza_i_sFormUID); }
        }
        //------------------------------------------------------------------------
        //	hands the client's event to its handler
        //------------------------------------------------------------------------
        public void CALLAZA_m_ItemEvent(ref ItemEvent pVal, out bool BubbleEvent)
        {
            // Events other than the two handled keep BubbleEvent true, so the client carries on.
            BubbleEvent = true;
            switch (pVal.EventType)
            {
                // FORM_LOAD reaches the handler whether BeforeAction is true or false.
                case BoEventTypes.et_FORM_LOAD:
                    CALLAZA_m_FormLoadEvent();
                    break;
                case BoEventTypes.et_FORM_ACTIVATE:
                    // Only the after-action pass reaches the hook, so it comes after the
                    // activation; a before-action FORM_ACTIVATE keeps BubbleEvent true.
                    if (!pVal.BeforeAction)
                    {
                        CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref pVal, out BubbleEvent);
                    }
                    break;
            }
        }
        //------------------------------------------------------------------------
        //	is called, when event 'FORM_LOAD' is thrown; shows the form, which the client creates hidden.
        //------------------------------------------------------------------------
        protected virtual void CALLAZA_m_FormLoadEvent()
        {
            // Goes through CALLAZA_p_Form, so the client must already list the form under this UID
            // when FORM_LOAD arrives.
            CALLAZA_p_Form.Visible = true;
        }

        protected virtual void CALLAZA_m_FORM_ACTIVATE_BeforeActionFALSE(ref ItemEvent pVal, out bool BubbleEvent)
        {
            BubbleEvent = true;
        }
        //------------------------------------------------------------------------
        //	enables or disables the six toolbar menus on the form
        //------------------------------------------------------------------------
        protected void CALLAZA_m_SwitchToolBarIcons(bool callaza_a_bFind, bool callaza_a_bAdd, bool callaza_a_bFirst, bool callaza_a_bPrevious, bool callaza_a_bNext, bool callaza_a_bLast)
        {
            SAPbouiCOM.Form callaza_l_oForm = CALLAZA_p_Form;
            // Each flag goes to its own menu id in parameter order, so (true, false, true, true,
            // true, true) disables only 1282.
            callaza_l_oForm.EnableMenu("1281", callaza_a_bFind);
            callaza_l_oForm.EnableMenu("1282", callaza_a_bAdd);
            callaza_l_oForm.EnableMenu("1290", callaza_a_bFirst);
            callaza_l_oForm.EnableMenu("1289", callaza_a_bPrevious);
            callaza_l_oForm.EnableMenu("1288", callaza_a_bNext);
            callaza_l_oForm.EnableMenu("1291", callaza_a_bLast);
        }
    }
}
