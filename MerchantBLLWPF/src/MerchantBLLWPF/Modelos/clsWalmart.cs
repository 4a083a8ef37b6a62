namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Reply of the marketplace token call; only the access token is read.
    /// </summary>
    public class clsWalmart
    {
        public string access_token { get; set; }
    }
}
