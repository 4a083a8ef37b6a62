/*
 * Pallet line data tied to a header through IdPalletHeader; Cantidad is a string, and nothing here
 * keeps CostoTotal consistent with CostoUnitario.
 */
namespace MerchantBLLWinForm.Models
{
    public class Pallet_Detail
    {
        public long IdPalletHeader { get; set; }
        public string Codebar { get; set; }
        public string Sku { get; set; }
        public string Seller_sku { get; set; }
        public string Proveedor { get; set; }
        public string Cantidad { get; set; }
        public double CostoUnitario { get; set; }
        public double CostoTotal { get; set; }
        public string Item { get; set; }
    }
}
