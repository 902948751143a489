using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Api;
using Api.Address;
using Api.Invoice;
using Atus.Core.Logging;
using Gallanix.Interface.Core;
using Xunit;

namespace Tests
{
    public class InvoiceExportTests
    {
        // An export task as a caller derives it.
        private class ExportTask : BaseInvExportTask
        {
            public ExportTask(Application app, SimpleLogger log) : base(app, null, log)
            {
            }

            public string SelectedInvoices()
            {
                // Joined with commas so a Theory row can give the expected selection and its order
                // as one string.
                return (string.Join(",", GetInvoices().Select(invoice => invoice.InvNbr)));
            }

            public List<Address> Addresses()
            {
                return (GetAddresses());
            }
        }

        private readonly Application _App = new Application();
        private readonly StringWriter _Log = new StringWriter();
        private readonly ExportTask _Task;

        public InvoiceExportTests()
        {
            // R2 at 23:59 on 31 March shows that a DateTo of that day takes in the whole day.
            _App.InvoiceManager.Records.Add(new DocHdr { InvNbr = "R2", DocNr = "D1", InvoiceRunNbr = 7, InvDate = new DateTime(2019, 3, 31, 23, 59, 0), InvCompleted = true });
            // R1 is AccDelivered, so OnlyNotExported drops it. Its DocNr equals the InvNbr of
            // another invoice, which keeps the DocNr and InvNbr selectors apart.
            _App.InvoiceManager.Records.Add(new DocHdr { InvNbr = "R1", DocNr = "O'1", InvoiceRunNbr = 7, InvDate = new DateTime(2019, 3, 1), InvCompleted = true, AccDelivered = true });
            _App.InvoiceManager.Records.Add(new DocHdr { InvNbr = "O'1", DocNr = "D3", InvoiceRunNbr = 8, InvDate = new DateTime(2019, 4, 1), InvCompleted = true });
            // R0 is not completed and appears in no expected result.
            _App.InvoiceManager.Records.Add(new DocHdr { InvNbr = "R0", DocNr = "D1", InvoiceRunNbr = 7, InvDate = new DateTime(2019, 3, 15) });
            _Task = new ExportTask(_App, new SimpleLogger(_Log));
        }

        /// <summary>
        /// Only the first selector that is set counts, in the order run number, DocNr, InvNbr,
        /// dates. In the second row run 7 outweighs D3 and O'1. A DocNr of white space counts as
        /// unset. Dates apply only when DateFrom is set, and a DateTo of 1900-01-01 sets no upper
        /// bound. Results come sorted by invoice number.
        /// </summary>
        [Theory]
        [InlineData(7, null, null, null, null, true, "R2")]
        [InlineData(7, "D3", "O'1", "2019-03-01", "2019-03-01", false, "R1,R2")]
        [InlineData(0, "O'1", "R2", null, null, false, "R1")]
        [InlineData(0, " ", "O'1", "2019-03-01", "2019-03-31", false, "O'1")]
        [InlineData(0, null, null, "2019-03-01", "2019-03-31", false, "R1,R2")]
        [InlineData(0, null, null, "2019-03-01", "1900-01-01", false, "O'1,R1,R2")]
        [InlineData(0, null, null, null, "2019-03-31", true, "O'1,R2")]
        public void GetInvoices_SelectsCompletedInvoicesByFirstSelectorSet(int runNr, string docNr, string invNr, string from, string to, bool onlyNotExported, string expected)
        {
            _Task.InvoiceRunNr = runNr;
            _Task.DocNr = docNr;
            _Task.InvNr = invNr;
            // DateTime.MinValue means the date is not set.
            _Task.DateFrom = (from == null) ? DateTime.MinValue : DateTime.Parse(from, CultureInfo.InvariantCulture);
            _Task.DateTo = (to == null) ? DateTime.MinValue : DateTime.Parse(to, CultureInfo.InvariantCulture);
            _Task.OnlyNotExported = onlyNotExported;
            Assert.Equal(expected, _Task.SelectedInvoices());
        }

        [Fact]
        public void GetAddresses_LoadsAllAddressesSortedAndLogsCount()
        {
            // Added out of order to show that GetAddresses sorts by AutoAdressNbr.
            foreach (int nbr in new[] { 3, 1, 2 })
            {
                _App.AddressManager.Records.Add(new Address { AutoAdressNbr = nbr });
            }
            Assert.Equal(new[] { 1, 2, 3 }, _Task.Addresses().Select(address => address.AutoAdressNbr));
            // The count line is the only log output, so the whole log can be compared.
            Assert.Equal("Found 3 addresses from gallanix db" + Environment.NewLine, _Log.ToString());
        }

        [Fact]
        public void Constructor_WithoutApplicationThrows()
        {
            // A null Application throws, while null for the second argument is accepted elsewhere.
            Assert.Throws<ArgumentNullException>(() => new ExportTask(null, new SimpleLogger(_Log)));
        }
    }
}
