/*
 * Checks how the add-on handles its CALLAZA_FDBGND form type. Opening one creates a matching form
 * object, shows the form and disables a set of menus. Activating it clears follow-up flags only
 * when one condition holds. The tests set the flags directly on the form object and use
 * form.Select to raise the activation.
 */
using System;
using SAPbouiCOM;
using Xunit;

namespace CALLAZA.BANKA.Tests
{
    public class FDBGNDTests
    {
        [Fact]
        public void OpeningTheFormSwitchesItsToolbarOffAndShowsIt()
        {
            CALLAZA_AddOn addOn = new Company().Start();
            Application client = addOn.CALLAZA_p_SboApplication;

            Form form = client.Forms.Add("CALLAZA_FDBGND");

            // The add-on keeps its form objects by the form's UniqueID, and a disabled menu throws
            // InvalidOperationException when activated.
            Assert.IsType<CALLAZA_FDBGND>(addOn.CALLAZA_p_Forms[form.UniqueID]);
            Assert.True(form.Visible);
            foreach (string menu in new[] { "1281", "1282", "1288", "1289", "1290", "1291" })
            {
                Assert.Throws<InvalidOperationException>(() => client.ActivateMenuItem(menu));
            }
            // a form type the add-on does not know gets no form object and keeps its toolbar
            Form other = client.Forms.Add("65309");
            // Menu 1281 is still enabled here, and activating it puts this form in find mode.
            Assert.Null(addOn.CALLAZA_p_Forms[other.UniqueID]);
            client.ActivateMenuItem("1281");
            Assert.Equal(BoFormMode.fm_FIND_MODE, other.Mode);
        }

        [Fact]
        public void ActivatingClearsTheFollowUpFlagsOnlyAfterThe060805Choice()
        {
            CALLAZA_AddOn addOn = new Company().Start();
            Form form = addOn.CALLAZA_p_SboApplication.Forms.Add("CALLAZA_FDBGND");
            CALLAZA_FDBGND fdbgnd = (CALLAZA_FDBGND)addOn.CALLAZA_p_Forms[form.UniqueID];
            fdbgnd.CALLAZA_p_F120060803Activated = true;
            fdbgnd.CALLAZA_p_F120060803Selected = true;
            fdbgnd.CALLAZA_p_F120060805Activated = true;

            // Without F120060805Selected, activation keeps all three flags.
            form.Select();
            Assert.True(fdbgnd.CALLAZA_p_F120060803Activated && fdbgnd.CALLAZA_p_F120060803Selected && fdbgnd.CALLAZA_p_F120060805Activated);

            fdbgnd.CALLAZA_p_F120060805Selected = true;
            // Once that flag is set, a single activation clears all three flags.
            form.Select();
            Assert.False(fdbgnd.CALLAZA_p_F120060803Activated || fdbgnd.CALLAZA_p_F120060803Selected || fdbgnd.CALLAZA_p_F120060805Activated);
            // the 060805 choice was cleared too: the flags set again stay on the next activation
            fdbgnd.CALLAZA_p_F120060805Activated = true;
            form.Select();
            Assert.True(fdbgnd.CALLAZA_p_F120060805Activated);
        }
    }
}
