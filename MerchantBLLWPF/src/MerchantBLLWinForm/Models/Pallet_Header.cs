/*
 * Pallet header data with no behavior; the reception date is a string, while pallet type,
 * delivering user and warehouse are integer ids.
 */
namespace MerchantBLLWinForm.Models
{
    public class Pallet_Header
    {
        public Pallet_Header()
        {

        }
        public string Fecha_Recepcion { get; set; }
        public int IdPalletType { get; set; }
        public string Batch { get; set; }
        public int userId_Entrega { get; set; }
        public string UserName_Recibe { get; set; }
        public int warehouse_id { get; set; }
    }
}
