namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Mercado Libre reply to a message posted to the buyer: the message id and its status.
    /// </summary>
    public class clsRespuestaMensajeMercadoLibre
    {
        public string id { get; set; }
        public string status { get; set; }
    }
}
