namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío de baterías a través de la API de Fedex.
    /// </summary>
    public class BatteryDetail
    {
        /// <summary>
        /// Material de las baterías.
        /// </summary>
        public string material { get; set; }

        /// <summary>
        /// Tipo de subtipo regulador de las baterías.
        /// </summary>
        public string regulatorySubType { get; set; }

        /// <summary>
        /// Embalaje de las baterías.
        /// </summary>
        public string packing { get; set; }
    }
}
