namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre los parámetros de control de la cotización.
    /// </summary>
    public class RateRequestControlParameters
    {
        /// <summary>
        /// Indica si se regresan los tiempos de tránsito.
        /// </summary>
        public bool returnTransitTimes { get; set; }

        /// <summary>
        /// Indica si se regresan los servicios disponibles cuando la cotización falla.
        /// </summary>
        public bool servicesNeededOnRateFailure { get; set; }

        /// <summary>
        /// Opciones variables de la cotización.
        /// </summary>
        public string variableOptions { get; set; }

        /// <summary>
        /// Orden de las tarifas en la respuesta.
        /// </summary>
        public string rateSortOrder { get; set; }
    }
}
