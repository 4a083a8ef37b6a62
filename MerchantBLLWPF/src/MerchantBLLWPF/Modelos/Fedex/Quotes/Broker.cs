namespace MerchantBLLWPF.Modelos.Fedex.Quotes
{
    /// <summary>
    /// Representa un objeto que contiene los atributos necesarios para realizar una solicitud de cotización de envío a través de la API de Fedex, incluyendo información sobre el bróker.
    /// </summary>
    public class Broker
    {
        /// <summary>
        /// Información sobre el bróker.
        /// </summary>
        public Broker2 broker { get; set; }

        /// <summary>
        /// Tipo de bróker.
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// Fecha y hora de compromiso del bróker.
        /// </summary>
        public string brokerCommitTimestamp { get; set; }

        /// <summary>
        /// Día de la semana de compromiso del bróker.
        /// </summary>
        public string brokerCommitDayOfWeek { get; set; }

        /// <summary>
        /// Ubicación del bróker.
        /// </summary>
        public string brokerLocationId { get; set; }

        /// <summary>
        /// Dirección del bróker.
        /// </summary>
        public BrokerAddress brokerAddress { get; set; }

        /// <summary>
        /// Número de días para llegar al destino desde el bróker.
        /// </summary>
        public int brokerToDestinationDays { get; set; }
    }
}
