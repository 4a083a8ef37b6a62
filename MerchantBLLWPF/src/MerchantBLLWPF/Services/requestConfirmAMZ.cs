/*
 * Requests nest one PackageDetail, which holds a list of OrderItem_, and each item pairs an order
 * item id with the quantity shipped in that package. Every value is a plain settable property with
 * no checks.
 */
using System.Collections.Generic;

namespace MerchantBLLWPF.Services
{
    /// <summary>
    /// Body of the shipment confirmation; the member names are the JSON keys sent.
    /// </summary>
    public class requestConfirmAMZ
    {
        public string marketplaceId { get; set; }
        public PackageDetail packageDetail { get; set; }
    }
    public class PackageDetail
    {
        public string packageReferenceId { get; set; }
        public string carrierCode { get; set; }
        public string carrierName { get; set; }
        public string shippingMethod { get; set; }
        public string trackingNumber { get; set; }
        /// <summary>
        /// This is kept as a string, so the date format sent is whatever the caller writes; nothing
        /// here formats or checks it.
        /// </summary>
        public string shipDate { get; set; }
        public List<OrderItem_> orderItems { get; set; }
    }
    public class OrderItem_
    {
        public string orderItemId { get; set; }
        public int quantity { get; set; }
    }
}
