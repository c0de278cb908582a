/*
 * Exercises the add-on's business layer against a fresh company and its client. The tests cover
 * opening a document through a linked reference, reading and changing document series, and reading
 * message texts. Series work goes through one method that takes an operation name, an argument
 * list and a flag. Each test calls Start on its own Company, so the tests share no data.
 */
using System;
using System.Collections;
using SAPbobsCOM;
using SAPbouiCOM;
using Xunit;

namespace CALLAZA.BANKA.Tests
{
    public class BussinessClientTests
    {
        [Fact]
        public void LinkToADocumentFindsItOnTheNewestDocumentForm()
        {
            CALLAZA_AddOn addOn = new Company().Start();
            SAPbouiCOM.Application client = addOn.CALLAZA_p_SboApplication;
            // Two activations open two forms of this type first, so the form the link fills (count
            // 3) can be told apart from an older one (count 2), whose field 8 must stay empty.
            client.ActivateMenuItem("2330");
            client.ActivateMenuItem("2330");
            string pressed = null;
            // Lets every event go on and records the form and item of each press; a later press
            // overwrites it, so the assertion sees the last one.
            client.ItemEvent += (string formUID, ref ItemEvent pVal, out bool bubbleEvent) =>
            {
                bubbleEvent = true;
                if (pVal.EventType == BoEventTypes.et_ITEM_PRESSED) pressed = formUID + "/" + pVal.ItemUID;
            };

            // The reference "ZP_154" ends up as "154" in field 8 of the newest form, which is left
            // in find mode with its item 1 pressed.
            addOn.CALLAZA_p_Bussiness.CALLAZA_m_LinkToDocumentsSpec("ZP_154");

            Form newest = client.Forms.GetFormByTypeAndCount(65309, 3);
            Assert.Equal(BoFormMode.fm_FIND_MODE, newest.Mode);
            Assert.Equal("154", ((EditText)newest.Items.Item("8").Specific).Value);
            Assert.Equal(newest.UniqueID + "/1", pressed);
            Assert.Equal("", ((EditText)client.Forms.GetFormByTypeAndCount(65309, 2).Items.Item("8").Specific).Value);
        }

        [Fact]
        public void SeriesObjectsWorkOnTheCompanysSeries()
        {
            Company company = new Company();
            CALLAZA_Bussiness bussiness = company.Start().CALLAZA_p_Bussiness;
            // Reads the name of a document type's default series through the same method, cast to
            // Series.
            Func<object, string> defaultSeries = document => ((Series)bussiness.CALLAZA_m_SeriesObjects("GetDefaultSeries", new ArrayList { document }, true)).Name;

            Assert.Equal("DF2026", ((Series)bussiness.CALLAZA_m_SeriesObjects("GetSeries", new ArrayList { 3 }, true)).Name);
            Assert.Equal(2, ((SeriesCollection)bussiness.CALLAZA_m_SeriesObjects("GetDocumentSeries", new ArrayList { "13" }, true)).Count);
            Assert.Equal("FA2026", defaultSeries("13"));

            // Series 2 becomes the current user's default, so the name moves from FA2026 to FAUSD,
            // and the call returns null.
            Assert.Null(bussiness.CALLAZA_m_SeriesObjects("SetDefaultSeriesForCurrentUser", new ArrayList { "13", 2 }, true));
            Assert.Equal("FAUSD", defaultSeries("13"));
            // Setting series 1 for user 2 writes that user's NNM2 row but leaves the current
            // user's default at FAUSD.
            bussiness.CALLAZA_m_SeriesObjects("SetDefaultSeriesForUser", new ArrayList { "13", 1, 2 }, true);
            Assert.Equal(1L, company.Sql("SELECT \"DfltSeries\" FROM \"NNM2\" WHERE \"UserSign\" = 2"));
            Assert.Equal("FAUSD", defaultSeries("13"));
            // Setting series 1 for all users brings the current user back to FA2026.
            bussiness.CALLAZA_m_SeriesObjects("SetDefaultSeriesForAllUsers", new ArrayList { "13", 1 }, true);
            Assert.Equal("FA2026", defaultSeries("13"));

            // Two arguments are too few for this operation: with the last flag false the call
            // returns null, and with true it throws.
            Assert.Null(bussiness.CALLAZA_m_SeriesObjects("SetDefaultSeriesForUser", new ArrayList { "13", 2 }, false));
            Assert.ThrowsAny<Exception>(() => bussiness.CALLAZA_m_SeriesObjects("SetDefaultSeriesForUser", new ArrayList { "13", 2 }, true));
        }

        [Fact]
        public void StandardTextsAndTheManualSeriesNameComeFromTheFileOfTexts()
        {
            CALLAZA_Bussiness bussiness = new Company().Start().CALLAZA_p_Bussiness;

            Assert.Equal("Dosiahli ste prvý záznam.", bussiness.CALLAZA_p_MessageBOF);
            Assert.Equal("Postúpené pohľadávky", bussiness.CALLAZA_m_ManualSeriesName());
        }
    }
}
