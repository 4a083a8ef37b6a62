using System.Collections.Generic;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Reply of the Elektra order GET: id (the reference_order_number), status, and the packages already
    /// posted for the order, each with its invoice number and the items it carries.
    /// </summary>
    public class clsPedidoElektra
    {
        public string id { get; set; }
        public string status { get; set; }
        public PackageAttachmentElektra packageAttachment { get; set; }
    }

    public class PackageAttachmentElektra
    {
        public List<Package> packages { get; set; }
    }

    public class Package
    {
        public string invoiceNumber { get; set; }
        public List<ItemPaqueteElektra> items { get; set; }
    }
}
