/*
 * A plain row of display fields with no attributes or logic; whatever fills it sets each property
 * by name.
 */
namespace MerchantBLLWPF.Modelos
{
    public class gridListadoReembolsos
    {
        public string FechaSolicitudDevolucion { get; set; }
        public string date_add { get; set; }
        public string customer_name { get; set; }
        public string sale_order_id { get; set; }
        public string reference_order_number { get; set; }
        public string shipping_recipient { get; set; }
        public string payment_name { get; set; }
        public string TipoDevolucion { get; set; }
        public string product_name { get; set; }
        /// <summary>
        /// quantity is the only int here. Prices, totals and dates are strings, so they hold
        /// preformatted text and compare as text, not as numbers or dates.
        /// </summary>
        public int quantity { get; set; }
        public string unit_price_tax_inc { get; set; }
        public string Total { get; set; }
        public string Observacion { get; set; }
        public string CLABE { get; set; }
        public string bank_name { get; set; }
        public string Factura { get; set; }
        public string FechaEntradaAlmacen { get; set; }
        public string TieneComprobante { get; set; }
    }
}
