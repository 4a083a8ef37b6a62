namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Body sent to the Carta Porte service: a comment and the waybill payload of
    /// CustomerCartaPorteDalsavel.
    /// </summary>
    public class AtributosEnvioCartaPorteFedex
    {
        public string Comment { get; set; }

        public CustomerCartaPorteDalsavel CustomerCartaPorteDalsavel { get; set; }
    }
}
