/*
 * Checks start-up: the business layer takes its settings and texts from the seeded company, and
 * Main runs on its own thread until the connected client closes.
 */
using System.Threading;
using SAPbouiCOM;
using Xunit;

namespace CALLAZA.BANKA.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartBuildsTheBusinessLayerWithItsSettingsAndTexts()
        {
            CALLAZA_Bussiness bussiness = new Company().Start().CALLAZA_p_Bussiness;

            // p_Nastavenia is looked up by field name, here Name and U_ExportDir.
            Assert.Equal("BANKA", bussiness.p_Nastavenia["Name"]);
            Assert.Equal("banka/export", bussiness.p_Nastavenia["U_ExportDir"]);
            Assert.Equal("Dosiahli ste posledný záznam.", bussiness.CALLAZA_p_MessageEOF);
            Assert.Equal("Pokračovať", bussiness.CALLAZA_p_MessageContinue);
        }

        [Fact]
        public void TheLaunchedAddOnRunsUntilTheClientShutsDown()
        {
            Company company = new Company();
            SboGuiApi api = new SboGuiApi();
            // The client and the add-on get the same connection string, so both work on one
            // database.
            api.Connect(company.ConnectionString);
            Application client = api.GetApplication();
            Thread addOn = new Thread(() => CALLAZA_AddOn.Main(new[] { company.ConnectionString }));
            addOn.Start();

            // Waits up to 10 s for the add-on to connect. A Join that times out after 100 ms shows
            // Main is still running, and after Close it must end within 10 s.
            Assert.True(SpinWait.SpinUntil(() => client.AddOnConnected, 10000));
            Assert.False(addOn.Join(100));
            client.Close();
            Assert.True(addOn.Join(10000));
        }
    }
}
