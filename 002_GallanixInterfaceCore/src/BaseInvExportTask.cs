/*
 * Supports invoice export tasks. A long-running task base holds the selection criteria, turns them
 * into a filter string, and loads the matching invoice headers ordered by invoice number, as well
 * as the address list. Static helpers choose tax codes for detail lines and for header surcharges
 * or deductions, and build booking texts and names cut to a length limit. InvDet carries one
 * line's amounts in document currency and base currency. Callers set the criteria properties
 * before calling GetInvoices, because the filter is built from their values at the moment of that
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Api;
using Api.Address;
using Api.Invoice;
using Atus.Core.Logging;
using Atus.Data;
using Atus.Tasks;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Gallanix.Interface.Core
{
    /// <summary>
    /// Subclasses get App, GetInvoices and GetAddresses from this base. Until they are set, the
    /// criteria fields hold their type defaults: 0, null, DateTime.MinValue and false. Those
    /// defaults make CreateFilterStr skip the matching clauses.
    /// </summary>
    public abstract class BaseInvExportTask : LongRunningTask<ProgressInfo, Atus.Core.Logging.SimpleLogger>
    {

        #region private fields
        private Application _App;
        private int _InvoiceRunNr;
        private string _DocNr;
        private string _InvNr;
        private DateTime _DateFrom;
        private DateTime _DateTo;
        private bool _OnlyNotExported;
        #endregion

        public BaseInvExportTask(Application app, IProgress<ProgressInfo> progress, Atus.Core.Logging.SimpleLogger log, CancellationToken ct = default) : base(progress, log, ct)
        {
            // The null check runs at construction, so App can be relied on in every later call.
            if (app == null)
            {
                throw (new ArgumentNullException(nameof(app)));
            }
            _App = app;
        }

        #region protected properties
        protected Application App
        {
            get { return (_App); }
        }
        #endregion

        #region public properties
        public int InvoiceRunNr
        {
            get { return (_InvoiceRunNr); }
            set { _InvoiceRunNr = value; }
        }

        public string DocNr
        {
            get { return (_DocNr); }
            set { _DocNr = value; }
        }

        public string InvNr
        {
            get { return (_InvNr); }
            set { _InvNr = value; }
        }

        public DateTime DateFrom
        {
            get { return (_DateFrom); }
            set { _DateFrom = value; }
        }

        public DateTime DateTo
        {
            get { return (_DateTo); }
            set { _DateTo = value; }
        }

        public bool OnlyNotExported
        {
            get { return (_OnlyNotExported); }
            set { _OnlyNotExported = value; }
        }
        #endregion

        #region protected functions
        protected DocHdrs GetInvoices()
        {
            DocHdrs invoices = new DocHdrs(App.InvoiceManager, true);
            // The filter string is built fresh from the current property values, so criteria
            // changed after a call only affect the next call.
            invoices.Select(CreateFilterStr(), "[InvNbr]");
            return (invoices);
        }

        protected List<Address> GetAddresses()
        {
            // Select is called before ToList so that the list holds this selection, ordered by
            // [AutoAdressNbr], rather than whatever the collection held before.
            App.AddressManager.Addresses.Select("", "[AutoAdressNbr]");
            List<Address> addresses = App.AddressManager.Addresses.ToList();
            Log.TraceFormat("Found {0} addresses from gallanix db", addresses.Count);
            return addresses;
        }
        #endregion

        /// <summary>
        /// The filter string is built in a fixed order: the completion condition, the optional
        /// not-exported condition, then at most one selector. For example, with OnlyNotExported
        /// true, InvoiceRunNr 0, DocNr null and InvNr "A'1", the result is "[InvCompleted] = 1 AND
        /// [AccDelivered] = 0 AND [InvNbr] = 'A''1'".
        /// </summary>
        private string CreateFilterStr()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("[InvCompleted]");
            sb.Append(" = 1");

            // Bei empty import invoice with not exported status
            if (OnlyNotExported)
            {
                // The builder already holds the first condition at this point, so every later
                // clause is joined with " AND ".
                sb.Append((sb.Length > 0) ? " AND " : "");
                sb.Append("[AccDelivered]");
                sb.Append(" = 0");
            }

            // Only one selector is used, in this priority: run number, then document number, then
            // invoice number, then date range. If none is set, the conditions above stand alone.
            if (InvoiceRunNr > 0)
            {
                sb.Append((sb.Length > 0) ? " AND " : "");
                sb.Append("[InvoiceRunNbr]");
                sb.Append(" = ");
                sb.Append(InvoiceRunNr);
            }
            else if (!String.IsNullOrWhiteSpace(DocNr))
            {
                sb.Append((sb.Length > 0) ? " AND " : "");
                sb.Append("[DocNr]");
                sb.Append(" = '");
                // Single quotes are doubled so that a quote inside DocNr stays part of the quoted
                // literal and does not end it.
                sb.Append(DocNr.Replace("'", "''"));
                sb.Append("'");
            }
            else if (!String.IsNullOrWhiteSpace(InvNr))
            {
                sb.Append((sb.Length > 0) ? " AND " : "");
                sb.Append("[InvNbr]");
                sb.Append(" = '");
                // InvNr is escaped the same way as DocNr before it is quoted.
                sb.Append(InvNr.Replace("'", "''"));
                sb.Append("'");
            }
            else if (IsValidDate(DateFrom) && IsValidDate(DateTo))
            {
                sb.Append((sb.Length > 0) ? " AND " : "");
                sb.Append("(");
                sb.Append("[InvDate]");
                sb.Append(" >= '");
                // The "s" sortable format with invariant info gives yyyy-MM-ddTHH:mm:ss no matter
                // what the current culture is.
                sb.Append(DateFrom.ToString("s", System.Globalization.DateTimeFormatInfo.InvariantInfo));
                sb.Append("'");
                sb.Append(" AND ");
                sb.Append("[InvDate]");
                sb.Append(" < '");
                // The upper bound is DateTo plus one day, compared with "<". This makes the whole
                // DateTo day inclusive even when InvDate carries a time of day.
                sb.Append(DateTo.AddDays(1).ToString("s", System.Globalization.DateTimeFormatInfo.InvariantInfo));
                sb.Append("'");
                sb.Append(")");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Both DateTime.MinValue and the first day of 1900 count as "not set". DateTime.Compare
        /// checks ticks only, so the Kind of the value plays no part.
        /// </summary>
        protected static bool IsValidDate(DateTime value)
        {
            return ((DateTime.Compare(value, DateTime.MinValue) != 0) && (DateTime.Compare(value, new DateTime(year: 1900, month: 1, day: 1)) != 0));
        }
    }

    internal static class Helpers
    {
        public static string GetTaxCode(Api.Invoice.DocDetail docDetail)
        {
            if (docDetail == null)
            {
                throw new ArgumentNullException(nameof(docDetail));
            }

            // A non-blank AlterTaxCode wins over TaxCode. When VatCodeObj is not a Tax, including
            // when it is null, an empty string is returned.
            return docDetail.VatCodeObj is Api.Financial.Tax tax
                ? string.IsNullOrWhiteSpace(tax.AlterTaxCode) ? tax.TaxCode : tax.AlterTaxCode
                : "";
        }

        /// <summary>
        /// Methode à retourner l'un des deux codes taxes utilisables, la facture peut avoir des montants d'escompte soumis à TVA différentes d'où l'argument bool isInvAdd
        /// </summary>
        /// <param name="docHdr">Facture</param>
        /// <param name="isInvAdd">Position à exporter (True = InvAdd, False = InvDeduction)</param>
        public static string GetTaxCode(Api.Invoice.DocHdr docHdr, bool isInvAdd)
        {
            if (docHdr == null)
            {
                throw new ArgumentNullException(nameof(docHdr));
            }

            // isInvAdd chooses between the surcharge VAT object and the deduction VAT object. Both
            // branches then apply the same AlterTaxCode-first rule.
            if (isInvAdd)
            {
                return docHdr.InvAddVatCodeObj is Api.Financial.Tax tax
                    ? (string.IsNullOrWhiteSpace(tax.AlterTaxCode) ? tax.TaxCode : tax.AlterTaxCode)
                    : "";
            }
            else
            {
                return docHdr.InvDeductionVatCodeObj is Api.Financial.Tax tax
                    ? (string.IsNullOrWhiteSpace(tax.AlterTaxCode) ? tax.TaxCode : tax.AlterTaxCode)
                    : "";
            }
        }

        /// <summary>
        /// A missing header or a missing invoice address gives an empty string instead of an
        /// exception.
        /// </summary>
        public static string GetBucText(Api.Invoice.DocHdr docHdr, int maxLength, bool withoutInvNbr = false)
        {
            if (docHdr == null)
            {
                return "";
            }

            if (docHdr.InvAddress == null)
            {
                return "";
            }

            Address invoiceAddress = (Address)docHdr.InvAddress;
            // IIf evaluates both arguments, so the full name with the invoice number is always
            // concatenated. The chosen text is then limited by CheckBucTextLength. For example,
            // with maxLength 10, "12345, Muster AG" becomes "12345, ...".
            return CheckBucTextLength(Conversions.ToString(Interaction.IIf(withoutInvNbr,
                                                          invoiceAddress.GetFullName(false),
                                                          docHdr.InvNbr + ", " + invoiceAddress.GetFullName(false))), maxLength);
        }

        /// <summary>
        /// A null or blank text is returned unchanged. A longer text is cut to maxLength - 3
        /// characters and given "...", so the result is exactly maxLength long. When maxLength is 1
        /// or 2 and the text is longer, the negative Substring length throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal static string CheckBucTextLength(string text, int maxLength)
        {
            if (maxLength <= 0)
            {
                throw (new ArgumentException("maxLength muss grösser als 0 sein!"));
            }

            if (string.IsNullOrWhiteSpace(text))
            {
                return text;
            }

            return text.Length > maxLength ? $"{text.Substring(0, maxLength - 3)}..." : text;
        }

        /// <summary>
        /// Unlike CheckBucTextLength, this cuts hard with no ellipsis. For example, "Mustermann"
        /// with maxLength 6 becomes "Muster". Null or blank names are returned unchanged.
        /// </summary>
        internal static string CheckAddressNameLength(string name, int maxLength)
        {
            if (maxLength <= 0)
            {
                throw (new ArgumentException("Die Namenslänge muss größer als 0 sein!"));
            }

            if (string.IsNullOrWhiteSpace(name))
            {
                return name;
            }

            return name.Length > maxLength ? $"{name.Substring(0, maxLength)}" : name;
        }
    }

    /// <summary>
    /// A plain holder for one export line. The included amounts are stored as given and are not
    /// checked against the excluded amount plus tax.
    /// </summary>
    public class InvDet
    {
        #region private Members
        private DateTime _InvDate;
        private int _Number;

        // Positionsbetrag exkl. Mwst
        private decimal _Amount;

        // Hauswährungsbetrag exkl. Mwst
        private decimal _BaseAmount;
        private string _CreditAccount;
        private string _TaxCode;

        // Mwst-Betrag in Originalwährung
        private decimal _TaxAmount;

        // Mwst-Betrag in Hauswährung
        private decimal _TaxBaseAmount;

        // Positionsbetrag inkl. Mwst
        private decimal _AmountIncl;

        // Hauswährungsbetrag inkl. Mwst
        private decimal _BaseAmountIncl;
        private string _Text;

        // Kostenstelle
        private string _CostCentre;
        #endregion

        #region Public properties
        public DateTime InvDate
        {
            get { return _InvDate; }
            set { _InvDate = value; }
        }

        public int Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        public decimal Amount
        {
            get { return _Amount; }
            set { _Amount = value; }
        }

        public decimal BaseAmount
        {
            get { return _BaseAmount; }
            set { _BaseAmount = value; }
        }

        public string CreditAccount
        {
            get { return _CreditAccount; }
            set { _CreditAccount = value; }
        }

        public string TaxCode
        {
            get { return _TaxCode; }
            set { _TaxCode = value; }
        }

        public decimal TaxAmount
        {
            get { return _TaxAmount; }
            set { _TaxAmount = value; }
        }

        public decimal TaxBaseAmount
        {
            get { return _TaxBaseAmount; }
            set { _TaxBaseAmount = value; }
        }

        public decimal AmountIncl
        {
            get { return _AmountIncl; }
            set { _AmountIncl = value; }
        }

        public decimal BaseAmountIncl
        {
            get { return _BaseAmountIncl; }
            set { _BaseAmountIncl = value; }
        }

        public string Text
        {
            get { return _Text; }
            set { _Text = value; }
        }

        public string CostCentre
        {
            get { return _CostCentre; }
            set { _CostCentre = value; }
        }
        #endregion

        /// <summary>
        /// Both branches add the magnitude of TaxBaseAmount to BaseAmount. For example, BaseAmount
        /// 100 with TaxBaseAmount -8.1 gives 108.1, and with 8.1 it also gives 108.1.
        /// </summary>
        public decimal BaseAmountInclCalc
        {
            get
            {
                if (TaxBaseAmount < 0)
                {
                    return (BaseAmount - TaxBaseAmount);
                }
                return (BaseAmount + TaxBaseAmount);
            }
        }

        /// <summary>
        /// Puts the stored BaseAmountIncl next to the computed BaseAmountInclCalc so the two can be
        /// compared. N2 formatting follows the current culture.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(BaseAmount.ToString("N2"));
            sb.Append(" / ");
            sb.Append(TaxBaseAmount.ToString("N2"));
            sb.Append(" / ");
            sb.Append(BaseAmountIncl.ToString("N2"));
            sb.Append(" / ");
            sb.Append(BaseAmountInclCalc.ToString("N2"));
            return sb.ToString();
        }
    }
}
