using System;
using System.Globalization;
using Api.Address;
using Api.Financial;
using Api.Invoice;
using Gallanix.Interface.Core;
using Xunit;

namespace Tests
{
    public class HelpersTests
    {
        [Fact]
        public void GetTaxCode_PrefersAlterTaxCodeAndGivesEmptyWithoutTax()
        {
            Assert.Equal("A", Helpers.GetTaxCode(new DocDetail { VatCodeObj = new Tax { TaxCode = "T", AlterTaxCode = "A" } }));
            // An AlterTaxCode of white space counts as unset, so TaxCode is used.
            Assert.Equal("T", Helpers.GetTaxCode(new DocDetail { VatCodeObj = new Tax { TaxCode = "T", AlterTaxCode = " " } }));
            // Without a Tax object the result is an empty string, not null.
            Assert.Equal("", Helpers.GetTaxCode(new DocDetail()));
            DocHdr invoice = new DocHdr { InvAddVatCodeObj = new Tax { TaxCode = "ADD" }, InvDeductionVatCodeObj = new Tax { TaxCode = "T", AlterTaxCode = "DED" } };
            // true reads InvAddVatCodeObj, false reads InvDeductionVatCodeObj.
            Assert.Equal("ADD", Helpers.GetTaxCode(invoice, true));
            Assert.Equal("DED", Helpers.GetTaxCode(invoice, false));
            Assert.Equal("", Helpers.GetTaxCode(new DocHdr(), false));
        }

        [Fact]
        public void GetBucText_JoinsInvoiceNumberAndNameWithinMaxLength()
        {
            DocHdr invoice = new DocHdr { InvNbr = "R1", InvAddress = new Address { FirstName = "Anna", LastName = "Meier" } };
            Assert.Equal("R1, Anna Meier", Helpers.GetBucText(invoice, 14));
            Assert.Equal("Anna Meier", Helpers.GetBucText(invoice, 14, true));
            // At 13 the 14 characters of "R1, Anna Meier" become 10 characters plus "...", 13 in
            // all.
            Assert.Equal("R1, Anna M...", Helpers.GetBucText(invoice, 13));
            Assert.Equal("", Helpers.GetBucText(null, 14));
            // Without an address the result is empty even though InvNbr is set.
            Assert.Equal("", Helpers.GetBucText(new DocHdr { InvNbr = "R1" }, 14));
        }

        [Fact]
        public void CheckLength_ShortensOnlyLongerTextsAndRejectsZero()
        {
            Assert.Equal("ab", Helpers.CheckBucTextLength("ab", 2));
            // "123456" is cut to its first 5 characters, with no "..." added.
            Assert.Equal("12345", Helpers.CheckAddressNameLength("123456", 5));
            Assert.Throws<ArgumentException>(() => Helpers.CheckBucTextLength("a", 0));
            Assert.Throws<ArgumentException>(() => Helpers.CheckAddressNameLength("a", 0));
        }

        [Fact]
        public void InvDet_AddsTaxAmountAndWritesEveryAmountWithTwoDecimals()
        {
            // Fixes the decimal separator to '.', so the expected string holds under any machine
            // culture.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            InvDet detail = new InvDet { BaseAmount = 100m, TaxBaseAmount = -8m, BaseAmountIncl = 108.0000m };
            Assert.Equal(108m, detail.BaseAmountInclCalc);
            // 108.0000m is written as 108.00, so every amount gets exactly two decimals whatever
            // its scale.
            Assert.Equal("100.00 / -8.00 / 108.00 / 108.00", detail.ToString());
        }
    }
}
