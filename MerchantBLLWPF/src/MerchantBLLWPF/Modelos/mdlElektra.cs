using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using System.Data;
using MySqlConnector;
using RestSharp;
using Newtonsoft.Json;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO;
using System.Web;
using System.Windows;
using System.Data.SqlClient;
using System.Windows.Threading;
using MerchantBLLWPF.Master;
using iTextSharp.text.pdf;
using iTextSharp.text;
using ZXing;
using MoreLinq;

namespace MerchantBLLWPF.Modelos
{
    public class mdlElektra
    {
        public string Token { get; set; }

        /// <summary>
        /// Reads the bearer token from the m_configuration row named ENDPOINT_EK_TOKEN. Only the
        /// first matching row is used.
        /// </summary>
        public string Login()
        {
            try
            {
                clsConexion Conexion1 = new clsConexion();
                DataTable dt = Conexion1.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'ENDPOINT_EK_TOKEN'", new MySqlParameter[0], CommandType.Text);
                var _token = dt.Rows[0];

                Token = _token["value"].ToString();
            }
            catch (Exception ex)
            {
                // "0" is both stored in Token and returned when the query fails or finds no row,
                // so later requests send "Bearer 0".
                Token = "0";
            }
            
            return Token;
        }

        /// <summary>
        /// Returns null on any exception. The body is deserialized whatever the HTTP status code
        /// is, so an error body can still produce an object with empty fields.
        /// </summary>
        public clsPedidoElektra GetOrder(string pedido)
        {
            try
            {
                var client = new RestClient("https://elektra.mysellercenter.com/sellercenter/api/v1/orders/" + pedido);
                var request = new RestRequest("", Method.GET, RestSharp.DataFormat.Json);

                request.AddHeader("Authorization", "Bearer " + Token);

                IRestResponse response = client.Execute(request);
                clsPedidoElektra _orden = JsonConvert.DeserializeObject<clsPedidoElektra>(response.Content);

                return _orden;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Copies the marketplace status into shipping_status. The row is matched by
        /// reference_order_number equal to the order's id.
        /// </summary>
        public int ActualizaEstatus(clsPedidoElektra pedido)
        {
            // The method returns 0 when pedido is null, when no row matches, or when the update
            // throws. Otherwise it returns the count from EjecutaConsulta.
            int resp = 0;
            try
            {
                clsConexion Conexion1 = new clsConexion();

                if (pedido != null)
                    resp = Conexion1.EjecutaConsulta("UPDATE sale_order_header SET shipping_status = @shipping_status WHERE reference_order_number=@reference_order_number", new MySqlParameter[]
                            {
                                new MySqlParameter("@shipping_status", pedido.status),
                                new MySqlParameter("@reference_order_number", pedido.id)
                            },
                            CommandType.Text);
            }
            catch (Exception ex)
            {
            }
            return resp;
        }

        /// <summary>
        /// Posts an invoice, carrier and tracking link for one item of an order, at most once per
        /// item. It returns the response body, an empty string when the item already has a package,
        /// and null on any failure.
        /// </summary>
        public string SendPackage(string reference_order_number, string tracking_number, string carrier_name, string combination)
        {
            string resp = string.Empty;
            try
            {
                //Se obtiene la url base donde se envia la guia
                clsConexion Conexion1 = new clsConexion();
                DataTable dtConfig = Conexion1.TraeDataTable("SELECT value FROM m_configuration WHERE name = 'ENDPOINT_EK_ORDERS';", new MySqlParameter[0], CommandType.Text);
                var guiaEndpoint = dtConfig.Rows[0]["value"];

                //Se obtiene la factura de Elektra correspondiente
                DataTable dt = Conexion1.TraeDataTable("SELECT * FROM m_elektraorderitem WHERE ek_oid = @ek_oid AND item_id = @item_id; ", new MySqlParameter[]
                        {
                            new MySqlParameter("@ek_oid", reference_order_number),
                            new MySqlParameter("@item_id", combination)
                        },
                        CommandType.Text);
                // This throws when the order has no m_elektraorderitem row for this item. The
                // outer catch then returns null and nothing is posted.
                var _pedido = dt.Rows[0];

                //Se valida el carrier
                string urlTracking = string.Empty;

                // A carrier name not listed here leaves urlTracking empty, but the package is
                // still posted with that empty link.
                switch (carrier_name)
                {
                    case "PAQUETEXPRESS":
                        urlTracking = "https://www.paquetexpress.com.mx/rastreo";
                        break;
                    case "FEDEX":
                        urlTracking = "https://www.fedex.com/es-mx/tracking.html";
                        break;
                    case "99Min":
                        urlTracking = "https://tracking.99minutos.com/search";
                        break;
                    case "iENVIOS":
                        urlTracking = "https://ienvios.mx/rastrea.html";
                        break;
                    case "ESTAFETA":
                        urlTracking = "https://www.estafeta.com/Herramientas/Rastreo";
                        break;
                    case "DHL":
                        urlTracking = "https://www.dhl.com/mx-es/home/rastreo.html";
                        break;
                    case "REDPACK":
                        urlTracking = "https://www.redpack.com.mx/es/rastreo";
                        break;
                }

                //Conteo de paquetes enviados anteriormente
                var resPsOrden = GetOrder(reference_order_number);
                // An order that could not be read is a failure, not an order without packages.
                if (resPsOrden == null)
                    return null;
                bool yaTieneGuiaDeEsteItem = false;
                int packageCount = 0;
                try
                {
                    // Packages are counted by distinct invoiceNumber, so several packages sharing
                    // one invoice count once.
                    var data = resPsOrden.packageAttachment.packages.DistinctBy(d => new { d.invoiceNumber });

                    packageCount = data == null ? 0 : data.Count();

                    if (packageCount > 0)
                    {
                        // Every package is checked, also those that share an invoice number.
                        foreach (Package p in resPsOrden.packageAttachment.packages)
                        {
                            // Any earlier package that already lists this item id blocks a second
                            // post for the same item.
                            var tieneSku = p.items.Where(i => i.id == combination);
                            if (tieneSku.Any())
                                yaTieneGuiaDeEsteItem = true;
                        }
                    }
                }
                catch (Exception ex) {
                    // If the order has no packages, it is treated as having none, and the post goes
                    // ahead as invoice number 0.
                    yaTieneGuiaDeEsteItem = false;
                    packageCount = 0;
                }
                   

                //envía guia únicamente si no se tiene una guia relacionada a este item
                if (!yaTieneGuiaDeEsteItem)
                {
                    //Se construye el endpoint
                    string endpointGuia = guiaEndpoint + reference_order_number + "/invoice";

                    var client = new RestClient(endpointGuia);
                    var request = new RestRequest("", Method.POST, RestSharp.DataFormat.Json);

                    request.AddHeader("Authorization", "Bearer " + Token);

                    // The invoice number is "inv-" + order + "-" + the count of earlier invoices.
                    // For example, order 123 with two earlier invoices gives "inv-123-2".
                    clsEnviaPaqueteElektra dataPaqueteElektra = new clsEnviaPaqueteElektra
                    {
                        courier = carrier_name,
                        invoiceNumber = "inv-" + reference_order_number + "-" + packageCount,
                        trackingNumber = tracking_number,
                        trackingUrl = urlTracking,
                        items = new List<ItemPaqueteElektra>
                        {
                            new ItemPaqueteElektra
                            {
                                // The quantity comes from the stored order item row. A non-numeric
                                // value throws and makes the method return null.
                                id = combination,
                                quantity = Int32.Parse(
                                _pedido["quantity"].ToString())
                            }
                        }
                    };

                    request.AddJsonBody(dataPaqueteElektra);


                    IRestResponse response = client.Execute(request);

                    // The body is returned whatever the HTTP status code is.
                    resp = response.Content;
                }
            }
            catch (Exception ex)
            {
                resp = null;
            }
            return resp;
        }

        public string ManipulatePdf(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                // The output file is named only by sale_order_id, and FileMode.Create overwrites
                // it, so a later label for the same order replaces an earlier one. Every
                // ManipulatePdf method below writes to this same path.
                string destinationPath = "C:\\MerchantExport\\guias\\" + sale_order_id + ".pdf";

                PdfReader originalReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

                // Algunas medidas y propiedadas necesarias para la manipulación de la hoja 
                var originalPageSize = originalReader.GetPageSizeWithRotation(1);  // 2.54 cm = 1 inch = 72 points
                var originalHeight = originalPageSize.Height;   // Medida del alto en cm a puntos
                var originalWidth = originalPageSize.Width;     // Medida del ancho en cm a puntos

                // The new sheet is 7/8 of the first page in each direction. For example, a 612 ×
                // 792 pt page gives 535.5 × 693 pt. Rotate() then swaps these to landscape.
                var pageSize = new Rectangle(((originalPageSize.Width / 8) * 7), ((originalPageSize.Height / 8) * 7));
                var newHeight = pageSize.Height;            // Nuevo alto de la hoja
                var newWidth = pageSize.Width;              // Nuevo ancho de la hoja
                var heightScaleFactor = newHeight / originalHeight; // Proporción del cambio
                var widthScaleFactor = newWidth / originalWidth;    // Proporción del cambio
                Document doc = new Document(pageSize.Rotate(), 0, 0, 0, 0);
                fileStream = new FileStream(destinationPath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);

                writer.StrictImageSequence = true;  // Algunas PC's lo necesitan, para no tener problemas de reestructuración de hoja

                doc.Open();
                // Pages are numbered from 1, and each source page becomes one page in the output.
                for (int p = 1; p <= originalReader.NumberOfPages; p++)
                {
                    doc.NewPage();   // Página de la nueva hoja 
                    var page = writer.GetImportedPage(originalReader, p);   // Contenido de la página actual

                    var image = iTextSharp.text.Image.GetInstance(page); // Para añadir contenido de es página
                    // 87 % is close to the 7/8 (87.5 %) shrink of the sheet, so the imported page
                    // fits inside the smaller sheet.
                    image.ScalePercent(87);    // Escala de centímetros a puntos grándes, aproximados
                    image.SetAbsolutePosition(0, 0);    // Posición de la página en la hoja

                    doc.Add(image); // Añadiendo la página modificada a la hoja nueva
                }
                doc.Close();
                fileStream.Close();

                return Convert.ToBase64String(System.IO.File.ReadAllBytes(destinationPath));
            }
            catch (Exception ex)
            {
                fileStream?.Close();
                // "0" is the failure marker returned by this method and the other methods that
                // have a catch.
                return "0";
            }
        }

        /// <summary>
        /// Re-lays each page onto a 10 × 20 cm portrait sheet, but only when the first page is
        /// wider than 11 cm.
        /// </summary>
        public string ManipulatePdfNew(string origenBase64, string sale_order_id)
        {
            string destinationPath = "C:\\MerchantExport\\guias\\" + sale_order_id + ".pdf";

            PdfReader originalReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

            // Algunas medidas y propiedadas necesarias para la manipulación de la hoja 
            var originalPageSize = originalReader.GetPageSize(1);  // 2.54 cm = 1 inch = 72 points
            var originalHeight = originalPageSize.Height;   // Medida del alto en cm a puntos
            var originalWidth = originalPageSize.Width;     // Medida del ancho en cm a puntos

           
            // CmAUnits(11) is about 311.8 pt. When the first page is not wider than that, the
            // label is written to destinationPath as it came.
            if (originalWidth > CmAUnits(11.0f))
            {
                // 10 × 20 cm is about 283.5 × 566.9 pt.
                var pageSize = new Rectangle((CmAUnits(10.0f)),(CmAUnits(20.0f)));
                var newHeight = pageSize.Height;            // Nuevo alto de la hoja
                var newWidth = pageSize.Width;              // Nuevo ancho de la hoja
                var heightScaleFactor = newHeight / originalHeight; // Proporción del cambio
                var widthScaleFactor = newWidth / originalWidth;    // Proporción del cambio
                Document doc = new Document(pageSize, 0, 0, 0, 0); //Orientación vertical
                FileStream fileStream = new FileStream(destinationPath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);

                writer.StrictImageSequence = true;  // Algunas PC's lo necesitan, para no tener problemas de reestructuración de hoja

                doc.Open();
                for (int p = 1; p <= originalReader.NumberOfPages; p++)
                {
                    doc.NewPage();   // Página de la nueva hoja 
                    var page = writer.GetImportedPage(originalReader, p);   // Contenido de la página actual

                    var image = iTextSharp.text.Image.GetInstance(page); // Para añadir contenido de es página
                    // A full 360° turn leaves the page upright.
                    image.RotationDegrees = 360;
                    image.ScalePercent(90);    // Escala de centímetros a puntos grándes, aproximados
                    // The negative x shifts the page 10 pt to the left, past the sheet's edge.
                    image.SetAbsolutePosition(-10, 30);    // Posición de la página en la hoja

                    doc.Add(image); // Añadiendo la página modificada a la hoja nueva
                }

                doc.Close();
                fileStream.Close();
            }
            else
            {
                System.IO.File.WriteAllBytes(destinationPath, Convert.FromBase64String(origenBase64));
            }

            return Convert.ToBase64String(System.IO.File.ReadAllBytes(destinationPath));
        }

        /// <summary>
        /// This works like ManipulatePdfNew, including the 11 cm check and writing a narrower label
        /// as it came. The only difference is the vertical offset.
        /// </summary>
        public string ManipulatePdfFedexT1(string origenBase64, string sale_order_id)
        {
            string destinationPath = "C:\\MerchantExport\\guias\\" + sale_order_id + ".pdf";

            PdfReader originalReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

            // Algunas medidas y propiedadas necesarias para la manipulación de la hoja 
            var originalPageSize = originalReader.GetPageSize(1);  // 2.54 cm = 1 inch = 72 points
            var originalHeight = originalPageSize.Height;   // Medida del alto en cm a puntos
            var originalWidth = originalPageSize.Width;     // Medida del ancho en cm a puntos


            if (originalWidth > CmAUnits(11.0f))
            {
                var pageSize = new Rectangle((CmAUnits(10.0f)), (CmAUnits(20.0f)));
                var newHeight = pageSize.Height;            // Nuevo alto de la hoja
                var newWidth = pageSize.Width;              // Nuevo ancho de la hoja
                var heightScaleFactor = newHeight / originalHeight; // Proporción del cambio
                var widthScaleFactor = newWidth / originalWidth;    // Proporción del cambio
                Document doc = new Document(pageSize, 0, 0, 0, 0); //Orientación vertical
                FileStream fileStream = new FileStream(destinationPath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);

                writer.StrictImageSequence = true;  // Algunas PC's lo necesitan, para no tener problemas de reestructuración de hoja

                doc.Open();
                for (int p = 1; p <= originalReader.NumberOfPages; p++)
                {
                    doc.NewPage();   // Página de la nueva hoja 
                    var page = writer.GetImportedPage(originalReader, p);   // Contenido de la página actual

                    var image = iTextSharp.text.Image.GetInstance(page); // Para añadir contenido de es página
                    image.ScalePercent(90);    // Escala de centímetros a puntos grándes, aproximados
                    // The −130 pt offset moves the bottom of the page below the sheet, so only its
                    // upper part shows.
                    image.SetAbsolutePosition(-10, -130);    // Posición de la página en la hoja

                    doc.Add(image); // Añadiendo la página modificada a la hoja nueva
                }

                doc.Close();
                fileStream.Close();
            }
            else
            {
                System.IO.File.WriteAllBytes(destinationPath, Convert.FromBase64String(origenBase64));
            }

            return Convert.ToBase64String(System.IO.File.ReadAllBytes(destinationPath));
        }

        /// <summary>
        /// multiguias is the number of labels expected in the service response. The pages kept depend
        /// on the pages per label, on a 20 × 10 cm landscape sheet, each rotated 90°.
        /// </summary>
        public string ManipulatePdfExpressT1(string origenBase64, string sale_order_id, int multiguias)
        {
            FileStream fileStream = null;
            try
            {
                string destinationPath = "C:\\MerchantExport\\guias\\" + sale_order_id + ".pdf";

                PdfReader originalReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

                // Algunas medidas y propiedadas necesarias para la manipulación de la hoja 
                var originalPageSize = originalReader.GetPageSize(1);  // 2.54 cm = 1 inch = 72 points
                var originalHeight = originalPageSize.Height;   // Medida del alto en cm a puntos
                var originalWidth = originalPageSize.Width;     // Medida del ancho en cm a puntos

                var pageSize = new Rectangle((CmAUnits(10.0f)), (CmAUnits(20.0f)));
                var newHeight = pageSize.Height;            // Nuevo alto de la hoja
                var newWidth = pageSize.Width;              // Nuevo ancho de la hoja
                var heightScaleFactor = newHeight / originalHeight; // Proporción del cambio
                var widthScaleFactor = newWidth / originalWidth;    // Proporción del cambio
                // Rotate() swaps the 10 × 20 cm sheet to about 566.9 × 283.5 pt landscape.
                Document doc = new Document(pageSize.Rotate(), 0, 0, 0, 0);
                fileStream = new FileStream(destinationPath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);

                writer.StrictImageSequence = true;  // Algunas PC's lo necesitan, para no tener problemas de reestructuración de hoja

                doc.Open();

                int totalPaginas = originalReader.NumberOfPages;
                int numeroGuias = 0;

                //Se determina si es una guia unica o multiples etiquetas en url del servicio
                if (multiguias > 1)
                {
                    //Hay multiples guias
                    numeroGuias = (totalPaginas / multiguias);
                }
                else
                {
                    //Es una guia unica
                    numeroGuias = totalPaginas;
                }

                // The even test comes first, so a count such as 6 keeps every second page, not
                // every third. The three-label branch is reached only for odd multiples of 3, such
                // as 3 or 9.
                if (numeroGuias % 2 == 0)
                {
                    //Para dos etiquetas por guia
                    for (int p = 1; p <= totalPaginas; p++)
                    {
                        #region pares
                        // When the count is even, only pages 2, 4, 6 and so on are kept. The odd
                        // pages are dropped.
                        if (p % 2 == 0)
                        {
                            doc.NewPage();   // Página de la nueva hoja 
                            var page = writer.GetImportedPage(originalReader, p);   // Contenido de la página actual

                            var image = iTextSharp.text.Image.GetInstance(page); // Para añadir contenido de es página
                            image.RotationDegrees = 90;
                            image.ScalePercent(90);    // Escala de centímetros a puntos grándes, aproximados
                            image.SetAbsolutePosition(60, 20);    // Posición de la página en la hoja

                            doc.Add(image); // Añadiendo la página modificada a la hoja nueva
                        }
                        #endregion
                    }
                }
                else if (numeroGuias % 3 == 0)
                {
                    //Para tres etiquetas por guia
                    for (int p = 1; p <= totalPaginas; p++)
                    {
                        #region impares
                        // When the count is an odd multiple of 3, only pages 3, 6, 9 and so on are
                        // kept.
                        if (p % 3 == 0)
                        {
                            doc.NewPage();   // Página de la nueva hoja 
                            var page = writer.GetImportedPage(originalReader, p);   // Contenido de la página actual

                            var image = iTextSharp.text.Image.GetInstance(page); // Para añadir contenido de es página
                            image.RotationDegrees = 90;
                            image.ScalePercent(90);    // Escala de centímetros a puntos grándes, aproximados
                            image.SetAbsolutePosition(60, 20);    // Posición de la página en la hoja

                            doc.Add(image); // Añadiendo la página modificada a la hoja nueva
                        }
                        #endregion
                    }
                }
                else
                {
                    //Para una etiqueta por guia
                    // When the count is neither even nor a multiple of 3 (for example 1 or 5), every
                    // page is kept.
                    for (int p = 1; p <= totalPaginas; p++)
                    {
                        doc.NewPage();   // Página de la nueva hoja 
                        var page = writer.GetImportedPage(originalReader, p);   // Contenido de la página actual

                        var image = iTextSharp.text.Image.GetInstance(page); // Para añadir contenido de es página
                        image.RotationDegrees = 90;
                        image.ScalePercent(90);    // Escala de centímetros a puntos grándes, aproximados
                        image.SetAbsolutePosition(60, 20);    // Posición de la página en la hoja

                        doc.Add(image); // Añadiendo la página modificada a la hoja nueva
                    }
                }

                doc.Close();
                fileStream.Close();

                return Convert.ToBase64String(System.IO.File.ReadAllBytes(destinationPath));
            }
            catch (Exception ex)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Only the last page of the source is placed, turned 180° and scaled to 68 %, on a
        /// landscape 20 × 10 cm sheet.
        /// </summary>
        public string ManipulatePdfPaqueteExpress(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string destinationPath = "C:\\MerchantExport\\guias\\" + sale_order_id + ".pdf";

                PdfReader originalReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

                // Algunas medidas y propiedadas necesarias para la manipulación de la hoja 
                var originalPageSize = originalReader.GetPageSize(1);  // 2.54 cm = 1 inch = 72 points
                var originalHeight = originalPageSize.Height;   // Medida del alto en cm a puntos
                var originalWidth = originalPageSize.Width;     // Medida del ancho en cm a puntos

                var pageSize = new Rectangle((CmAUnits(10.0f)), (CmAUnits(20.0f)));
                var newHeight = pageSize.Height;            // Nuevo alto de la hoja
                var newWidth = pageSize.Width;              // Nuevo ancho de la hoja
                var heightScaleFactor = newHeight / originalHeight; // Proporción del cambio
                var widthScaleFactor = newWidth / originalWidth;    // Proporción del cambio
                Document doc = new Document(pageSize.Rotate(), 0, 0, 0, 0);
                fileStream = new FileStream(destinationPath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);

                writer.StrictImageSequence = true;  // Algunas PC's lo necesitan, para no tener problemas de reestructuración de hoja

                doc.Open();

                int totalPaginas = originalReader.NumberOfPages;

                for (int p = 1; p <= totalPaginas; p++)
                {
                    #region pares
                    // Every earlier page is skipped. A one-page PDF keeps its only page.
                    if (p == totalPaginas)
                    {
                        doc.NewPage();   // Página de la nueva hoja 
                        var page = writer.GetImportedPage(originalReader, p);   // Contenido de la página actual

                        var image = iTextSharp.text.Image.GetInstance(page); // Para añadir contenido de es página
                        image.RotationDegrees = 180;
                        image.ScalePercent(68);    // Escala de centímetros a puntos grándes, aproximados
                        image.SetAbsolutePosition(60, -28);    // Posición de la página en la hoja

                        doc.Add(image); // Añadiendo la página modificada a la hoja nueva
                    }
                    #endregion
                }
                doc.Close();
                fileStream.Close();

                return Convert.ToBase64String(System.IO.File.ReadAllBytes(destinationPath));
            }
            catch (Exception ex)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Both branches write a portrait 10 × 20 cm sheet at the same offset. The only difference
        /// is the scale: 80 % when the first page is wider than 10 cm (about 283.5 pt), and 50 %
        /// otherwise.
        /// </summary>
        public string ManipulatePdfUPST1(string origenBase64, string sale_order_id)
        {
            string destinationPath = "C:\\MerchantExport\\guias\\" + sale_order_id + ".pdf";

            PdfReader originalReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

            // Algunas medidas y propiedadas necesarias para la manipulación de la hoja 
            var originalPageSize = originalReader.GetPageSize(1);  // 2.54 cm = 1 inch = 72 points
            var originalHeight = originalPageSize.Height;   // Medida del alto en cm a puntos
            var originalWidth = originalPageSize.Width;     // Medida del ancho en cm a puntos


            // The threshold here is 10 cm, not the 11 cm used by ManipulatePdfNew and
            // ManipulatePdfFedexT1.
            if (originalWidth > CmAUnits(10.0f))
            {
                var pageSize = new Rectangle((CmAUnits(10.0f)), (CmAUnits(20.0f)));
                var newHeight = pageSize.Height;            // Nuevo alto de la hoja
                var newWidth = pageSize.Width;              // Nuevo ancho de la hoja
                var heightScaleFactor = newHeight / originalHeight; // Proporción del cambio
                var widthScaleFactor = newWidth / originalWidth;    // Proporción del cambio
                Document doc = new Document(pageSize, 0, 0, 0, 0); //Orientación vertical
                FileStream fileStream = new FileStream(destinationPath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);

                writer.StrictImageSequence = true;  // Algunas PC's lo necesitan, para no tener problemas de reestructuración de hoja

                doc.Open();
                for (int p = 1; p <= originalReader.NumberOfPages; p++)
                {
                    doc.NewPage();   // Página de la nueva hoja 
                    var page = writer.GetImportedPage(originalReader, p);   // Contenido de la página actual

                    var image = iTextSharp.text.Image.GetInstance(page); // Para añadir contenido de es página
                    image.ScalePercent(80);    // Escala de centímetros a puntos grándes, aproximados
                    image.SetAbsolutePosition(0, 100);    // Posición de la página en la hoja
                    doc.Add(image); // Añadiendo la página modificada a la hoja nueva
                }

                doc.Close();
                fileStream.Close();
            }
            else
            {
                var pageSize = new Rectangle((CmAUnits(10.0f)), (CmAUnits(20.0f)));
                var newHeight = pageSize.Height;            // Nuevo alto de la hoja
                var newWidth = pageSize.Width;              // Nuevo ancho de la hoja
                var heightScaleFactor = newHeight / originalHeight; // Proporción del cambio
                var widthScaleFactor = newWidth / originalWidth;    // Proporción del cambio
                Document doc = new Document(pageSize, 0, 0, 0, 0); //Orientación vertical
                FileStream fileStream = new FileStream(destinationPath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);

                writer.StrictImageSequence = true;  // Algunas PC's lo necesitan, para no tener problemas de reestructuración de hoja

                doc.Open();
                for (int p = 1; p <= originalReader.NumberOfPages; p++)
                {
                    doc.NewPage();   // Página de la nueva hoja 
                    var page = writer.GetImportedPage(originalReader, p);   // Contenido de la página actual

                    var image = iTextSharp.text.Image.GetInstance(page); // Para añadir contenido de es página
                    image.ScalePercent(50);    // Escala de centímetros a puntos grándes, aproximados
                    image.SetAbsolutePosition(0, 100);    // Posición de la página en la hoja

                    doc.Add(image); // Añadiendo la página modificada a la hoja nueva
                }

                doc.Close();
                fileStream.Close();
            }

            return Convert.ToBase64String(System.IO.File.ReadAllBytes(destinationPath));
        }

        /// <summary>
        /// Converts centimetres to PDF points, with 72 pt per inch and 2.54 cm per inch. For
        /// example, 10 cm gives (10 / 2.54) × 72 ≈ 283.46 pt.
        /// </summary>
        private float CmAUnits(float cm)
        {
            return (cm / 2.54f) * 72.0f;
        }

        /// <summary>
        /// There is no size check here: every page is scaled to 95 % and shifted 40 pt to the left
        /// on a portrait 10 × 20 cm sheet.
        /// </summary>
        public string ManipulatePdfEstafeta(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string destinationPath = "C:\\MerchantExport\\guias\\" + sale_order_id + ".pdf";

                PdfReader originalReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

                // Algunas medidas y propiedadas necesarias para la manipulación de la hoja 
                var pageSize = new Rectangle((CmAUnits(10.0f)), (CmAUnits(20.0f)));
                Document doc = new Document(pageSize, 0, 0, 0, 0); //Orientación vertical
                fileStream = new FileStream(destinationPath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);

                writer.StrictImageSequence = true;  // Algunas PC's lo necesitan, para no tener problemas de reestructuración de hoja

                doc.Open();
                for (int p = 1; p <= originalReader.NumberOfPages; p++)
                {
                    doc.NewPage();   // Página de la nueva hoja 
                    var page = writer.GetImportedPage(originalReader, p);   // Contenido de la página actual

                    var image = iTextSharp.text.Image.GetInstance(page); // Para añadir contenido de es página
                    image.ScalePercent(95);    // Escala de centímetros a puntos grándes, aproximados
                    image.SetAbsolutePosition(-40, 0);    // Posición de la página en la hoja
                    doc.Add(image); // Añadiendo la página modificada a la hoja nueva
                }

                doc.Close();
                fileStream.Close();

                return Convert.ToBase64String(System.IO.File.ReadAllBytes(destinationPath));
            }
            catch (Exception ex)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// This is like ManipulatePdfEstafeta, but each page is turned 270° and scaled to 90 %.
        /// </summary>
        public string ManipulatePdfEstafetaEC(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string destinationPath = "C:\\MerchantExport\\guias\\" + sale_order_id + ".pdf";

                PdfReader originalReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

                // Algunas medidas y propiedadas necesarias para la manipulación de la hoja 
                var pageSize = new Rectangle((CmAUnits(10.0f)), (CmAUnits(20.0f)));
                Document doc = new Document(pageSize, 0, 0, 0, 0); //Orientación vertical
                fileStream = new FileStream(destinationPath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);

                writer.StrictImageSequence = true;  // Algunas PC's lo necesitan, para no tener problemas de reestructuración de hoja

                doc.Open();
                for (int p = 1; p <= originalReader.NumberOfPages; p++)
                {
                    doc.NewPage();   // Página de la nueva hoja 
                    var page = writer.GetImportedPage(originalReader, p);   // Contenido de la página actual

                    var image = iTextSharp.text.Image.GetInstance(page); // Para añadir contenido de es página
                    image.RotationDegrees = 270;
                    image.ScalePercent(90);    // Escala de centímetros a puntos grándes, aproximados
                    image.SetAbsolutePosition(-20, 10);    // Posición de la página en la hoja
                    doc.Add(image); // Añadiendo la página modificada a la hoja nueva
                }

                doc.Close();
                fileStream.Close();

                return Convert.ToBase64String(System.IO.File.ReadAllBytes(destinationPath));
            }
            catch (Exception ex)
            {
                fileStream?.Close();
                return "0";
            }
        }

        /// <summary>
        /// Every page is placed at 102 %, slightly enlarged, and raised 100 pt on a portrait 10 ×
        /// 20 cm sheet.
        /// </summary>
        public string ManipulatePdfTreGuerras(string origenBase64, string sale_order_id)
        {
            FileStream fileStream = null;
            try
            {
                string destinationPath = "C:\\MerchantExport\\guias\\" + sale_order_id + ".pdf";

                PdfReader originalReader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

                // Algunas medidas y propiedadas necesarias para la manipulación de la hoja 
                var pageSize = new Rectangle((CmAUnits(10.0f)), (CmAUnits(20.0f)));
                Document doc = new Document(pageSize, 0, 0, 0, 0); //Orientación vertical
                fileStream = new FileStream(destinationPath, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, fileStream);

                writer.StrictImageSequence = true;  // Algunas PC's lo necesitan, para no tener problemas de reestructuración de hoja

                doc.Open();
                for (int p = 1; p <= originalReader.NumberOfPages; p++)
                {
                    doc.NewPage();   // Página de la nueva hoja 
                    var page = writer.GetImportedPage(originalReader, p);   // Contenido de la página actual


                    var image = iTextSharp.text.Image.GetInstance(page); // Para añadir contenido de es página
                    image.ScalePercent(102);    // Escala de centímetros a puntos grándes, aproximados
                    image.SetAbsolutePosition(0, 100);    // Posición de la página en la hoja
                    doc.Add(image); // Añadiendo la página modificada a la hoja nueva
                }

                doc.Close();
                fileStream.Close();

                return Convert.ToBase64String(System.IO.File.ReadAllBytes(destinationPath));
            }
            catch (Exception ex)
            {
                fileStream?.Close();
                return "0";
            }
        }
    }

    public class Direccion
    {
        public string cp { get; set; }
        public string colonia { get; set; }
        public string calle { get; set; }
        public string num_int { get; set; }
        public string num_ext { get; set; }
        public string comentarios { get; set; }
    }

    public class Destinatario
    {
        public string nombre_completo { get; set; }
        public string celular { get; set; }
        public string correo { get; set; }
        public Direccion direccion { get; set; }
    }

    public class clsEnviaIEnvios
    {
        public int folio { get; set; }
        public Destinatario destinatario { get; set; }
    }

    public class ItemPaqueteElektra
    {
        public string id { get; set; }
        public int quantity { get; set; }
    }

    public class clsEnviaPaqueteElektra
    {
        public string courier { get; set; }
        public string invoiceNumber { get; set; }
        public List<ItemPaqueteElektra> items { get; set; }
        public string trackingNumber { get; set; }
        public string trackingUrl { get; set; }
    }


    public class Guias
    {
        public string tipo_documento { get; set; }
        public string base64 { get; set; }
    }

    public class OrdenCompra
    {
        public string tipo_documento { get; set; }
        public string base64 { get; set; }
    }

    public class clsGuiaClaro
    {
        public Guias guia { get; set; }
        public OrdenCompra orden_compra { get; set; }
        public string estatus { get; set; }
        public string mensaje { get; set; }
        public string versionConfig { get; set; }
        public string versionAPP { get; set; }
        public string tagManagerID { get; set; }
        public string tagManagerIDCS { get; set; }
        public bool visibleMenuCV { get; set; }
    }

    public class Medida
    {
        public string pieza { get; set; }
        public string alto { get; set; }
        public string ancho { get; set; }
        public string largo { get; set; }
        public string peso { get; set; }
        public string cantidad { get; set; }
    }

    public class ProductoIEnvios
    {
        public string producto { get; set; }
        public string sku { get; set; }
        public List<Medida> medidas { get; set; }
    }

    public class clsIEnvios
    {
        public string cp_origen { get; set; }
        public string cp_destino { get; set; }
        public string clave { get; set; }
        public List<ProductoIEnvios> productos { get; set; }
    }

    public class Cotizacion
    {
        public bool respuesta { get; set; }
        public string error { get; set; }
        public string servicio { get; set; }
        public int folio { get; set; }
        public string destino { get; set; }
        public string cp_destino { get; set; }
        public string tarifa { get; set; }
        public string tarifa_string { get; set; }
        public List<ProductoIEnvios> productos { get; set; }
    }

    public class clsRespuestaIEnvios
    {
        public List<Cotizacion> cotizacion { get; set; }
    }

}
