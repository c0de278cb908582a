/*
 * Checks data the business layer reads from or writes to the company's tables: administration
 * fields, the split company address, clearing of U_BAmP values by payment type, and a series'
 * currency. Tests that change data use Company.Sql before or after calling the layer and then read
 * the tables back directly.
 */
using System;
using Xunit;

namespace CALLAZA.BANKA.Tests
{
    public class BussinessDataTests
    {
        [Fact]
        public void AdminInfoComesFromTheCompanyAndTheBase()
        {
            CALLAZA_Bussiness bussiness = new Company().Start().CALLAZA_p_Bussiness;
            string value = null;

            Assert.True(bussiness.CALLAZA_m_GetAdminInfo("Address", ref value));
            Assert.Equal("Hlavná 1\rBratislava\rSlovensko", value);
            Assert.True(bussiness.CALLAZA_m_GetAdminInfo("AccountSegmentsSeparator", ref value));
            Assert.Equal("-", value);
            Assert.True(bussiness.CALLAZA_m_GetAdminInfo("DisplayCurrencyontheRight", ref value));
            Assert.Equal(bool.TrueString, value);
            Assert.True(bussiness.CALLAZA_m_GetAdminInfo("Country", ref value));
            Assert.Equal("SK", value);
            // A field the method doesn't return yields false and leaves the value empty.
            Assert.False(bussiness.CALLAZA_m_GetAdminInfo("Phone", ref value));
            Assert.Equal("", value);
        }

        [Theory]
        [InlineData(null, true, "Hlavná 1", "Bratislava", "")]
        [InlineData("\rB\rC", false, "B", "C", "")]
        [InlineData("\r\rC", false, "C", "", "")]
        public void CompanyAddressesAreSplitWithFilledLinesFirst(string address, bool dropCountry, string line1, string line2, string line3)
        {
            Company company = new Company();
            // Null keeps the seeded address "Hlavná 1\rBratislava\rSlovensko"; any other value
            // replaces it, with \r separating the lines.
            if (address != null) company.Sql("UPDATE \"OADM\" SET \"CompnyAddr\" = $0", address);

            // Empty lines are skipped and the rest move up, so "\r\rC" gives C, "", "". With
            // dropCountry the seeded third line is left out, and the returned country stays SK in
            // every case.
            string country = company.Start().CALLAZA_p_Bussiness.CALLAZA_m_GetCompanyAddresses(out string address1, out string address2, out string address3, dropCountry);

            Assert.Equal("SK", country);
            Assert.Equal(new[] { line1, line2, line3 }, new[] { address1, address2, address3 });
        }

        [Fact]
        public void NegativeValuesAreClearedByPaymentType()
        {
            Company company = new Company();
            CALLAZA_Bussiness bussiness = company.Start().CALLAZA_p_Bussiness;
            // Each table holds U_BAmP -5 at DocEntry 1 and 5 at DocEntry 2, as the first assertion
            // shows.
            string[] tables = { "OPCH", "PCH6", "ODPO", "ORPC", "OCPI", "CPI6", "ODRF", "DRF6", "JDT1", "OINV", "OCSI", "ORIN", "ORCT" };
            // Table names can't be bound as parameters, so they are interpolated; SQLite returns
            // integers as long.
            Func<string, int, long> value = (table, docEntry) => (long)company.Sql($"SELECT \"U_BAmP\" FROM \"{table}\" WHERE \"DocEntry\" = $0", docEntry);

            // The unknown type "XYZ" changes nothing.
            bussiness.CALLAZA_m_CorrectNegativeValues_BAmP("XYZ");
            Assert.All(tables, table => Assert.Equal((-5L, 5L), (value(table, 1), value(table, 2))));

            bussiness.CALLAZA_m_CorrectNegativeValues_BAmP("PLN");
            // With "PLN", ORPC, OINV and OCSI lose their positive value, and every other table
            // loses its negative one.
            Assert.All(tables, table => Assert.Equal(table is "ORPC" or "OINV" or "OCSI" ? (-5L, 0L) : (0L, 5L), (value(table, 1), value(table, 2))));

            company.Sql("UPDATE \"OPCH\" SET \"U_BAmP\" = -5 WHERE \"DocEntry\" = 1");
            // After "PPL" both OINV rows are 0 while the restored OPCH -5 stays, so this type
            // clears only some tables.
            bussiness.CALLAZA_m_CorrectNegativeValues_BAmP("PPL");
            Assert.Equal((0L, 0L), (value("OINV", 1), value("OINV", 2)));
            Assert.Equal(-5L, value("OPCH", 1));
        }

        [Fact]
        public void TheCurrencyOfASeriesComesFromItsStoredQuery()
        {
            CALLAZA_Bussiness bussiness = new Company().Start().CALLAZA_p_Bussiness;

            Assert.Equal("USD", bussiness.CALLAZA_m_GetCurrType("2"));
            // A code containing quotes and OR text finds no currency, so the result is an empty
            // string rather than another series' value.
            Assert.Equal("", bussiness.CALLAZA_m_GetCurrType("2' OR '1'='1"));
        }
    }
}
