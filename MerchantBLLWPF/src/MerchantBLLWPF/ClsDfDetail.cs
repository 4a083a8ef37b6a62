/*
 * Plain data holder linking an integer key, a long id_df and a pallet id.
 */
namespace MerchantBLLWPF
{
    public class ClsDfDetail
    {
        public ClsDfDetail()
        {

        }
        public int key { get; set; }
        public long id_df { get; set; }
        public int id_pallet { get; set; }

    }
}
