using System;
using System.Collections.Generic;
using System.Linq;
using MerchantBLLWPF.Modelos;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;

namespace MerchantBLLWinForm.Repairs.Service
{
    /// <summary>
    /// Lectura de documentos de paqueterías (evidencias en PDF).
    /// </summary>
    public class AppService
    {
        public AppService(clsConexion cn) {
        }

        /// <summary>
        /// Reads the words of a base64 PDF and returns, in Item1, the one printed after "Referencia:"
        /// ("" when the PDF has no such label).
        /// </summary>
        public Tuple<string> ExtractTrackingFromPdf(string base64Pdf)
        {
            String _referencia = "";
            using (PdfDocument _pdf = PdfDocument.Open(Convert.FromBase64String(base64Pdf)))
            {
                foreach (Page _page in _pdf.GetPages())
                {
                    List<String> _words = _page.GetWords().Select(x => x.Text).ToList();
                    int _index = _words.FindIndex(x => x.StartsWith("Referencia:", StringComparison.OrdinalIgnoreCase));
                    if (_index < 0)
                        continue;

                    // The value may be glued to the label or be the next word.
                    _referencia = _words[_index].Length > "Referencia:".Length ? _words[_index].Substring("Referencia:".Length)
                        : _index + 1 < _words.Count ? _words[_index + 1] : "";
                    break;
                }
            }

            return Tuple.Create(_referencia);
        }
    }
}
