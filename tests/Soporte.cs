// Test support: the database, the outside-world stand-in's data, screens run on their own UI thread
// with the user's answers to the dialogs they open, and the pages of laid-out label PDFs.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using MerchantBLLWPF.Modelos;
using MySqlConnector;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MerchantTests
{
    public static class Bd
    {
        /// <summary>Runs SQL whose values go as @p0, @p1...; returns the rows.</summary>
        public static DataTable Consulta(string sql, params object[] valores)
        {
            return new clsConexion().TraeDataTable(sql, valores.Select((v, i) => new MySqlParameter("@p" + i, v)).ToArray(), CommandType.Text);
        }

        public static object Valor(string sql, params object[] valores)
        {
            DataTable t = Consulta(sql, valores);
            return t.Rows.Count == 0 ? null : t.Rows[0][0];
        }
    }

    /// <summary>The outside world's data held by stubs/Outside.</summary>
    public static class Mundo
    {
        public static void Pon(string coleccion, string clave, object valor)
        {
            // Mono now and then aborts the write of a request ("Operation aborted"); storing is idempotent, so it is
            // sent again.
            for (int intento = 1; ; intento++)
            {
                try
                {
                    using (WebClient web = new WebClient())
                    {
                        web.Headers[HttpRequestHeader.ContentType] = "application/json";
                        web.UploadString("http://127.0.0.1/_mundo/" + coleccion + "/" + Uri.EscapeDataString(clave), "PUT", JsonConvert.SerializeObject(valor));
                    }
                    return;
                }
                catch (WebException) when (intento < 3)
                {
                }
            }
        }

        public static JToken Toma(string coleccion, string clave)
        {
            using (WebClient web = new WebClient())
            {
                try { return JToken.Parse(web.DownloadString("http://127.0.0.1/_mundo/" + coleccion + "/" + Uri.EscapeDataString(clave))); }
                catch (WebException) { return null; }
            }
        }
    }

    /// <summary>Runs screen code on its own UI thread and answers, in order, the modal dialogs it opens.</summary>
    public class Pantalla
    {
        private readonly Queue<Action<Form>> _respuestas = new Queue<Action<Form>>();
        private readonly HashSet<Form> _vistos = new HashSet<Form>();

        /// <summary>Texts of the message boxes shown, in order.</summary>
        public List<string> Mensajes { get; } = new List<string>();

        /// <summary>The next message box is answered with this button.</summary>
        public Pantalla Responde(DialogResult boton)
        {
            _respuestas.Enqueue(f => f.DialogResult = boton);
            return this;
        }

        /// <summary>The next modal form is handed to this action (which must close it).</summary>
        public Pantalla Responde(Action<Form> accion)
        {
            _respuestas.Enqueue(accion);
            return this;
        }

        public void Ejecuta(Action accion)
        {
            Exception error = null;
            Thread hilo = new Thread(() =>
            {
                using (System.Windows.Forms.Timer reloj = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    reloj.Tick += (s, e) => Revisa();
                    reloj.Start();
                    try { accion(); }
                    catch (Exception ex) { error = ex; }
                    reloj.Stop();
                }
            });
            hilo.SetApartmentState(ApartmentState.STA);
            hilo.Start();
            if (!hilo.Join(TimeSpan.FromMinutes(2)))
                throw new TimeoutException("La pantalla no terminó; mensajes: " + string.Join(" | ", Mensajes));
            if (error != null)
                throw new Exception("Error en la pantalla", error);
        }

        private void Revisa()
        {
            foreach (Form forma in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!forma.Modal || !forma.Visible || _vistos.Contains(forma))
                    continue;
                _vistos.Add(forma);
                string texto = TextoDe(forma);
                if (texto != null)
                    Mensajes.Add(texto);
                if (_respuestas.Count > 0)
                    _respuestas.Dequeue()(forma);
                else
                    forma.DialogResult = texto != null ? DialogResult.OK : DialogResult.Cancel;
            }
        }

        private static string TextoDe(Form forma)
        {
            FieldInfo campo = forma.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (campo != null)
                return (string)campo.GetValue(forma);
            if (forma.Name == "RadMessageBox")
                return forma.Controls.OfType<Label>().First().Text;
            return null;
        }

        /// <summary>Calls a private event handler of a form or service.</summary>
        public static void Invoca(object objeto, string metodo, params object[] argumentos)
        {
            try
            {
                objeto.GetType().GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(objeto, argumentos);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }

        public static T Campo<T>(object objeto, string nombre)
        {
            return (T)objeto.GetType().GetField(nombre, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(objeto);
        }
    }

    /// <summary>Label PDFs whose source page i is 400 + 10·i points wide, and what the label layouts make of them.</summary>
    public static class Etiquetas
    {
        /// <summary>A PDF of n pages 500 pt high; page i is 400 + 10·i pt wide (or all the given width), optionally
        /// with an owner password.</summary>
        public static string Pdf(int paginas, float ancho = 0f, string dueño = null)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                iTextSharp.text.Document doc = new iTextSharp.text.Document(new iTextSharp.text.Rectangle(ancho > 0 ? ancho : 410, 500));
                PdfWriter w = PdfWriter.GetInstance(doc, ms);
                if (dueño != null)
                    w.SetEncryption(null, Encoding.ASCII.GetBytes(dueño), PdfWriter.AllowPrinting, PdfWriter.STRENGTH128BITS);
                doc.Open();
                for (int i = 1; i <= paginas; i++)
                {
                    doc.SetPageSize(new iTextSharp.text.Rectangle(ancho > 0 ? ancho : 400 + 10 * i, 500));
                    doc.NewPage();
                    w.DirectContent.Rectangle(10, 10, 100, 100);
                    w.DirectContent.Fill();
                }
                doc.Close();
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>The source page placed on each output page, found by the width of its form; and the sheet size
        /// (width, height) as shown, rotation included.</summary>
        public static string Paginas(string base64, out float[] hoja)
        {
            PdfReader r = new PdfReader(Convert.FromBase64String(base64));
            iTextSharp.text.Rectangle tamaño = r.GetPageSizeWithRotation(1);
            hoja = new[] { tamaño.Width, tamaño.Height };
            List<string> lista = new List<string>();
            for (int i = 1; i <= r.NumberOfPages; i++)
            {
                PdfDictionary recursos = (PdfDictionary)PdfReader.GetPdfObject(r.GetPageN(i).Get(PdfName.Resources));
                PdfDictionary formas = (PdfDictionary)PdfReader.GetPdfObject(recursos.Get(PdfName.Xobject));
                foreach (PdfName nombre in formas.Keys)
                {
                    PdfArray caja = (PdfArray)PdfReader.GetPdfObject(((PdfDictionary)PdfReader.GetPdfObject(formas.Get(nombre))).Get(PdfName.Bbox));
                    float ancho = ((PdfNumber)caja[2]).FloatValue - ((PdfNumber)caja[0]).FloatValue;
                    lista.Add(((int)Math.Round((ancho - 400) / 10)).ToString());
                }
            }
            return string.Join(",", lista);
        }
    }

    /// <summary>Sizes in points compared to a tenth of a point.</summary>
    public class Cerca : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) => Math.Abs(a - b) < 0.1f;
        public int GetHashCode(float a) => 0;
    }
}
