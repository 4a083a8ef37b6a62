namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Entry of the refund listing's filter lists: the text shown and the value the search uses.
    /// </summary>
    public class cmbReembolso
    {
        public string Texto { get; set; }
        public string Valor { get; set; }
    }
}
