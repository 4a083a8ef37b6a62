namespace MerchantBLLWPF.Modelos.SrEnvios.Quote
{
    /// <summary>
    /// Clase que representa el paquete a cotizar: peso en kg y medidas en cm.
    /// </summary>
    public class Parcel
    {
        /// <summary>
        /// Obtiene o establece el peso del paquete.
        /// </summary>
        public double weight { get; set; }

        /// <summary>
        /// Obtiene o establece el alto del paquete.
        /// </summary>
        public double height { get; set; }

        /// <summary>
        /// Obtiene o establece el ancho del paquete.
        /// </summary>
        public double width { get; set; }

        /// <summary>
        /// Obtiene o establece el largo del paquete.
        /// </summary>
        public double length { get; set; }
    }
}
