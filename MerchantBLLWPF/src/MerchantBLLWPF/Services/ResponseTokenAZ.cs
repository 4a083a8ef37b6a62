namespace MerchantBLLWPF.Services
{
    /// <summary>
    /// Reply of the token refresh; only the access token is read.
    /// </summary>
    public class ResponseTokenAZ
    {
        public string access_token { get; set; }
    }
}
