namespace MerchantBLLWPF.Services
{
    /// <summary>
    /// Body of the Total Play tracking update (orders/{reference}/tracking).
    /// </summary>
    public class ConfirmShipping
    {
        public string carrier_name { get; set; }
        public string carrier_url { get; set; }
        public string tracking_number { get; set; }
    }
}
