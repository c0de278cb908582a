/*
 * Is the program the client starts. Main builds the add-on on the given connection string under
 * code BANKA and version 1.0.0, then blocks in CALLAZA_m_Run until shut-down. The constructor
 * creates the business layer, lets it read its standard messages and only then subscribes to the
 * client's events.
 */
using System;

namespace CALLAZA.BANKA
{
    /// <summary>
    /// The banking add-on that the client launches: builds the business layer and the forms.
    /// </summary>
    public class CALLAZA_AddOn : CALLAZA.Base.AddOn.CALLAZA_AddOn
    {
        private CALLAZA_Bussiness callaza_i_clsBussiness;
        //------------------------------------------------------------------------
        //  Constructor.
        //------------------------------------------------------------------------
        public CALLAZA_AddOn(string callaza_a_sConnectionString) : base(callaza_a_sConnectionString, "BANKA", "1.0.0")
        {
            callaza_i_clsBussiness = new CALLAZA_Bussiness(this);
            callaza_i_clsBussiness.CALLAZA_m_ReadStandardMessages();
            // Listening last ensures the business layer exists before any event can create a form
            // object.
            CALLAZA_m_Listen();
        }

        public CALLAZA_Bussiness CALLAZA_p_Bussiness
        {
            get { return callaza_i_clsBussiness; }
        }

        protected override CALLAZA.Base.Form.CALLAZA_Form CALLAZA_m_CreateForm(string callaza_a_sFormType, string callaza_a_sFormUID)
        {
            // Only CALLAZA_FDBGND gets an object; null for any other type tells the base to leave
            // that form alone.
            switch (callaza_a_sFormType)
            {
                case "CALLAZA_FDBGND":
                    return new CALLAZA_FDBGND(this, callaza_a_sFormUID, null);
            }
            return null;
        }
        //------------------------------------------------------------------------
        //  The client launches the add-on with its connection string.
        //------------------------------------------------------------------------
        public static void Main(string[] args)
        {
            // args[0] is required; an empty array throws before any connection is made.
            new CALLAZA_AddOn(args[0]).CALLAZA_m_Run();
        }
    }
}
