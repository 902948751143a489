// Stand-in for the ERP's API: only the members that Gallanix.Interface.Core calls. Each manager
// keeps its records in a plain list that the caller fills; that list stands for the ERP's
// database, and the collections select from it through Atus.Data.DataCollection.
using System;
using System.Collections.Generic;
using Atus.Data;

namespace Api
{
    public class Application
    {
        private Invoice.InvoiceManager _InvoiceManager = new Invoice.InvoiceManager();
        private Address.AddressManager _AddressManager = new Address.AddressManager();

        public Invoice.InvoiceManager InvoiceManager
        {
            get { return (_InvoiceManager); }
        }

        public Address.AddressManager AddressManager
        {
            get { return (_AddressManager); }
        }
    }
}

namespace Api.Financial
{
    public class Tax
    {
        #region private fields
        private string _TaxCode;
        private string _AlterTaxCode;
        #endregion

        public string TaxCode
        {
            get { return (_TaxCode); }
            set { _TaxCode = value; }
        }

        public string AlterTaxCode
        {
            get { return (_AlterTaxCode); }
            set { _AlterTaxCode = value; }
        }
    }
}

namespace Api.Address
{
    public class Address
    {
        #region private fields
        private int _AutoAdressNbr;
        private string _FirstName;
        private string _LastName;
        #endregion

        public int AutoAdressNbr
        {
            get { return (_AutoAdressNbr); }
            set { _AutoAdressNbr = value; }
        }

        public string FirstName
        {
            get { return (_FirstName); }
            set { _FirstName = value; }
        }

        public string LastName
        {
            get { return (_LastName); }
            set { _LastName = value; }
        }

        public string GetFullName(bool lastNameFirst)
        {
            return (lastNameFirst ? $"{LastName} {FirstName}" : $"{FirstName} {LastName}").Trim();
        }
    }

    public class Addresses : DataCollection<Address>
    {
        public Addresses(AddressManager manager) : base(manager.Records)
        {
        }
    }

    public class AddressManager
    {
        #region private fields
        private List<Address> _Records = new List<Address>();
        private Addresses _Addresses;
        #endregion

        public AddressManager()
        {
            _Addresses = new Addresses(this);
        }

        public List<Address> Records
        {
            get { return (_Records); }
        }

        public Addresses Addresses
        {
            get { return (_Addresses); }
        }
    }
}

namespace Api.Invoice
{
    public class DocHdr
    {
        #region private fields
        private string _InvNbr;
        private string _DocNr;
        private int _InvoiceRunNbr;
        private DateTime _InvDate;
        private bool _InvCompleted;
        private bool _AccDelivered;
        private Address.Address _InvAddress;
        private object _InvAddVatCodeObj;
        private object _InvDeductionVatCodeObj;
        #endregion

        public string InvNbr
        {
            get { return (_InvNbr); }
            set { _InvNbr = value; }
        }

        public string DocNr
        {
            get { return (_DocNr); }
            set { _DocNr = value; }
        }

        public int InvoiceRunNbr
        {
            get { return (_InvoiceRunNbr); }
            set { _InvoiceRunNbr = value; }
        }

        public DateTime InvDate
        {
            get { return (_InvDate); }
            set { _InvDate = value; }
        }

        public bool InvCompleted
        {
            get { return (_InvCompleted); }
            set { _InvCompleted = value; }
        }

        public bool AccDelivered
        {
            get { return (_AccDelivered); }
            set { _AccDelivered = value; }
        }

        public Address.Address InvAddress
        {
            get { return (_InvAddress); }
            set { _InvAddress = value; }
        }

        public object InvAddVatCodeObj
        {
            get { return (_InvAddVatCodeObj); }
            set { _InvAddVatCodeObj = value; }
        }

        public object InvDeductionVatCodeObj
        {
            get { return (_InvDeductionVatCodeObj); }
            set { _InvDeductionVatCodeObj = value; }
        }
    }

    public class DocDetail
    {
        #region private fields
        private object _VatCodeObj;
        #endregion

        public object VatCodeObj
        {
            get { return (_VatCodeObj); }
            set { _VatCodeObj = value; }
        }
    }

    public class DocHdrs : DataCollection<DocHdr>
    {
        public DocHdrs(InvoiceManager manager, bool readOnly) : base(manager.Records)
        {
        }
    }

    public class InvoiceManager
    {
        private List<DocHdr> _Records = new List<DocHdr>();

        public List<DocHdr> Records
        {
            get { return (_Records); }
        }
    }
}
