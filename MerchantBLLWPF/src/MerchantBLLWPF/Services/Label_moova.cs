namespace MerchantBLLWPF.Services
{
    /// <summary>
    /// Respuesta de la etiqueta de un envío de Código Envío: la URL del archivo.
    /// </summary>
    public class Label_moova
    {
        public string label { get; set; }
    }
}
