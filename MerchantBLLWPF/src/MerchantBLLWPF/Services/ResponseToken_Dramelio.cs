namespace MerchantBLLWPF.Services
{
    /// <summary>
    /// Respuesta del token de Dramelio; solo se lee el access token.
    /// </summary>
    public class ResponseToken_Dramelio
    {
        public string access_token { get; set; }
    }
}
