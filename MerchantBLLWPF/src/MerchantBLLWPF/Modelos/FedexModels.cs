namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Configuración de un endpoint de FedEx leída de m_configuration_apis: llaves y valores separados por '|'.
    /// </summary>
    public class FedexModels
    {
        public string url { get; set; }
        public string Method { get; set; }
        public string Params_key { get; set; }
        public string Params_value { get; set; }
        public string Header_key { get; set; }
        public string Header_value { get; set; }
        public string Body_template { get; set; }
        public string Body_key { get; set; }
        public string Class_Response { get; set; }
    }
}
