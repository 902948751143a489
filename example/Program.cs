// Example caller of Gallanix.Interface.Core: fills the ERP stand-in with a few invoices and
// addresses, selects invoices through a task derived from BaseInvExportTask and prints their
// numbers, then the logger's lines.
// Usage: Example [--run N | --doc NR | --inv NR | --from yyyy-MM-dd --to yyyy-MM-dd] [--not-exported]
using System;
using System.Globalization;
using Api;
using Api.Address;
using Api.Invoice;
using Atus.Core.Logging;
using Gallanix.Interface.Core;

namespace Example
{
    /// <summary>
    /// Neither selector argument is required; with none set, every completed invoice is printed.
    /// </summary>
    public class InvoiceListTask : BaseInvExportTask
    {
        public InvoiceListTask(Application app, SimpleLogger log) : base(app, null, log)
        {
        }

        public void Run()
        {
            foreach (DocHdr invoice in GetInvoices())
            {
                Console.WriteLine(invoice.InvNbr);
            }
            // The returned list is not used; the call is made for the count line it writes to the
            // logger.
            GetAddresses();
        }
    }

    class Program
    {
        static void Main(string[] args)
        {
            Application app = new Application();
            Address meier = new Address { AutoAdressNbr = 2, FirstName = "Anna", LastName = "Meier" };
            app.AddressManager.Records.Add(meier);
            app.AddressManager.Records.Add(new Address { AutoAdressNbr = 1, FirstName = "Ben", LastName = "Roth" });
            // R2 at 18:00 on the last day of March still falls within --to 2019-03-31, because the
            // whole end day is taken in.
            app.InvoiceManager.Records.Add(new DocHdr { InvNbr = "R2", DocNr = "D1", InvoiceRunNbr = 7, InvDate = new DateTime(2019, 3, 31, 18, 0, 0), InvCompleted = true, InvAddress = meier });
            // R1 has AccDelivered set, so --not-exported leaves it out.
            app.InvoiceManager.Records.Add(new DocHdr { InvNbr = "R1", DocNr = "D2", InvoiceRunNbr = 7, InvDate = new DateTime(2019, 3, 1), InvCompleted = true, AccDelivered = true, InvAddress = meier });
            app.InvoiceManager.Records.Add(new DocHdr { InvNbr = "O'1", DocNr = "O'1", InvoiceRunNbr = 8, InvDate = new DateTime(2019, 4, 1), InvCompleted = true, InvAddress = meier });
            // R0 is not completed and is never printed.
            app.InvoiceManager.Records.Add(new DocHdr { InvNbr = "R0", DocNr = "D1", InvoiceRunNbr = 7, InvDate = new DateTime(2019, 3, 15), InvAddress = meier });

            InvoiceListTask task = new InvoiceListTask(app, new SimpleLogger(Console.Out));
            // Only the first selector that is set counts, in the order run, doc, inv, dates.
            // Unknown arguments are skipped. A selector given last without its value makes
            // args[++i] run past the array and throw.
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--run": task.InvoiceRunNr = int.Parse(args[++i]); break;
                    case "--doc": task.DocNr = args[++i]; break;
                    case "--inv": task.InvNr = args[++i]; break;
                    // Invariant culture, so yyyy-MM-dd parses the same whatever culture the
                    // machine uses.
                    case "--from": task.DateFrom = DateTime.Parse(args[++i], CultureInfo.InvariantCulture); break;
                    case "--to": task.DateTo = DateTime.Parse(args[++i], CultureInfo.InvariantCulture); break;
                    case "--not-exported": task.OnlyNotExported = true; break;
                }
            }
            task.Run();
        }
    }
}
