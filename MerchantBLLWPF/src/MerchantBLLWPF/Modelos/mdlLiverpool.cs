/*
 * Talks to two marketplace order APIs and reshapes shipping labels for one sale order at a time.
 * The Confirm* methods send a PUT with a tracking number or a ship event and log every attempt in
 * pcg_request through clsConexion. The label-download methods (GetLabel*, GetLabelCoppel,
 * CreateLabelZPLBigTicket) fetch an order's document zip, write the chosen PDF to the per-order
 * file under C:\MerchantExport\guias and return it as base64. The ManipulatePdf* methods take such
 * base64, redraw its pages onto a 10×20 cm sheet with iTextSharp and return the rewritten file.
 * ConfirmacionShippingLavelLP sends a finished label with order, product and warehouse data to an
 * endpoint read from m_configuration. The class keeps no fields, so the only state shared between
 * calls is that per-order file, which each step overwrites; the code itself enforces no call
 * order.
 */
using MerchantBLLWPF.Properties;
using iTextSharp.text;
using iTextSharp.text.pdf;
using MySqlConnector;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace MerchantBLLWPF.Modelos
{
    /// <summary>
    /// Wraps the two marketplace order APIs (Liverpool and Coppel) and the label-reshaping steps.
    /// Every PDF method writes to C:\MerchantExport\guias\&lt;sale_order_id&gt;.pdf, so later calls
    /// for the same sale order overwrite earlier output.
    /// </summary>
    public class mdlLiverpool
    {
        /// <summary>
        /// Posts a tracking number to the Liverpool order. The carrier name picks the carrier code,
        /// name and URL sent. dtalmacen is accepted but never read. Returns true whenever the HTTP
        /// call completes, whatever status the marketplace answers; the answer body is only logged
        /// in pcg_request, so callers must read the log to learn about a rejection.
        /// </summary>
        public bool ConfirmShippingGuiasPropias(string reference_order_number, System.Data.DataTable dtalmacen, string tracking_number, string carrier_name, string sale_order_id)
        {
            // The class has no fields, so each call builds its own clsConexion. Here it is used
            // only to write the pcg_request log rows, one per attempt, whether the PUT completes
            // or throws.
            clsConexion objConexion = new clsConexion();
            // "BigTicket" is reported as the store's own carrier with the radar tracking page. Any
            // carrier other than BigTicket or DHL is sent under its own name but always with the
            // FedEx URL.
            if(carrier_name == "BigTicket")
            {
                // The anonymous object's property names become the JSON keys of the PUT body. The
                // same object is serialized again with Json.NET for the request_str column, so the
                // log shows the carrier fields that were sent.
                var tracking = new
                {
                    carrier_code = "Liver",
                    carrier_name = "Liverpool",
                    carrier_url = "https://api.seller-portal.example/dashboard/go/radar.php",
                    tracking_number = tracking_number
                };
                // The try spans the trim, the HTTP call and the success log insert. If that insert
                // throws after the PUT went out, the catch writes a second row with the exception
                // text, and the method returns false although the marketplace already received the
                // tracking.
                try
                {
                    // A 14-character reference loses its last two characters (14 → 12) before it
                    // goes into the URL. Any other length is sent unchanged. A null reference
                    // throws inside the try and is logged with ex.Message.
                    if (reference_order_number.Length == 14)
                    {
                        // Worked case: a 14-character reference such as 12345678901234 becomes
                        // 123456789012. A 13- or 15-character reference is used whole.
                        reference_order_number = reference_order_number.Substring(0, reference_order_number.Length - 2);
                    }

                    // The reference is concatenated into the path without escaping, so it is
                    // expected to hold only characters that are legal in a URL path segment.
                    var client = new RestClient("https://liverpool-prod.mirakl.net/api/orders/" + reference_order_number + "/tracking");
                    // An empty resource makes the client's base URL the whole target.
                    // DataFormat.Json tells RestSharp to serialize the body added below as JSON.
                    var request = new RestRequest("", Method.PUT, DataFormat.Json);
                    // The key travels in the Authorization header with no scheme prefix such as
                    // Bearer.
                    request.AddHeader("Authorization", "YOUR_LIVERPOOL_API_KEY");
                    request.AddJsonBody(tracking);

                    // RestSharp's Execute returns a non-success HTTP status inside the response
                    // instead of throwing. A rejected tracking therefore still reaches the insert
                    // below, and response.Content then holds the error body.
                    IRestResponse response = client.Execute(request);

                    // The log row stores the trimmed reference as purchase_order_id, not the
                    // caller's original value.
                    objConexion.EjecutaConsulta(
                    "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                    " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                    new MySqlParameter[] {
                        new MySqlParameter("@request_str", JsonConvert.SerializeObject(tracking)),
                        new MySqlParameter("@response_str", response.Content),
                        new MySqlParameter("@purchase_order_id", reference_order_number),
                        new MySqlParameter("@sale_order_id", sale_order_id),
                        new MySqlParameter("@date_created", DateTime.Now),
                        new MySqlParameter("@source", "LiverPool")
                    },
                CommandType.Text);

                    // true here only means the PUT completed and its log row was stored.
                    return true;
                }
                catch (Exception ex)
                {
                    // Network and serialization exceptions end up here. If this insert throws as
                    // well, the exception leaves the method and no false is returned.
                    objConexion.EjecutaConsulta(
                      "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                      " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                      new MySqlParameter[] {
                        new MySqlParameter("@request_str", JsonConvert.SerializeObject(tracking)),
                        new MySqlParameter("@response_str", ex.Message),
                        new MySqlParameter("@purchase_order_id", reference_order_number),
                        new MySqlParameter("@sale_order_id", sale_order_id),
                        new MySqlParameter("@date_created", DateTime.Now),
                        new MySqlParameter("@source", "LiverPool")
                      },
                  CommandType.Text);

                    // false is reached only through an exception, for example a null
                    // reference_order_number failing at .Length. An HTTP error status never gets
                    // here.
                    return false;
                }
            }
            else if (carrier_name == "DHL")
            {
                // The comparison with "DHL" is exact and case-sensitive. "dhl" or "Dhl" skips this
                // branch and goes to the fallback, which sends the fixed fallback URL and the
                // lowercase value as carrier_code. The label download methods, by contrast,
                // compare the carrier while ignoring case.
                var tracking = new
                {
                    carrier_code = "DHL",
                    carrier_name = "DHL",
                    carrier_url = "https://www.dhl.com/mx-es/home.html",
                    tracking_number = tracking_number
                };
                // Same trim, PUT and logging sequence as the BigTicket branch; only the tracking
                // object differs. A change to the endpoint or to the log insert has to be made in
                // all three branches.
                try
                {
                    if (reference_order_number.Length == 14)
                    {
                        reference_order_number = reference_order_number.Substring(0, reference_order_number.Length - 2);
                    }

                    var client = new RestClient("https://liverpool-prod.mirakl.net/api/orders/" + reference_order_number + "/tracking");
                    var request = new RestRequest("", Method.PUT, DataFormat.Json);
                    request.AddHeader("Authorization", "YOUR_LIVERPOOL_API_KEY");
                    request.AddJsonBody(tracking);

                    IRestResponse response = client.Execute(request);

                    // The log row is written after the call returns, so its date_created marks the
                    // end of the exchange, not its start.
                    objConexion.EjecutaConsulta(
                    "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                    " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                    new MySqlParameter[] {
                        new MySqlParameter("@request_str", JsonConvert.SerializeObject(tracking)),
                        new MySqlParameter("@response_str", response.Content),
                        new MySqlParameter("@purchase_order_id", reference_order_number),
                        new MySqlParameter("@sale_order_id", sale_order_id),
                        new MySqlParameter("@date_created", DateTime.Now),
                        new MySqlParameter("@source", "LiverPool")
                    },
                CommandType.Text);

                    return true;
                }
                catch (Exception ex)
                {
                    objConexion.EjecutaConsulta(
                      "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                      " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                      new MySqlParameter[] {
                        new MySqlParameter("@request_str", JsonConvert.SerializeObject(tracking)),
                        new MySqlParameter("@response_str", ex.Message),
                        new MySqlParameter("@purchase_order_id", reference_order_number),
                        new MySqlParameter("@sale_order_id", sale_order_id),
                        new MySqlParameter("@date_created", DateTime.Now),
                        new MySqlParameter("@source", "LiverPool")
                      },
                  CommandType.Text);

                    return false;
                }
            }
            else
            {
                // The fallback branch copies carrier_name into both code and name, so the value
                // must be a carrier code the marketplace accepts.
                var tracking = new
                {
                    carrier_code = carrier_name,
                    carrier_name = carrier_name,
                    carrier_url = "https://www.fedex.com/es-mx/home.html",
                    tracking_number = tracking_number
                };
                // Example: carrier_name "CarrierX" yields carrier_code and carrier_name both
                // "CarrierX" with the fallback URL. A null carrier_name also lands in this branch,
                // because neither equality test throws on null.
                try
                {
                    if (reference_order_number.Length == 14)
                    {
                        reference_order_number = reference_order_number.Substring(0, reference_order_number.Length - 2);
                    }

                    var client = new RestClient("https://liverpool-prod.mirakl.net/api/orders/" + reference_order_number + "/tracking");
                    var request = new RestRequest("", Method.PUT, DataFormat.Json);
                    request.AddHeader("Authorization", "YOUR_LIVERPOOL_API_KEY");
                    request.AddJsonBody(tracking);

                    IRestResponse response = client.Execute(request);

                    objConexion.EjecutaConsulta(
                    "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                    " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                    new MySqlParameter[] {
                        new MySqlParameter("@request_str", JsonConvert.SerializeObject(tracking)),
                        new MySqlParameter("@response_str", response.Content),
                        new MySqlParameter("@purchase_order_id", reference_order_number),
                        new MySqlParameter("@sale_order_id", sale_order_id),
                        new MySqlParameter("@date_created", DateTime.Now),
                        new MySqlParameter("@source", "LiverPool")
                    },
                CommandType.Text);

                    // As in the other branches, true does not depend on the marketplace
                    // recognising the carrier code that was sent.
                    return true;
                }
                catch (Exception ex)
                {
                    objConexion.EjecutaConsulta(
                      "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                      " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                      new MySqlParameter[] {
                        new MySqlParameter("@request_str", JsonConvert.SerializeObject(tracking)),
                        new MySqlParameter("@response_str", ex.Message),
                        new MySqlParameter("@purchase_order_id", reference_order_number),
                        new MySqlParameter("@sale_order_id", sale_order_id),
                        new MySqlParameter("@date_created", DateTime.Now),
                        new MySqlParameter("@source", "LiverPool")
                      },
                  CommandType.Text);

                    return false;
                }
            }
        }


        /// <summary>
        /// Same behaviour as ConfirmShippingGuiasPropias, without the warehouse table. Keep the two
        /// in step if the carrier mapping changes.
        /// </summary>
        public bool ConfirmShippingTrackingNumberLP(string reference_order_number, string tracking_number, string carrier_name, string sale_order_id)
        {
            // Apart from the missing warehouse table, each branch here builds the same body and
            // log rows as ConfirmShippingGuiasPropias. Rows carry source "LiverPool", the spelling
            // that queries on pcg_request must use for these calls.
            clsConexion objConexion = new clsConexion();
            // The three tests are exclusive. Any string other than the two exact names, including
            // an empty one, takes the last branch.
            if (carrier_name == "BigTicket")
            {
                var tracking = new
                {
                    carrier_code = "Liver",
                    carrier_name = "Liverpool",
                    carrier_url = "https://api.seller-portal.example/dashboard/go/radar.php",
                    tracking_number = tracking_number
                };
                try
                {
                    // The trim changes the parameter itself, so after this line both the URL and
                    // the logged purchase_order_id use the 12-character form.
                    if (reference_order_number.Length == 14)
                    {
                        reference_order_number = reference_order_number.Substring(0, reference_order_number.Length - 2);
                    }

                    var client = new RestClient("https://liverpool-prod.mirakl.net/api/orders/" + reference_order_number + "/tracking");
                    var request = new RestRequest("", Method.PUT, DataFormat.Json);
                    request.AddHeader("Authorization", "YOUR_LIVERPOOL_API_KEY");
                    request.AddJsonBody(tracking);

                    // Execute is synchronous, so the calling thread waits for the marketplace's
                    // answer before the log row is written.
                    IRestResponse response = client.Execute(request);

                    objConexion.EjecutaConsulta(
                    "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                    " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                    new MySqlParameter[] {
                        new MySqlParameter("@request_str", JsonConvert.SerializeObject(tracking)),
                        new MySqlParameter("@response_str", response.Content),
                        new MySqlParameter("@purchase_order_id", reference_order_number),
                        new MySqlParameter("@sale_order_id", sale_order_id),
                        new MySqlParameter("@date_created", DateTime.Now),
                        new MySqlParameter("@source", "LiverPool")
                    },
                CommandType.Text);

                    return true;
                }
                catch (Exception ex)
                {
                    objConexion.EjecutaConsulta(
                      "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                      " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                      new MySqlParameter[] {
                        new MySqlParameter("@request_str", JsonConvert.SerializeObject(tracking)),
                        new MySqlParameter("@response_str", ex.Message),
                        new MySqlParameter("@purchase_order_id", reference_order_number),
                        new MySqlParameter("@sale_order_id", sale_order_id),
                        new MySqlParameter("@date_created", DateTime.Now),
                        new MySqlParameter("@source", "LiverPool")
                      },
                  CommandType.Text);

                    return false;
                }
            }
            else if (carrier_name=="DHL")
            {
                // Same exact-case "DHL" test as ConfirmShippingGuiasPropias. Keep the two mappings
                // identical if a carrier is added.
                var tracking = new
                {
                    carrier_code = "DHL",
                    carrier_name = "DHL",
                    carrier_url ="https://www.dhl.com/mx-es/home.html",
                    tracking_number = tracking_number
                };
                try
                {
                    if (reference_order_number.Length == 14)
                    {
                        reference_order_number = reference_order_number.Substring(0, reference_order_number.Length - 2);
                    }

                    var client = new RestClient("https://liverpool-prod.mirakl.net/api/orders/" + reference_order_number + "/tracking");
                    var request = new RestRequest("", Method.PUT, DataFormat.Json);
                    request.AddHeader("Authorization", "YOUR_LIVERPOOL_API_KEY");
                    request.AddJsonBody(tracking);

                    IRestResponse response = client.Execute(request);

                    objConexion.EjecutaConsulta(
                    "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                    " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                    new MySqlParameter[] {
                        new MySqlParameter("@request_str", JsonConvert.SerializeObject(tracking)),
                        new MySqlParameter("@response_str", response.Content),
                        new MySqlParameter("@purchase_order_id", reference_order_number),
                        new MySqlParameter("@sale_order_id", sale_order_id),
                        new MySqlParameter("@date_created", DateTime.Now),
                        new MySqlParameter("@source", "LiverPool")
                    },
                CommandType.Text);

                    return true;
                }
                catch (Exception ex)
                {
                    objConexion.EjecutaConsulta(
                      "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                      " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                      new MySqlParameter[] {
                        new MySqlParameter("@request_str", JsonConvert.SerializeObject(tracking)),
                        new MySqlParameter("@response_str", ex.Message),
                        new MySqlParameter("@purchase_order_id", reference_order_number),
                        new MySqlParameter("@sale_order_id", sale_order_id),
                        new MySqlParameter("@date_created", DateTime.Now),
                        new MySqlParameter("@source", "LiverPool")
                      },
                  CommandType.Text);

                    return false;
                }
            }
            else
            {
                // The fallback sends the caller's carrier_name as both code and name; only the URL
                // is fixed.
                var tracking = new
                {
                    carrier_code = carrier_name,
                    carrier_name = carrier_name,
                    carrier_url = "https://www.fedex.com/es-mx/home.html",
                    tracking_number = tracking_number
                };
                try
                {
                    if (reference_order_number.Length == 14)
                    {
                        reference_order_number = reference_order_number.Substring(0, reference_order_number.Length - 2);
                    }

                    var client = new RestClient("https://liverpool-prod.mirakl.net/api/orders/" + reference_order_number + "/tracking");
                    var request = new RestRequest("", Method.PUT, DataFormat.Json);
                    request.AddHeader("Authorization", "YOUR_LIVERPOOL_API_KEY");
                    request.AddJsonBody(tracking);

                    IRestResponse response = client.Execute(request);

                    objConexion.EjecutaConsulta(
                    "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                    " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                    new MySqlParameter[] {
                        new MySqlParameter("@request_str", JsonConvert.SerializeObject(tracking)),
                        new MySqlParameter("@response_str", response.Content),
                        new MySqlParameter("@purchase_order_id", reference_order_number),
                        new MySqlParameter("@sale_order_id", sale_order_id),
                        new MySqlParameter("@date_created", DateTime.Now),
                        new MySqlParameter("@source", "LiverPool")
                    },
                CommandType.Text);

                    return true;
                }
                catch (Exception ex)
                {
                    objConexion.EjecutaConsulta(
                      "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                      " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                      new MySqlParameter[] {
                        new MySqlParameter("@request_str", JsonConvert.SerializeObject(tracking)),
                        new MySqlParameter("@response_str", ex.Message),
                        new MySqlParameter("@purchase_order_id", reference_order_number),
                        new MySqlParameter("@sale_order_id", sale_order_id),
                        new MySqlParameter("@date_created", DateTime.Now),
                        new MySqlParameter("@source", "LiverPool")
                      },
                  CommandType.Text);

                    return false;
                }
            }
        }
        /// <summary>
        /// Coppel tracking is always reported as FedEx, whatever carrier actually shipped. Returns
        /// true on any completed HTTP call; the response body goes only to the log.
        /// </summary>
        public bool ConfirmShippingTrackingNumberCoppel(string reference_order_number, string tracking_number, string sale_order_id)
        {
            // This marketplace has only one carrier mapping, so the method takes no carrier
            // parameter.
            clsConexion objConexion = new clsConexion();
            // carrier_code is lowercase while carrier_name is uppercase. Both are sent exactly as
            // written.
            var tracking = new
            {
                carrier_code = "fedex",
                carrier_name = "FEDEX",
                carrier_url = "https://www.fedex.com/es-mx/home.html",
                tracking_number = tracking_number
            };
            try
            {
                // Same 14→12 trim as for the other marketplace, applied before the host-specific
                // URL is built.
                if(reference_order_number.Length==14)
                {
                    reference_order_number = reference_order_number.Substring(0, reference_order_number.Length - 2);
                }


                // The host and key differ from the other marketplace's, but the path shape
                // /api/orders/{id}/tracking is the same.
                var client = new RestClient("https://coppel.mirakl.net/api/orders/" + reference_order_number + "/tracking");
                var request = new RestRequest("", Method.PUT, DataFormat.Json);
                request.AddHeader("Authorization", "YOUR_COPPEL_API_KEY");
                request.AddJsonBody(tracking);

                IRestResponse response = client.Execute(request);

                // Rows from this method carry source "Coppel", which tells them apart from the
                // "LiverPool" rows in pcg_request.
                objConexion.EjecutaConsulta(
                "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                new MySqlParameter[] {
                    new MySqlParameter("@request_str", JsonConvert.SerializeObject(tracking)),
                    new MySqlParameter("@response_str", response.Content),
                    new MySqlParameter("@purchase_order_id", reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created", DateTime.Now),
                    new MySqlParameter("@source", "Coppel")
                },
            CommandType.Text);

                return true;
            }
            catch(Exception ex)
            {
                objConexion.EjecutaConsulta(
                  "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                  " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                  new MySqlParameter[] {
                    new MySqlParameter("@request_str", JsonConvert.SerializeObject(tracking)),
                    new MySqlParameter("@response_str", ex.Message),
                    new MySqlParameter("@purchase_order_id", reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created", DateTime.Now),
                    new MySqlParameter("@source", "Coppel")
                  },
              CommandType.Text);

                return false;
            }
        }

        /// <summary>
        /// Marks the Coppel order as shipped with a PUT that has no body. url stays empty here, so
        /// the log row's request_str is blank for Coppel. The result means "call completed", not
        /// "accepted".
        /// </summary>
        public bool ConfirmShippingCoppel(string reference_order_number, string sale_order_id)
        {
            clsConexion objConexion = new clsConexion();

            // Declared before the try so that both log inserts can read it.
            string url = string.Empty;
            try
            {
                if(reference_order_number.Length==14)
                {
                    reference_order_number = reference_order_number.Substring(0, reference_order_number.Length - 2);
                }

                // The trimmed reference is the only input the endpoint receives: the path carries
                // it and the request has no body.
                var client = new RestClient("https://coppel.mirakl.net/api/orders/" + reference_order_number + "/ship");
                // DataFormat.Json does not change the payload, since nothing is added to the body.
                // The PUT goes out empty, with only the Authorization header.
                var request = new RestRequest("", Method.PUT, DataFormat.Json);
                request.AddHeader("Authorization", "YOUR_COPPEL_API_KEY");

                IRestResponse response = client.Execute(request);

                objConexion.EjecutaConsulta(
                "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                new MySqlParameter[] {
                    new MySqlParameter("@request_str", url),
                    new MySqlParameter("@response_str", response.Content),
                    new MySqlParameter("@purchase_order_id", reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created", DateTime.Now),
                    new MySqlParameter("@source", "Coppel")
                },
            CommandType.Text);

                return true;
            }
            catch (Exception ex)
            {
                objConexion.EjecutaConsulta(
                  "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                  " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                  new MySqlParameter[] {
                    new MySqlParameter("@request_str", url),
                    new MySqlParameter("@response_str", ex.Message),
                    new MySqlParameter("@purchase_order_id", reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created", DateTime.Now),
                    new MySqlParameter("@source", "Coppel")
                  },
              CommandType.Text);

                return false;
            }
        }

        /// <summary>
        /// Liverpool counterpart of ConfirmShippingCoppel. Here url is filled before the call, so
        /// both the success log and the failure log record the endpoint, unless trimming threw
        /// first.
        /// </summary>
        public bool ConfirmShippingLP(string reference_order_number, string sale_order_id)
        {
            clsConexion objConexion = new clsConexion();

            string url = string.Empty;
            try
            {
                if (reference_order_number.Length == 14)
                {
                    reference_order_number = reference_order_number.Substring(0, reference_order_number.Length - 2);
                }

                // Because url is assigned after the trim, the logged request_str shows the
                // 12-character form, e.g. a path ending in /orders/123456789012/ship for a
                // 14-character input.
                url = @"https://liverpool-prod.mirakl.net/api/orders/" + reference_order_number + "/ship";

                // The full URL goes into the client and the request resource stays empty, the same
                // pattern as the other calls.
                var client = new RestClient(url);
                var request = new RestRequest("", Method.PUT, DataFormat.Json);
                request.AddHeader("Authorization", "YOUR_LIVERPOOL_API_KEY");

                IRestResponse response = client.Execute(request);

                objConexion.EjecutaConsulta(
                "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                new MySqlParameter[] {
                    new MySqlParameter("@request_str", url),
                    new MySqlParameter("@response_str", response.Content),
                    new MySqlParameter("@purchase_order_id", reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created", DateTime.Now),
                    new MySqlParameter("@source", "LiverPool")
                },
            CommandType.Text);

                return true;
            }
            catch (Exception ex)
            {
                objConexion.EjecutaConsulta(
                  "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                  " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                  new MySqlParameter[] {
                    new MySqlParameter("@request_str", url),
                    new MySqlParameter("@response_str", ex.Message),
                    new MySqlParameter("@purchase_order_id", reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created", DateTime.Now),
                    new MySqlParameter("@source", "LiverPool")
                  },
              CommandType.Text);

                return false;
            }
        }

        /// <summary>
        /// Copies each page of the base64 PDF at 100% scale onto a 10×20 cm page (about 283.5 ×
        /// 566.9 pt), shifted 30 pt left. Returns the new file as base64, or "0" on any failure,
        /// including bad base64 or a locked output file.
        /// </summary>
        public string ManipulatePdfEstafeta(string origenBase64,string sale_order_id)
        {
            // Every exception, from base64 decoding to file access, is caught and turned into "0".
            // Callers must test for that sentinel before decoding the result.
            try
            {
                // This is the same per-order file that the download methods write, so the reshaped
                // label replaces the downloaded one.
                string outputFileName = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                // Convert.FromBase64String throws FormatException on text that is not valid
                // base64, and the catch turns that into "0".
                var reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                // Through CmAUnits, 10 × 20 cm works out to about 283.46 × 566.93 pt, a portrait
                // roll label.
                Rectangle pageSize = new Rectangle(CmAUnits(10.00F), CmAUnits(20.00F));
                // Zero margins let the absolute positions below count from the page's bottom-left
                // corner.
                var doc = new iTextSharp.text.Document(pageSize, 0, 0, 0, 0);
                // FileMode.Create truncates any existing file at the path. The previous content is
                // lost once this line runs, even if reshaping fails later.
                var salida = new FileStream(outputFileName, FileMode.Create);
                // The writer is bound to the document before Open, so every page added afterwards
                // goes to salida.
                var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, salida);
                // StrictImageSequence keeps each imported page image in the order it was added, so
                // it is not drawn on a later page.
                writer.StrictImageSequence = true;

                // Open must come before NewPage and Add; adding content to a document that is not
                // open throws.
                doc.Open();
                // iTextSharp numbers pages from 1, hence the 1-based loop bounds.
                int Pages = reader.NumberOfPages;

                    for (int i = 1; i <= Pages; i++)
                    {

                        // In iTextSharp, NewPage on a page that is still empty adds no blank page.
                        // Calling it at the start of each pass therefore gives exactly one output
                        // page per source page.
                        doc.NewPage();

                        // GetImportedPage copies source page i into the writer as a reusable
                        // template. It can then be drawn like an image without re-rendering its
                        // content.
                        var page = writer.GetImportedPage(reader, i);

                    // Wrapping the imported page in an Image gives it scale, rotation and
                    // absolute-position settings.
                    var image = iTextSharp.text.Image.GetInstance(page);

                    // Worked numbers: at 100%, shifted 30 pt left, the visible part of the source
                    // runs from x = 30 to x ≈ 313.46 pt (283.46 + 30), so anything farther right
                    // is cut off.
                    image.ScalePercent(100f);
                    // The negative x pushes the label's left margin off the page to make room on
                    // the narrow roll.
                    image.SetAbsolutePosition(-30f, 0f);
                    // With an absolute position set, Add draws the image at that spot rather than
                    // in the text flow.
                    doc.Add(image);
                    }

                // Closing the document writes the PDF trailer; the file is not a complete PDF
                // until this runs.
                doc.Close();
                // salida is closed before the file is read back, so no handle from this method is
                // still writing when ReadAllBytes runs.
                salida.Close();
                // The returned base64 is the bytes just saved, so the caller and the disk hold the
                // same label.
                return Convert.ToBase64String(System.IO.File.ReadAllBytes(outputFileName));
            }
            catch (Exception ex)
            {
                // The exception is discarded and nothing is logged, so this "0" is the only sign
                // of failure.
                return "0";
            }
        }

        /// <summary>
        /// Same as ManipulatePdfEstafeta but at 90% scale and a 25 pt left shift, for the larger
        /// master label.
        /// </summary>
        public string ManipulatePdfEstafetaMaster(string origenBase64,string sale_order_id)
        {
            // Same sentinel rule as ManipulatePdfEstafeta: any failure returns "0".
            try
            {
                string outputFileName = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                var reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                Rectangle pageSize = new Rectangle(CmAUnits(10.00F), CmAUnits(20.00F));
                var doc = new iTextSharp.text.Document(pageSize, 0, 0, 0, 0);
                var salida = new FileStream(outputFileName, FileMode.Create);
                var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, salida);
                writer.StrictImageSequence = true;

                doc.Open();
                int Pages = reader.NumberOfPages;

                    for (int i = 1; i <= Pages; i++)
                    {

                        doc.NewPage();

                        var page = writer.GetImportedPage(reader, i);

                    var image = iTextSharp.text.Image.GetInstance(page);

                    // Worked numbers: at 90%, shifted 25 pt left, the page shows source x from
                    // about 27.8 to 342.7 pt (25 / 0.9 and 308.46 / 0.9). A slightly wider label
                    // fits than in ManipulatePdfEstafeta.
                    image.ScalePercent(90f);
                    image.SetAbsolutePosition(-25f, 0f);
                    doc.Add(image);
                    }

                doc.Close();
                salida.Close();
                return Convert.ToBase64String(System.IO.File.ReadAllBytes(outputFileName));
            }
            catch (Exception ex)
            {
                return "0";
            }
        }

        /// <summary>
        /// Rotates each label page 90° at 90% scale onto a 10×20 cm page. Adds a pickup page when
        /// the order comments mention Click &amp; Collect. Requires a sale_order_header row:
        /// Rows[0] throws when none exists, and this method has no try, so every exception reaches
        /// the caller.
        /// </summary>
        public string ManipulatePdf(string origenBase64, string sale_order_id)
        {
            // The order lookup comes first, so a missing order fails before any file is opened or
            // truncated.
            clsConexion objConexion = new clsConexion();

            // From this row, only the comments and reference_order_number columns are read, both
            // for the pickup page.
            DataTable ordersdatatable = objConexion.TraeDataTable("SELECT * FROM sale_order_header WHERE sale_order_id=@sale_order_id", new MySqlParameter[] { new MySqlParameter("@sale_order_id", sale_order_id) }, CommandType.Text);
            DataRow dtrowHerder = ordersdatatable.Rows[0];


            string outputFileName = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";


            // Invalid base64 throws here and, with no try, goes straight to the caller. The output
            // file has not been touched yet.
            var reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

            // Only page 1 is measured. width holds the source height and height holds the source
            // width, because the page is turned 90°.
            Rectangle psize = reader.GetPageSize(1);


            float width = psize.Height;
            float height = psize.Width;


            Rectangle pageSize = new Rectangle(CmAUnits(10.00F), CmAUnits(20.00F));


            // These swapped sides mirror the swap above, so both pairs describe a page as it sits
            // after a 90° turn.
            float widthNew = pageSize.Height;
            float heightNew = pageSize.Width;

            // These ratios are computed but never applied; the fixed ScalePercent below sets the
            // size.
            float hei= widthNew / width;
            float wid = heightNew / height;

            // Zero margins again let SetAbsolutePosition count from the page's corner.
            var doc = new iTextSharp.text.Document(pageSize, 0, 0, 0, 0);
            // From here on, an exception leaves a truncated file at the path, because the stream
            // is opened with FileMode.Create before any page is written.
            var salida = new FileStream(outputFileName, FileMode.Create);
            var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, salida);
            writer.StrictImageSequence = true;

            doc.Open();
            int Pages = reader.NumberOfPages;

            // With more than one page the last page is dropped, so a two-page download gives a
            // one-page label. A single page is always kept.
            if(Pages > 1)
            {
                // Worked case: with 3 source pages the loop copies pages 1 and 2, and page 3 is
                // left out.
                for (int i = 1; i <= Pages - 1; i++)
                {

                    doc.NewPage();

                    var page = writer.GetImportedPage(reader, i);
                    var image = iTextSharp.text.Image.GetInstance(page);

                    // A 90° turn swaps which side of the source page lies along the 20 cm height,
                    // matching the swapped measurements taken from page 1.
                    image.RotationDegrees = 90;
                    image.ScalePercent(90f);
                    // After the 90° turn, the -30/-20 offsets push the rotated image past the
                    // bottom-left corner so the barcode area fits the 10 cm width.
                    image.SetAbsolutePosition(-30f, -20f);

                    doc.Add(image);
                }
            }
            else
            {
                // This loop runs once, for a single-page file. It differs from the loop above only
                // in its upper bound.
                for (int i = 1; i <= Pages; i++)
                {

                    doc.NewPage();

                    var page = writer.GetImportedPage(reader, i);
                    var image = iTextSharp.text.Image.GetInstance(page);

                    image.RotationDegrees = 90;
                    image.ScalePercent(90f);
                    image.SetAbsolutePosition(-30f, -20f);

                    doc.Add(image);
                }
            }



            // The match is a case-insensitive substring search of the comments, so any wording
            // that contains the phrase triggers the extra page.
            if (dtrowHerder["comments"].ToString().IndexOf("Click & Collect in Liverpool Store", StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                // The pickup page starts on a fresh page, so the banner and order number never
                // overlap the last label page.
                doc.NewPage();

                // The MemoryStream lives only while the banner bytes are turned into an iTextSharp
                // image and the text is added.
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // The resource is a bitmap held in the project resources. Saving it as PNG
                    // gives bytes that iTextSharp's image loader can read.
                    Resources.MarketPlace_LiverPool.Save(memoryStream, ImageFormat.Png);
                    // GetBuffer returns the whole internal buffer, which can be longer than the
                    // PNG. The PNG decoder ignores the trailing bytes.
                    var image = iTextSharp.text.Image.GetInstance(memoryStream.GetBuffer());
                    // Fits the banner inside 10×20 cm while keeping its aspect ratio.
                    image.ScaleToFit(CmAUnits(10.00F), CmAUnits(20.00F));

                    // Left alignment with zero margins puts the banner flush against the page's
                    // left edge.
                    image.Alignment = iTextSharp.text.Image.ALIGN_LEFT;
                    // Without an absolute position, the banner goes into the normal flow at the
                    // top of the new page, and the paragraph added below follows it.
                    doc.Add(image);


                    // Helvetica and Helvetica-Bold are standard PDF fonts, so no font file has to
                    // be present or embedded.
                    iTextSharp.text.Font iTextFontRegular = iTextSharp.text.FontFactory.GetFont("Helvetica", 16);
                    iTextSharp.text.Font iTextFontBold = iTextSharp.text.FontFactory.GetFont("Helvetica-Bold", 16);
                    Phrase phrase = new Phrase();


                    // The leading spaces stand in for a left margin, since the document has none.
                    phrase.Add(new Chunk("   Número de pedido:", iTextFontRegular));
                    // The order number printed here is the stored reference_order_number, without
                    // the 14→12 trim used in API calls.
                    phrase.Add(new Chunk(dtrowHerder["reference_order_number"].ToString(), iTextFontBold));
                    // SpacingBefore and SpacingAfter add 50 pt above and below the line, which
                    // sits beneath the banner.
                    Paragraph para2 = new Paragraph(phrase)
                    {
                        Alignment = iTextSharp.text.Image.ALIGN_LEFT,
                        SpacingAfter = 50,
                        SpacingBefore = 50
                    };

                    doc.Add(para2);
                }
            }

            doc.Close();
            salida.Close();
            // The returned base64 includes the pickup page whenever one was added.
            return Convert.ToBase64String(System.IO.File.ReadAllBytes(outputFileName));
        }
        /// <summary>
        /// Converts centimetres to PDF points, 72 per inch: 10 cm → 10/2.54×72 ≈ 283.46 pt, and 20
        /// cm ≈ 566.93 pt.
        /// </summary>
        private float CmAUnits(float cm)
        {
            // Another worked value: 11 cm gives about 311.81 pt, the threshold that the
            // ...CoppelNew and ...CoppelSizeNew methods compare against.
            return (cm / 2.54f) * 72f;
        }

        /// <summary>
        /// Returns the JSON-escaped string content without the surrounding quotes, so it can be
        /// spliced between quotes in a hand-built body. Null becomes an empty string:
        /// JsonConvert.ToString("a\"b") gives "\"a\\\"b\"", and stripping the first and last
        /// character leaves a\"b.
        /// </summary>
        private static string JsonEscape(string value)
        {
            // Worked case: null becomes "", JsonConvert.ToString returns a quoted empty string of
            // two characters, and Substring(1, 0) gives "". Control characters such as a newline
            // come out escaped as \n.
            string quoted = JsonConvert.ToString(value ?? string.Empty);
            // JsonConvert.ToString wraps its result in double quotes, which is why removing
            // exactly one character at each end is enough.
            return quoted.Substring(1, quoted.Length - 2);
        }

        /// <summary>
        /// Downloads the Liverpool "Guia" document zip and returns a base64 label, or "0" when no
        /// PDF entry exists or anything fails. A non-zip response, such as an error body, makes
        /// ZipArchive throw, which also gives "0".
        /// </summary>
        public string GetLabel(string reference_order_number,string sale_order_id,string carrier_name)
        {
            try
            {
                // paths collects base64 strings, one per PDF entry, for the merge in the non-DHL
                // branch.
                List<string> paths = new List<string>();
                clsPDF objclsPDF = new clsPDF();
                // Same 14→12 trim as the Confirm methods, so the document request uses the same
                // order id as the tracking PUT.
                if (reference_order_number.Length == 14)
                {
                    reference_order_number = reference_order_number.Substring(0, reference_order_number.Length - 2);
                }
                // The Guia code selects the label document type, and the answer is read as a zip
                // archive.
                var client = new RestClient("https://liverpool-prod.mirakl.net/api/orders/documents/download?order_ids=" + reference_order_number + "&document_codes=Guia");
                var request = new RestRequest("", Method.GET, DataFormat.Json);
                request.AddHeader("Authorization", "YOUR_LIVERPOOL_API_KEY");
                IRestResponse response = client.Execute(request);

                // If RawBytes is null, the MemoryStream constructor throws ArgumentNullException,
                // which the catch also turns into "0".
                var archive = new ZipArchive(new MemoryStream(response.RawBytes));
                // filevalue keeps "0" when no entry matches, so an empty zip gives the same
                // sentinel as a failure.
                var filevalue = "0";

                // DHL keeps only the first PDF in the zip. Other carriers merge every PDF in the
                // zip into one file.
                if(string.Compare(carrier_name,"DHL", StringComparison.CurrentCultureIgnoreCase)==0)
                {


                    // The carrier test above ignores case, so "dhl" and "DHL" both take this
                    // branch, unlike the exact match in the Confirm methods.
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // Entries are matched by name suffix, ignoring case: LABEL.PDF matches,
                        // and entries in other formats are skipped.
                        if (entry.FullName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                        {
                            Stream stream = entry.Open();

                            // ReadBytes reads until it has the entry's uncompressed length; a single
                            // Read of the deflate stream may return only part of it.
                            byte[] bytes = new BinaryReader(stream).ReadBytes((int)entry.Length);
                            filevalue = Convert.ToBase64String(bytes);

                            // The downloaded bytes are stored as they arrive; no reshaping happens
                            // here.
                            File.WriteAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", bytes);
                            // break stops at the first PDF entry in archive order, so any later
                            // PDFs in the zip are ignored.
                            break;
                        }
                    }

                }
                else
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        if (entry.FullName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                        {
                            Stream stream = entry.Open();

                            byte[] bytes = new BinaryReader(stream).ReadBytes((int)entry.Length);
                            filevalue = Convert.ToBase64String(bytes);

                            // Each PDF is added in archive order, which is the order
                            // CreateMergedPDF receives them in.
                            paths.Add(filevalue);
                        }
                    }

                    // CreateMergedPDF receives base64 strings, not file paths, even though the
                    // list is named paths. With no PDF entries it is called with an empty array.
                    objclsPDF.CreateMergedPDF(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", paths.ToArray(), "Fedex");
                    // The return value is read back from the merged file rather than taken from
                    // filevalue, so it reflects whatever CreateMergedPDF wrote.
                    filevalue = Convert.ToBase64String(File.ReadAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf"));
                }


                // Dispose runs only on the success path.
                archive.Dispose();
                return filevalue;
            }
            catch(Exception ex)
            {
                return "0";
            }

        }

        /// <summary>
        /// Like GetLabel, but reports through IsPDF whether the stored file validated as PDF. When
        /// it does not, the method returns the raw base64, assumed to be a printer-language label.
        /// Several non-PDF entries are joined with "$|$" after each one, e.g. "QQ==$|$Qg==$|$", so
        /// callers split on that marker and ignore the trailing empty piece.
        /// </summary>
        public string GetLabelZPLNew(string reference_order_number, string sale_order_id, string carrier_name, ref bool IsPDF)
        {
            try
            {
                // A clsPDF is built per call and used both to validate and to merge.
                clsPDF objclsPDF = new clsPDF();
                // paths receives base64 strings. In the generic branch it ends up holding every
                // matching entry.
                List<string> paths = new List<string>();
                List<string> pdfpaths = new List<string>();
                if (reference_order_number.Length == 14)
                {
                    reference_order_number = reference_order_number.Substring(0, reference_order_number.Length - 2);
                }
                var client = new RestClient("https://liverpool-prod.mirakl.net/api/orders/documents/download?order_ids=" + reference_order_number + "&document_codes=Guia");
                var request = new RestRequest("", Method.GET, DataFormat.Json);
                request.AddHeader("Authorization", "YOUR_LIVERPOOL_API_KEY");
                IRestResponse response = client.Execute(request);

                // A null RawBytes or a non-zip body behaves as in GetLabel: both end in "0".
                var archive = new ZipArchive(new MemoryStream(response.RawBytes));
                var filevalue = "0";

                if (string.Compare(carrier_name, "DHL", StringComparison.CurrentCultureIgnoreCase) == 0)
                {


                    // DHL, in any case, takes only the first PDF entry, validates it, and then
                    // either merges it alone or returns it raw.
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        if (entry.FullName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                        {


                            Stream stream = entry.Open();

                            byte[] bytes = new BinaryReader(stream).ReadBytes((int)entry.Length);
                            filevalue = Convert.ToBase64String(bytes);
                            // The entry is added before validation, so the one-item list is ready
                            // if the merge runs.
                            paths.Add(filevalue);
                            // Writing to disk first is required, because ValidaPDF is given the
                            // path, not the bytes in memory.
                            File.WriteAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", bytes);
                            // IsPDF takes what ValidaPDF reports for the file just written, which
                            // tells the caller which form the returned string is in.
                            IsPDF =objclsPDF.ValidaPDF(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                            if(IsPDF)
                            {
                                // The merge takes the single base64 string and writes its result
                                // to the same path it was validated from, replacing the raw copy.
                                objclsPDF.CreateMergedPDF(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", paths.ToArray(), "Fedex");
                                filevalue = Convert.ToBase64String(File.ReadAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf"));
                            }
                            else
                            {
                                // A non-PDF DHL entry comes back as one plain base64 string,
                                // without the "$|$" marker that the generic branch appends.
                                // Callers must handle both shapes.
                                return filevalue;
                            }

                            break;


                        }
                    }

                }
                else if (string.Compare(carrier_name, "UPS", StringComparison.CurrentCultureIgnoreCase) == 0)
                {


                    // The UPS test also ignores case. Only .gif entries are considered here, so a
                    // PDF entry in a UPS zip is skipped.
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        // UPS labels arrive as .gif entries. They are written under a .pdf name
                        // only so that ValidaPDF can inspect them.
                        if (entry.FullName.EndsWith(".gif", StringComparison.OrdinalIgnoreCase))
                        {


                            Stream stream = entry.Open();

                            byte[] bytes = new BinaryReader(stream).ReadBytes((int)entry.Length);
                            filevalue = Convert.ToBase64String(bytes);
                            paths.Add(filevalue);
                            File.WriteAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", bytes);
                            IsPDF = objclsPDF.ValidaPDF(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                            if (IsPDF)
                            {
                                objclsPDF.CreateMergedPDF(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", paths.ToArray(), "Fedex");
                                filevalue = Convert.ToBase64String(File.ReadAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf"));
                            }
                            else
                            {
                                // When validation fails, the raw GIF base64 is returned without
                                // any separator, as in the DHL branch.
                                return filevalue;
                            }

                            // Only the first .gif entry is processed.
                            break;


                        }
                    }

                }
                else
                {
                    // Every matching PDF entry is read. Each one overwrites the same file, so the
                    // disk holds the last entry until the merge replaces it.
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        if (entry.FullName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                        {


                            Stream stream = entry.Open();

                            byte[] bytes = new BinaryReader(stream).ReadBytes((int)entry.Length);
                            filevalue = Convert.ToBase64String(bytes);
                            // paths keeps all entries in archive order, so the merge is not
                            // limited to the entry left on disk.
                            paths.Add(filevalue);

                            File.WriteAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", bytes);
                            // IsPDF ends up reflecting only the last matching entry. An earlier
                            // non-PDF entry followed by a PDF one still takes the merge path.
                            IsPDF = objclsPDF.ValidaPDF(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                        }
                    }

                    // Trace with no matching entries: paths is empty and IsPDF is still the
                    // caller's value. true leads to a merge of an empty list; false falls through
                    // to the "0" return.
                    if (IsPDF)
                    {
                        objclsPDF.CreateMergedPDF(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", paths.ToArray(), "Fedex");
                        filevalue = Convert.ToBase64String(File.ReadAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf"));
                    }
                    else
                    {
                        // When nothing matched, paths is empty and the method falls through to
                        // return "0". IsPDF keeps the caller's incoming value.
                        if(paths.Count>0)
                        {
                            // filevalue is reset so that the default "0" does not become part of
                            // the joined result.
                            filevalue = "";
                            foreach (string pt  in paths)
                            {
                                // The marker follows every item, the last included. Base64 text
                                // never contains $ or |, so splitting on the marker cannot cut an
                                // item in two.
                                filevalue = filevalue + pt+"$|$";
                            }
                            return filevalue;
                        }
                    }


                }


                archive.Dispose();
                // On the merge path this is the merged file's base64; on the no-match path it is
                // still "0".
                return filevalue;
            }
            catch (Exception ex)
            {
                return "0";
            }

        }

        /// <summary>
        /// Same as GetLabelZPLNew but without a UPS branch, so UPS labels take the generic .pdf
        /// search.
        /// </summary>
        public string GetLabelZPL(string reference_order_number, string sale_order_id, string carrier_name, ref bool IsPDF)
        {
            try
            {
                clsPDF objclsPDF = new clsPDF();
                List<string> paths = new List<string>();
                List<string> pdfpaths = new List<string>();
                if (reference_order_number.Length == 14)
                {
                    reference_order_number = reference_order_number.Substring(0, reference_order_number.Length - 2);
                }
                // The request and zip handling match GetLabelZPLNew; only the carrier branches
                // differ.
                var client = new RestClient("https://liverpool-prod.mirakl.net/api/orders/documents/download?order_ids=" + reference_order_number + "&document_codes=Guia");
                var request = new RestRequest("", Method.GET, DataFormat.Json);
                request.AddHeader("Authorization", "YOUR_LIVERPOOL_API_KEY");
                IRestResponse response = client.Execute(request);

                var archive = new ZipArchive(new MemoryStream(response.RawBytes));
                var filevalue = "0";

                // Any carrier other than DHL, UPS included, goes to the generic branch below and
                // is searched for .pdf entries only.
                if (string.Compare(carrier_name, "DHL", StringComparison.CurrentCultureIgnoreCase) == 0)
                {


                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        if (entry.FullName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                        {


                            Stream stream = entry.Open();

                            byte[] bytes = new BinaryReader(stream).ReadBytes((int)entry.Length);
                            filevalue = Convert.ToBase64String(bytes);
                            paths.Add(filevalue);

                            // The file is written before ValidaPDF because validation works from
                            // the path.
                            File.WriteAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", bytes);
                            IsPDF =objclsPDF.ValidaPDF(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                            if (IsPDF)
                            {
                                objclsPDF.CreateMergedPDF(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", paths.ToArray(), "Fedex");
                                filevalue = Convert.ToBase64String(File.ReadAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf"));
                            }
                            else
                            {
                                // Non-PDF DHL content comes back as a single base64 string with no
                                // "$|$" marker.
                                return filevalue;
                            }
                            break;


                        }
                    }

                }
                else
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        if (entry.FullName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                        {


                            Stream stream = entry.Open();

                            byte[] bytes = new BinaryReader(stream).ReadBytes((int)entry.Length);
                            filevalue = Convert.ToBase64String(bytes);
                            paths.Add(filevalue);

                            File.WriteAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", bytes);
                            // Worked case: entry A validates and then entry B does not. IsPDF ends
                            // false, so both are returned joined with "$|$", even though A alone
                            // passed.
                            IsPDF = objclsPDF.ValidaPDF(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                        }
                    }

                    if (IsPDF)
                    {
                        objclsPDF.CreateMergedPDF(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", paths.ToArray(), "Fedex");
                        filevalue = Convert.ToBase64String(File.ReadAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf"));
                    }
                    else
                    {
                        // paths.Count is zero only when the zip held no .pdf entry; then "0" is
                        // returned below.
                        if (paths.Count > 0)
                        {
                            filevalue = "";
                            foreach (string pt in paths)
                            {
                                filevalue = filevalue + pt + "$|$";
                            }
                            return filevalue;
                        }
                    }


                }



                archive.Dispose();
                return filevalue;
            }
            catch (Exception ex)
            {
                return "0";
            }

        }
        /// <summary>
        /// Behaves the same as GetLabelZPL. Keep the two aligned if the zip handling changes.
        /// </summary>
        public string CreateLabelZPLBigTicket(string reference_order_number, string sale_order_id, string carrier_name, ref bool IsPDF)
        {
            try
            {
                // Every step below, from the 14→12 trim to the "$|$" join, repeats GetLabelZPL.
                // carrier_name is only compared with "DHL", so nothing here depends on the
                // BigTicket value.
                clsPDF objclsPDF = new clsPDF();
                List<string> paths = new List<string>();
                List<string> pdfpaths = new List<string>();
                if (reference_order_number.Length == 14)
                {
                    reference_order_number = reference_order_number.Substring(0, reference_order_number.Length - 2);
                }
                var client = new RestClient("https://liverpool-prod.mirakl.net/api/orders/documents/download?order_ids=" + reference_order_number + "&document_codes=Guia");
                var request = new RestRequest("", Method.GET, DataFormat.Json);
                request.AddHeader("Authorization", "YOUR_LIVERPOOL_API_KEY");
                IRestResponse response = client.Execute(request);

                var archive = new ZipArchive(new MemoryStream(response.RawBytes));
                var filevalue = "0";

                // As in the sibling methods, only "DHL", in any case, gets the first-entry
                // handling.
                if (string.Compare(carrier_name, "DHL", StringComparison.CurrentCultureIgnoreCase) == 0)
                {


                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        if (entry.FullName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                        {


                            Stream stream = entry.Open();

                            byte[] bytes = new BinaryReader(stream).ReadBytes((int)entry.Length);
                            filevalue = Convert.ToBase64String(bytes);
                            paths.Add(filevalue);
                            File.WriteAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", bytes);
                            IsPDF = objclsPDF.ValidaPDF(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                            if (IsPDF)
                            {
                                objclsPDF.CreateMergedPDF(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", paths.ToArray(), "Fedex");
                                filevalue = Convert.ToBase64String(File.ReadAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf"));
                            }
                            else
                            {
                                // A non-PDF DHL entry returns early and leaves IsPDF false for the
                                // caller.
                                return filevalue;
                            }
                            break;


                        }
                    }

                }
                else
                {
                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        if (entry.FullName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                        {


                            Stream stream = entry.Open();

                            byte[] bytes = new BinaryReader(stream).ReadBytes((int)entry.Length);
                            filevalue = Convert.ToBase64String(bytes);
                            paths.Add(filevalue);

                            File.WriteAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", bytes);
                            // Worked case: a zip with one valid PDF sets IsPDF true and ends in a
                            // merged file that holds that one label.
                            IsPDF = objclsPDF.ValidaPDF(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf");
                        }
                    }

                    if (IsPDF)
                    {
                        objclsPDF.CreateMergedPDF(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf", paths.ToArray(), "Fedex");
                        filevalue = Convert.ToBase64String(File.ReadAllBytes(@"C:\MerchantExport\guias\" + sale_order_id + ".pdf"));
                    }
                    else
                    {
                        if (paths.Count > 0)
                        {
                            filevalue = "";
                            foreach (string pt in paths)
                            {
                                filevalue = filevalue + pt + "$|$";
                            }
                            return filevalue;
                        }
                    }


                }


                archive.Dispose();
                return filevalue;
            }
            catch (Exception ex)
            {
                return "0";
            }

        }

        /// <summary>
        /// DHL variant of ManipulatePdf without rotation. Placement depends on the order's
        /// customer_id. Like ManipulatePdf it drops the last page of a multi-page file and needs a
        /// sale_order_header row.
        /// </summary>
        public string ManipulatePdfDHL(string origenBase64, string sale_order_id)
        {
            // The order row is needed both for customer_id and for the pickup-page check, so it is
            // read before any file is opened.
            clsConexion objConexion = new clsConexion();
            DataTable ordersdatatable = objConexion.TraeDataTable("SELECT * FROM sale_order_header WHERE sale_order_id=@sale_order_id", new MySqlParameter[] { new MySqlParameter("@sale_order_id", sale_order_id) }, CommandType.Text);
            DataRow dtrowHerder = ordersdatatable.Rows[0];
            string outputFileName = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
            var reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

            // Only page 1 is measured. Its width, stored in height, decides the customer 102
            // placement below.
            Rectangle psize = reader.GetPageSize(1);
            float width = psize.Height;
            float height = psize.Width;

            Rectangle pageSize = new Rectangle(CmAUnits(10.00F), CmAUnits(20.00F));

            float widthNew = pageSize.Height;
            float heightNew = pageSize.Width;

            float hei = widthNew / width;
            float wid = heightNew / height;

            var doc = new iTextSharp.text.Document(pageSize, 0, 0, 0, 0);
            var salida = new FileStream(outputFileName, FileMode.Create);
            var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, salida);
            writer.StrictImageSequence = true;

            doc.Open();
            int Pages = reader.NumberOfPages;

            if (Pages > 1)
            {
                // As in ManipulatePdf, the last page of a multi-page file is not copied, e.g. 2
                // pages give one output page.
                for (int i = 1; i <= Pages - 1; i++)
                {

                    doc.NewPage();

                    var page = writer.GetImportedPage(reader, i);
                    var image = iTextSharp.text.Image.GetInstance(page);

                    // Customer ids 106 and 102 get their own offsets. These apply only when there
                    // are two or more pages; a single page always uses the default.
                    if (dtrowHerder["customer_id"].ToString() == "106")
                    {
                        image.ScalePercent(90f);
                        // 10f - 60f places the label's left edge 50 pt off the page, at 90%.
                        image.SetAbsolutePosition(10f-60f, 0f);
                    }
                    else if (dtrowHerder["customer_id"].ToString() == "102")
                    {
                        // height here is the source page width. At 400 pt or more the label is
                        // drawn at full size and shifted 95 pt left; a narrower label is scaled to
                        // 90% and raised 100 pt.
                        if(height >= 400)
                        {
                            // Worked case for customer 102: a 612-pt-wide source passes the 400
                            // test and is drawn at full size, while a 288-pt-wide one is scaled
                            // and raised instead.
                            image.ScalePercent(100f);
                            image.SetAbsolutePosition(10f - 105f, 0f);
                        }
                        else
                        {
                            image.ScalePercent(90f);
                            // At 90% and raised 100 pt, the label keeps a 10 pt left margin.
                            image.SetAbsolutePosition(10f , 100f);
                        }
                    }
                    else
                    {
                        image.ScalePercent(90f);
                        // Default placement is 90% with a 10 pt margin on the left and none at the
                        // bottom.
                        image.SetAbsolutePosition(10f, 0f);
                    }

                    doc.Add(image);
                }
            }
            else
            {
                for (int i = 1; i <= Pages; i++)
                {

                    doc.NewPage();

                    var page = writer.GetImportedPage(reader, i);
                    var image = iTextSharp.text.Image.GetInstance(page);

                    image.ScalePercent(90f);
                    image.SetAbsolutePosition(10f, 0f);

                    doc.Add(image);
                }
            }



            // Same pickup page as in ManipulatePdf, with the same substring test and layout.
            if (dtrowHerder["comments"].ToString().IndexOf("Click & Collect in Liverpool Store", StringComparison.CurrentCultureIgnoreCase) >= 0)
            {
                doc.NewPage();

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    Resources.MarketPlace_LiverPool.Save(memoryStream, ImageFormat.Png);
                    var image = iTextSharp.text.Image.GetInstance(memoryStream.GetBuffer());
                    image.ScaleToFit(CmAUnits(10.00F), CmAUnits(20.00F));

                    image.Alignment = iTextSharp.text.Image.ALIGN_LEFT;
                    doc.Add(image);


                    iTextSharp.text.Font iTextFontRegular = iTextSharp.text.FontFactory.GetFont("Helvetica", 16);
                    iTextSharp.text.Font iTextFontBold = iTextSharp.text.FontFactory.GetFont("Helvetica-Bold", 16);
                    Phrase phrase = new Phrase();


                    phrase.Add(new Chunk("   Número de pedido:", iTextFontRegular));
                    phrase.Add(new Chunk(dtrowHerder["reference_order_number"].ToString(), iTextFontBold));
                    Paragraph para2 = new Paragraph(phrase)
                    {
                        Alignment = iTextSharp.text.Image.ALIGN_LEFT,
                        SpacingAfter = 50,
                        SpacingBefore = 50
                    };

                    doc.Add(para2);
                }
            }

            doc.Close();
            salida.Close();
            return Convert.ToBase64String(System.IO.File.ReadAllBytes(outputFileName));
        }

        /// <summary>
        /// Downloads the Coppel SHIPPING_LABEL zip, stores the first PDF entry at the sale order's
        /// path and returns it as base64. Returns "0" when there is none or on error.
        /// </summary>
        public string GetLabelCoppel(string reference_order_number,string sale_order_id)
        {
            try
            {
                // The trim runs inside the try, so a null reference gives "0" rather than an
                // exception.
                if (reference_order_number.Length == 14)
                {
                    reference_order_number = reference_order_number.Substring(0, reference_order_number.Length - 2);
                }
                // SHIPPING_LABEL is this marketplace's document code for the label, and the answer
                // is read as a zip.
                var client = new RestClient("https://coppel.mirakl.net/api/orders/documents/download?order_ids="+ reference_order_number + "&document_codes=SHIPPING_LABEL");
                var request = new RestRequest("",Method.GET, DataFormat.Json);
                request.AddHeader("Authorization", "YOUR_COPPEL_API_KEY");
                IRestResponse response = client.Execute(request);

                // A body that is not a zip, or a missing body, throws here and yields "0".
                var archive = new ZipArchive(new MemoryStream(response.RawBytes));
                var filevalue = "0";
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    if (entry.FullName.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                    {
                        Stream stream = entry.Open();

                        byte[] bytes = new BinaryReader(stream).ReadBytes((int)entry.Length);
                        filevalue = Convert.ToBase64String(bytes);
                        // The raw label is saved unreshaped; a later ManipulatePdf* call can
                        // replace it at the same path.
                        File.WriteAllBytes(@"C:\MerchantExport\guias\" + sale_order_id+ ".pdf",bytes);
                        break;

                    }
                }
                archive.Dispose();
                return filevalue;
            }
            catch(Exception ex)
            {
                return "0";
            }

        }
        /// <summary>
        /// Reads the Coppel order to get its tracking number. On a hit it fills carrier_name and
        /// trims reference_order_number through the ref parameters, and inserts a
        /// shipping_label_info row. Returns "" when the order has no tracking yet, or on failure.
        /// </summary>
        public string _gettrackignumberCoppel(ref string reference_order_number,ref string carrier_name,ref string sale_order_id)
        {
            // The return value starts empty and is filled only when a tracking number is read.
            string coppeltrackignumber = "";
            string servicetype = "";
            string responseContent = string.Empty;
            clsConexion objConexion = new clsConexion();
            string skuurl = string.Empty;
            try
            {
                // Because reference_order_number is a ref parameter, this trim reaches the caller:
                // a 14-character value comes back with 12 characters.
                if(reference_order_number.Length == 14 )
                {
                    reference_order_number= reference_order_number.Substring(0, reference_order_number.Length - 2);
                }

                // The order list endpoint is queried with a single id, so only Orders[0] is read.
                var client = new RestClient("https://coppel.mirakl.net/api/orders?order_ids=" + reference_order_number);
                var request = new RestRequest("", Method.GET, DataFormat.Json);
                request.AddHeader("Authorization", "YOUR_COPPEL_API_KEY");
                IRestResponse response = client.Execute(request);
                responseContent = response.Content;
                // The JSON order list is mapped into ClsRespuestaGetOrdersCoppel. A null result
                // skips all logging and returns "" through the final return.
                var _responsecontent = JsonConvert.DeserializeObject<ClsRespuestaGetOrdersCoppel>(responseContent);

                if (_responsecontent != null)
                {
                    // With Orders empty nothing is inserted. The read of Orders[0] below then
                    // throws and falls into the catch, which logs the exception and returns "".
                    if (_responsecontent.Orders.Count > 0 && _responsecontent.Orders[0].ShippingTracking != null)
                    {
                        // Trace: once this line runs, the tracking number is set. If
                        // ShippingTypeCode or ShippingCompany is null, the next lines throw, and
                        // the catch still returns that number, with carrier_name unchanged and no
                        // shipping_label_info row written.
                        coppeltrackignumber = _responsecontent.Orders[0].ShippingTracking.ToString();
                        servicetype = _responsecontent.Orders[0].ShippingTypeCode.ToString();
                        // carrier_name is a ref parameter, so the caller receives the company name
                        // the marketplace reported.
                        carrier_name= _responsecontent.Orders[0].ShippingCompany.ToString();

                        // shipment_type and user_id are fixed at 1. Every call that finds a
                        // tracking number inserts a new row, so repeated calls for one order add
                        // repeated rows.
                        objConexion.EjecutaConsulta(
                        "INSERT INTO shipping_label_info (sale_order_id, tracking_number, carrier_name, service_type, shipment_cost, shipment_type, user_id, date_created)" +
                        " VALUES(@sale_order_id, @tracking_number, @carrier_name, @service_type, @shipment_cost, @shipment_type, @user_id, @date_created)",
                        new MySqlParameter[] {
                                                new MySqlParameter("@sale_order_id",sale_order_id),
                                                new MySqlParameter("@tracking_number",coppeltrackignumber),
                                                new MySqlParameter("@carrier_name",carrier_name),
                                                new MySqlParameter("@service_type",servicetype),
                                                new MySqlParameter("@shipment_cost",MySqlDbType.Decimal),
                                                new MySqlParameter("@shipment_type",1),
                                                new MySqlParameter("@user_id",1),
                                                new MySqlParameter("@date_created",DateTime.Now)
                        },
                        CommandType.Text);
                    }

                    // The request log is written for every non-null response, including one with
                    // no tracking yet.
                    objConexion.EjecutaConsulta(
                        "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                        " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                        new MySqlParameter[] {
                    new MySqlParameter("@request_str", client.BaseUrl.ToString()),
                    new MySqlParameter("@response_str", responseContent),
                    new MySqlParameter("@purchase_order_id", reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created", DateTime.Now),
                    new MySqlParameter("@source", "Coppel")
                        },
                    CommandType.Text);


                    // Trace with Orders non-empty but ShippingTracking null: no label row is
                    // inserted and the request log row is written. This ToString then throws, so
                    // the catch adds a second row and returns "".
                    coppeltrackignumber = _responsecontent.Orders[0].ShippingTracking.ToString();
                    return coppeltrackignumber;
                }

                return coppeltrackignumber;
            }
            catch (Exception ex)
            {
                // skuurl is always empty, so failure rows carry no request text.
                objConexion.EjecutaConsulta(
               "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
               " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
               new MySqlParameter[] {
                    new MySqlParameter("@request_str", skuurl),
                    new MySqlParameter("@response_str", ex.Message),
                    new MySqlParameter("@purchase_order_id", reference_order_number),
                    new MySqlParameter("@sale_order_id", sale_order_id),
                    new MySqlParameter("@date_created", DateTime.Now),
                    new MySqlParameter("@source", "Coppel")
               },
               CommandType.Text);
                // This is "" or, when the failure came after the tracking was read, the tracking
                // number itself.
                return coppeltrackignumber;
            }

        }
        /// <summary>
        /// Places each page at 80% with a 10 pt margin on a 10×20 cm page in memory, then rewrites
        /// the result to disk through a stamper. The stamper loop only reads sizes, so the file
        /// matches the in-memory document.
        /// </summary>
        public string ManipulatePdfFedex(string origenBase64, string sale_order_id)
        {
            // This method has no try, so decode, PDF and file errors reach the caller.
            string outputFileName = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

            var reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
            Rectangle pageSize = new Rectangle(CmAUnits(10.00F), CmAUnits(20.00F));
            var doc = new iTextSharp.text.Document(pageSize, 0, 0, 0, 0);

            // The reshaped document is built in memory first. The file is created only when the
            // stamper pass starts.
            MemoryStream mstream = new MemoryStream();
            var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, mstream);
            writer.StrictImageSequence = true;

            doc.Open();
            int Pages = reader.NumberOfPages;

                for (int i = 1; i <= Pages; i++)
                {

                    doc.NewPage();

                    var page = writer.GetImportedPage(reader, i);
                    var image = iTextSharp.text.Image.GetInstance(page);

                    image.RotationDegrees = 0;
                    // Worked numbers: at 80% with a 10 pt offset, the page shows source x up to
                    // (283.46 − 10) / 0.8 ≈ 341.8 pt and source y up to (566.93 − 10) / 0.8 ≈
                    // 696.2 pt.
                    image.ScalePercent(80f);
                    image.SetAbsolutePosition(10f, 10f);

                    doc.Add(image);
                }

            // Closing the document finishes the PDF in mstream so that it can be read again below.
            doc.Close();

            // GetBuffer can include unused trailing capacity. PdfReader reads the document from
            // its trailer, so the trailing bytes are ignored.
            PdfReader readerNew = new PdfReader(mstream.GetBuffer());
            var salida = new FileStream(outputFileName, FileMode.Create);
            // PdfStamper copies readerNew's pages to salida, and closing it writes the file.
            PdfStamper viewerStamper = new PdfStamper(readerNew, salida);
            BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);

            for (int j = 1; j <= readerNew.NumberOfPages; j++)
            {
                PdfContentByte pb = viewerStamper.GetOverContent(j);
                Rectangle psize = readerNew.GetPageSize(j);

                float width = psize.Width;
                float height = psize.Height;
            }

            // The stamper is closed before salida and readerNew, because its Close is what writes
            // the output.
            viewerStamper.Close();
            salida.Close();
            readerNew.Close();

            return Convert.ToBase64String(System.IO.File.ReadAllBytes(outputFileName));
        }
        /// <summary>
        /// Like ManipulatePdfFedex, but lowers the page 200 pt and stamps the Liverpool_250 image
        /// at (50, 50) on every page. The Fedex image loaded first is replaced at once and never
        /// drawn.
        /// </summary>
        public string ManipulatePdfIenvios(string origenBase64, string sale_order_id)
        {
            string outputFileName = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

            var reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
            Rectangle pageSize = new Rectangle(CmAUnits(10.00F), CmAUnits(20.00F));
            var doc = new iTextSharp.text.Document(pageSize, 0, 0, 0, 0);

            MemoryStream mstream = new MemoryStream();
            var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, mstream);
            writer.StrictImageSequence = true;

            doc.Open();
            int Pages = reader.NumberOfPages;


            for (int i = 1; i <= Pages; i++)
            {

                doc.NewPage();

                var page = writer.GetImportedPage(reader, i);
                var image = iTextSharp.text.Image.GetInstance(page);

                image.RotationDegrees = 0;
                image.ScalePercent(80f);
                // Worked numbers: with y = −200 at 80%, the bottom 250 pt of the source (200 /
                // 0.8) falls below the page edge.
                image.SetAbsolutePosition(10f, -200f);

                doc.Add(image);
            }


            doc.Close();

            PdfReader readerNew = new PdfReader(mstream.GetBuffer());
            var salida = new FileStream(outputFileName, FileMode.Create);
            PdfStamper viewerStamper = new PdfStamper(readerNew, salida);
            BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);

            for (int j = 1; j <= readerNew.NumberOfPages; j++)
            {
                PdfContentByte pb = viewerStamper.GetOverContent(j);
                Rectangle psize = readerNew.GetPageSize(j);

                float width = psize.Width;
                float height = psize.Height;

                Image image = Image.GetInstance((byte[])new System.Drawing.ImageConverter().ConvertTo(Resources.Fedex, typeof(byte[])));
                image = Image.GetInstance((byte[])new System.Drawing.ImageConverter().ConvertTo(Resources.Liverpool_250, typeof(byte[])));
                // The stamp's lower-left corner sits 50 pt from the left and bottom edges, with no
                // scaling applied.
                image.SetAbsolutePosition(50.0F, 50.0F);


                // AddImage with false draws the image directly on page j's over-content layer,
                // above the label.
                pb.AddImage(image, false);
            }

            viewerStamper.Close();
            salida.Close();
            readerNew.Close();

            return Convert.ToBase64String(System.IO.File.ReadAllBytes(outputFileName));
        }

        /// <summary>
        /// Full-size copy raised 100 pt with a 5 pt left margin. The Liverpool_250 image is stamped
        /// at (50, 50) on every page.
        /// </summary>
        public string ManipulatePdfRedpack(string origenBase64, string sale_order_id)
        {
            string outputFileName = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

            var reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
            Rectangle pageSize = new Rectangle(CmAUnits(10.00F), CmAUnits(20.00F));
            var doc = new iTextSharp.text.Document(pageSize, 0, 0, 0, 0);

            MemoryStream mstream = new MemoryStream();
            var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, mstream);
            writer.StrictImageSequence = true;

            doc.Open();
            int Pages = reader.NumberOfPages;


            for (int i = 1; i <= Pages; i++)
            {

                doc.NewPage();

                var page = writer.GetImportedPage(reader, i);
                var image = iTextSharp.text.Image.GetInstance(page);

                image.RotationDegrees = 0;
                image.ScalePercent(100f);
                // Worked numbers: at full size, raised 100 pt with a 5 pt margin, the page shows
                // the source's lower 466.93 pt (566.93 − 100) and its left 278.46 pt (283.46 − 5).
                image.SetAbsolutePosition(5f, 100f);

                doc.Add(image);
            }


            doc.Close();

            PdfReader readerNew = new PdfReader(mstream.GetBuffer());
            var salida = new FileStream(outputFileName, FileMode.Create);
            PdfStamper viewerStamper = new PdfStamper(readerNew, salida);
            BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);

            for (int j = 1; j <= readerNew.NumberOfPages; j++)
            {
                PdfContentByte pb = viewerStamper.GetOverContent(j);
                Rectangle psize = readerNew.GetPageSize(j);

                float width = psize.Width;
                float height = psize.Height;

                Image image = Image.GetInstance((byte[])new System.Drawing.ImageConverter().ConvertTo(Resources.Fedex, typeof(byte[])));
                image = Image.GetInstance((byte[])new System.Drawing.ImageConverter().ConvertTo(Resources.Liverpool_250, typeof(byte[])));
                image.SetAbsolutePosition(50.0F, 50.0F);


                // The stamp goes on the over content, so it is drawn on top of the label wherever
                // the two overlap.
                pb.AddImage(image, false);
            }

            viewerStamper.Close();
            salida.Close();
            readerNew.Close();

            return Convert.ToBase64String(System.IO.File.ReadAllBytes(outputFileName));
        }


        /// <summary>
        /// Rotates each page 90° at full size with a 10 pt offset, then passes it through the
        /// stamper without changes.
        /// </summary>
        public string ManipulatePdf99Min(string origenBase64, string sale_order_id)
        {
            // No try here either, so errors reach the caller.
            string outputFileName = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

            var reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
            Rectangle pageSize = new Rectangle(CmAUnits(10.00F), CmAUnits(20.00F));
            var doc = new iTextSharp.text.Document(pageSize, 0, 0, 0, 0);

            MemoryStream mstream = new MemoryStream();
            var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, mstream);
            writer.StrictImageSequence = true;

            doc.Open();
            int Pages = reader.NumberOfPages;


            for (int i = 1; i <= Pages; i++)
            {

                doc.NewPage();

                var page = writer.GetImportedPage(reader, i);
                var image = iTextSharp.text.Image.GetInstance(page);

                image.RotationDegrees = 90;
                // At full size the turned page keeps its original measurements with the sides
                // swapped; only a 10 pt offset is added.
                image.ScalePercent(100f);
                image.SetAbsolutePosition(10f, 10f);

                doc.Add(image);
            }


            doc.Close();

            PdfReader readerNew = new PdfReader(mstream.GetBuffer());
            var salida = new FileStream(outputFileName, FileMode.Create);
            PdfStamper viewerStamper = new PdfStamper(readerNew, salida);
            BaseFont bf = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.CP1252, false);

            for (int j = 1; j <= readerNew.NumberOfPages; j++)
            {
                PdfContentByte pb = viewerStamper.GetOverContent(j);
                Rectangle psize = readerNew.GetPageSize(j);

                float width = psize.Width;
                float height = psize.Height;
            }

            viewerStamper.Close();
            salida.Close();
            readerNew.Close();

            return Convert.ToBase64String(System.IO.File.ReadAllBytes(outputFileName));
        }
        /// <summary>
        /// True when page 1 is wider than 10 cm, i.e. more than about 283.46 pt. The names are
        /// swapped, so height holds the page width. Nothing is written to outputFileName.
        /// </summary>
        public bool _ifLetter(string origenBase64, string sale_order_id)
        {
            string outputFileName = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";



            // Invalid base64 throws out of this method, since it has no try.
            var reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

            Rectangle psize = reader.GetPageSize(1);


            float width = psize.Height;
            float height = psize.Width;

            // Worked case: a 612-pt-wide letter page gives true, and so does a 288-pt (4 in)
            // label, because 288 > 283.46. Only pages at most 10 cm wide give false.
            bool _IsLetter = height > CmAUnits(10.00F);


            return _IsLetter;
        }
        /// <summary>
        /// Coppel FedEx reshaping. Branches on whether page 1 is wider than 10 cm and, if so,
        /// whether it is landscape. No try: decode or file errors reach the caller.
        /// </summary>
        public string ManipulatePdfFedexCoppel(string origenBase64,string sale_order_id)
        {
            string outputFileName = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

            // No try: invalid base64 throws here, before any file is created.
            var reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

            Rectangle psize = reader.GetPageSize(1);
            float width = psize.Height;
            float height = psize.Width;

            // Same 10 cm test as _ifLetter, so a 288-pt-wide page already counts as wide.
            bool _IsLetter = (height > CmAUnits(10.00F));

            if(_IsLetter)
            {
                bool hoja_carta = false;
                // width holds the page height here. So hoja_carta means portrait, height greater
                // than width, despite the reversed-looking comparison.
                if(width > height)
                {
                    hoja_carta = true;
                }

                // Landscape or square pages, whose height is not greater than their width, take
                // this branch.
                if (!hoja_carta)
                {
                    Rectangle pageSize = new Rectangle(CmAUnits(10.00F), CmAUnits(20.00F));
                    float wi = pageSize.Height;
                    float hei = pageSize.Width;

                    float widthNew = wi / width;
                    float heightNew = hei / height;


                    var doc = new iTextSharp.text.Document(pageSize, 0, 0, 0, 0);
                    // FileMode.Create replaces the per-order file before any page is drawn.
                    var salida = new FileStream(outputFileName, FileMode.Create);
                    var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, salida);
                    writer.StrictImageSequence = true;

                    doc.Open();
                    int Pages = reader.NumberOfPages;

                    for (int i = 1; i <= Pages; i++)
                    {

                        doc.NewPage();

                        var page = writer.GetImportedPage(reader, i);
                        var image = iTextSharp.text.Image.GetInstance(page);

                        // _IsLetter is always true inside the outer branch, so the 792 test alone
                        // picks the rotation.
                        if (_IsLetter)
                        {
                            // 792 pt is 11 in. A page whose width equals that is a landscape
                            // letter sheet and is drawn unrotated; any other width is turned 270°.
                            if(height == 792)
                            {
                                image.RotationDegrees = 0;
                            }
                            else
                            {
                                // Worked case: a page 792 wide and 612 tall is drawn unrotated,
                                // while a page 800 wide and 700 tall is turned 270°.
                                image.RotationDegrees = 270;
                            }

                            image.ScalePercent(95f);
                            // For the unrotated case, 95% with −30 on both axes pushes the first
                            // 30 / 0.95 ≈ 31.6 pt of the source's left and bottom off the page.
                            image.SetAbsolutePosition(-30, -30f);
                        }
                        else
                        {
                            image.ScalePercent(95f);
                            image.SetAbsolutePosition(10f, 10f);
                        }

                        doc.Add(image);
                    }


                    doc.Close();
                    salida.Close();
                }
                else
                {
                    // Wide portrait pages come here, for example an upright letter page 612 wide
                    // and 792 tall.
                    Rectangle pageSize = new Rectangle(CmAUnits(10.00F), CmAUnits(20.00F));
                    float wi = pageSize.Height;
                    float hei = pageSize.Width;

                    float widthNew = wi / width;
                    float heightNew = hei / height;


                    var doc = new iTextSharp.text.Document(pageSize, 0, 0, 0, 0);
                    var salida = new FileStream(outputFileName, FileMode.Create);
                    var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, salida);
                    writer.StrictImageSequence = true;

                    doc.Open();
                    int Pages = reader.NumberOfPages;

                    for (int i = 1; i <= Pages; i++)
                    {

                        doc.NewPage();

                        var page = writer.GetImportedPage(reader, i);
                        var image = iTextSharp.text.Image.GetInstance(page);

                        if (_IsLetter)
                        {
                            // width holds the page height: 576 pt = 8 in and 432 pt = 6 in, each
                            // with its own fixed offset. Any other height is drawn full size at
                            // the origin.
                            if(width == 576 )
                            {
                                image.ScalePercent(100f);
                                // Worked case: a 576-pt-tall page at 100%, lowered 60 pt, has its
                                // top at 516 pt, about 51 pt under the page top, while its bottom
                                // 60 pt are cut.
                                image.SetAbsolutePosition(0f, -60f);
                            }
                            else if(width == 432)
                            {
                                image.ScalePercent(95f);
                                // Worked case: a 432-pt-tall page at 95% is 410.4 pt tall. Raised
                                // 120 pt, its top sits at 530.4 pt, inside the 566.93 pt page.
                                image.SetAbsolutePosition(0f, 120f);
                            }
                            else
                            {
                                image.ScalePercent(100f);
                                // Any other height, letter's 792 included, is drawn at full size
                                // from the origin, so anything above 566.93 pt is cut (225.07 pt
                                // for letter).
                                image.SetAbsolutePosition(0f, 0f);
                            }
                        }
                        else
                        {
                            image.ScalePercent(95f);
                            image.SetAbsolutePosition(10f, 10f);
                        }


                        doc.Add(image);


                    }


                    doc.Close();
                    salida.Close();
                }

            }
            else
            {
                // Pages at most 10 cm wide are copied at 95% with a 10 pt margin.
                Rectangle pageSize = new Rectangle(CmAUnits(10.00F), CmAUnits(20.00F));
                float wi = pageSize.Height;
                float hei = pageSize.Width;

                float widthNew = wi / width;
                float heightNew = hei / height;


                var doc = new iTextSharp.text.Document(pageSize, 0, 0, 0, 0);
                var salida = new FileStream(outputFileName, FileMode.Create);
                var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, salida);
                writer.StrictImageSequence = true;

                doc.Open();
                int Pages = reader.NumberOfPages;

                for (int i = 1; i <= Pages; i++)
                {

                    doc.NewPage();

                    var page = writer.GetImportedPage(reader, i);
                    var image = iTextSharp.text.Image.GetInstance(page);

                    // This branch is reached only when _IsLetter is false, so the 95% / 10 pt
                    // placement is the one that runs.
                    if (_IsLetter)
                    {
                        image.ScalePercent(100f);
                        image.SetAbsolutePosition(0f, 0f);
                    }
                    else
                    {
                        image.ScalePercent(95f);
                        image.SetAbsolutePosition(10f, 10f);
                    }


                    doc.Add(image);


                }


                doc.Close();
                salida.Close();
            }

            // Each branch closes its document before this read, so the file is complete.
            return Convert.ToBase64String(System.IO.File.ReadAllBytes(outputFileName));
        }

        /// <summary>
        /// Returns the stored base64 of the first label_type 1 row that has a tracking number.
        /// Returns null when there is no such row, because Rows[0] throws inside the try.
        /// </summary>
        public string GetLabelPDFLP(string sale_order_id)
        {
            try
            {
                clsConexion objConexion = new clsConexion();
                // The query has no ORDER BY, so with several matching rows the one taken depends
                // on the order the database returns them in.
                DataTable trackingdatatable = objConexion.TraeDataTable(
                    "select tracking_base64 from sale_order_tracking_number where sale_order_id = @sale_order_id and  tracking_number is not null AND label_type = 1",
                    new MySqlParameter[] { new MySqlParameter("@sale_order_id", sale_order_id) },
                    CommandType.Text);
                DataRow dtrowTracking = trackingdatatable.Rows[0];
                // A NULL tracking_base64 becomes "" through ToString, so callers can receive "" as
                // well as null.
                string tracking_base64 = dtrowTracking["tracking_base64"].ToString();
                return tracking_base64;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Registers a shipment and its PDF label with the logistics endpoint configured in
        /// m_configuration. Returns the parsed reply, or null when the call or the parse fails.
        /// Each lookup below expects at least one row; a missing row throws before the try and
        /// reaches the caller.
        /// </summary>
        public AttributosResponseShippingLavelLP ConfirmacionShippingLavelLP(string sale_order_id, string tracking_number, string base64, string references_order_number, string warehouse_id, string quantity, string product_id, string carrier, string shipping_id_number, string user)
        {
            clsConexion objConexion = new clsConexion();
            string endpoint = string.Empty;
            string apikey = string.Empty;
            string responseContent = "";
            string requestBody = string.Empty;
            string empresaDesc = string.Empty;

            // The configuration names must match m_configuration exactly. The endpoint, key and
            // company text are read on every call, so a change in the table takes effect on the
            // next call.
            DataTable endpointdatatable = objConexion.TraeDataTable("SELECT value FROM m_configuration where name = 'ENPOINT-LP';", new MySqlParameter[0], CommandType.Text);
            DataRow dtrowEndpoint = endpointdatatable.Rows[0];
            endpoint = dtrowEndpoint["value"].ToString();

            DataTable tokendatatable = objConexion.TraeDataTable("SELECT value FROM m_configuration where name = 'LIVERPOOL-TOKEN';", new MySqlParameter[0], CommandType.Text);
            DataRow dtrowToken = tokendatatable.Rows[0];
            apikey = dtrowToken["value"].ToString();

            DataTable companydatatable = objConexion.TraeDataTable("SELECT value FROM m_configuration where name = 'COMPANY_CONFIRM_LIVERPOOL';", new MySqlParameter[0], CommandType.Text);
            DataRow dtrowCompany = companydatatable.Rows[0];
            empresaDesc = dtrowCompany["value"].ToString();

            // Only the product's weight, length, width and height are used below.
            DataTable productdatatable = objConexion.TraeDataTable(
                "SELECT product_id,seller_sku,product_name,weight,height,width,length,category_id, product_real_cost FROM product where product_id = @product_id ",
                new MySqlParameter[] { new MySqlParameter("@product_id", product_id) }, CommandType.Text);
            DataRow dtrowProduct = productdatatable.Rows[0];

            // The warehouse row supplies the sender's contact name and address fields.
            DataTable warehousedatatable = objConexion.TraeDataTable(
                "select * from warehouse where warehouse_id = @warehouse_id;",
                new MySqlParameter[] { new MySqlParameter("@warehouse_id", warehouse_id) }, CommandType.Text);
            DataRow dtrowWarehouse = warehousedatatable.Rows[0];

            // Only the first status code found for the carrier is sent as pl3.
            DataTable statusdatatable = objConexion.TraeDataTable(
                "SELECT a.status_code, a.status_code_name FROM status_code AS a INNER JOIN carrier AS b ON a.carrier_id = b.carrier_id where b.carrier_name = @carrier ",
                new MySqlParameter[] { new MySqlParameter("@carrier", carrier) }, CommandType.Text);
            DataRow dtrowStatus = statusdatatable.Rows[0];

            // The detail join can return one row per order line. Only the first row is used, so
            // quantity comes from the caller, not this query.
            DataTable ordersdatatable = objConexion.TraeDataTable(
                "SELECT a.sale_order_id, a.shipping_recipient, a.shipping_address1,  a.shipping_address2,  a.shipping_city, a.shipping_state, a.shippinig_statecode, LTRIM(RTRIM(a.shipping_zipcode)) as zipcode, a.shipping_neighborhood, a.shipping_municipality, LTRIM(RTRIM(a.shipping_phone)) as phone, a.shipping_cost, a.comments, a.total_cost_tax_inc, zs.zipcode, zs.state, sod.quantity FROM sale_order_header AS a " +
                " left outer join zipcode_state zs on a.shipping_zipcode = zs.zipcode " +
                " left outer join sale_order_detail as sod on a.sale_order_id = sod.sale_order_id " +
                " WHERE  a.sale_order_id = @sale_order_id;",
                new MySqlParameter[] { new MySqlParameter("@sale_order_id", sale_order_id) }, CommandType.Text);
            DataRow dtrowHerder = ordersdatatable.Rows[0];

            // The requester id, centre and company code are fixed values, and centro also forms
            // the end of referencia.
            string id_solicitante = "MKPL";
            string centro = "2425";
            string empresa = "99999";
            // remision is the first 10 characters of the reference. A reference shorter than 10
            // throws here, before the try.
            string remision = references_order_number.Substring(0, 10);
            // e.g. remision "1234567890" gives referencia "12345678900000012425": 10 + 6 + 4 = 20
            // characters. That value later becomes the order's pack_id.
            string referencia = remision + "000001" + centro;
            // The area code is "0" plus the first two phone digits, e.g. "5512345678" → "055". A
            // phone shorter than two characters throws.
            string lada = "0" + dtrowHerder["phone"].ToString().Substring(0, 2);

            // Splitting on ".00" drops a whole-number decimal suffix, e.g. "12.00" → "12". A value
            // like "12.50" is kept as is, and "100.005" becomes "100".
            string[] pesoParts = dtrowProduct["weight"].ToString().Split(new string[] { ".00" }, StringSplitOptions.None);
            string[] largoParts = dtrowProduct["length"].ToString().Split(new string[] { ".00" }, StringSplitOptions.None);
            string[] anchoParts = dtrowProduct["width"].ToString().Split(new string[] { ".00" }, StringSplitOptions.None);
            string[] altoParts = dtrowProduct["height"].ToString().Split(new string[] { ".00" }, StringSplitOptions.None);

            // Split always returns at least one element, so [0] exists even when ".00" does not
            // occur, e.g. "7.5" stays "7.5".
            string peso = pesoParts[0];
            string largo = largoParts[0];
            string ancho = anchoParts[0];
            string alto = altoParts[0];

            // Remove(0, 7) keeps characters 8–10 of remision, e.g. "1234567890" → "PRODMKPL890".
            string id_peticion = "PROD" + id_solicitante + remision.Remove(0, 7);

            try
            {
                // The target is the endpoint URL read from m_configuration above.
                var client = new RestClient(endpoint);
                // -1 disables RestSharp's timeout, so a stalled endpoint blocks this call
                // indefinitely.
                client.Timeout = -1;
                var request = new RestRequest(Method.POST);
                // The key read from LIVERPOOL-TOKEN travels in an apikey header, not in
                // Authorization.
                request.AddHeader("apikey", apikey);
                request.AddHeader("Accept", "application/json");

                // The body is built by hand, so every dynamic value must pass through JsonEscape;
                // quotes or line breaks in addresses or comments would otherwise break the JSON.
                // Customer comments go into entre_calles.
                requestBody = "{\n\"hdr\":{\n\"remitente\":{\n" +
                    "\"id_solicitante\":\"" + JsonEscape(id_solicitante) + "\",\n" +
                    "\"id_peticion\":  \"" + JsonEscape(id_peticion) + "\",\n" +
                    "\"remision\":\"" + JsonEscape(remision) + "\",\n" +
                    "\"referencia\":\"" + JsonEscape(referencia) + "\",\n" +
                    "\"centro\": \"" + JsonEscape(centro) + "\",\n" +
                    "\"empresa\": \"" + JsonEscape(empresa) + "\",\n" +
                    "\"usuario\":\"" + JsonEscape(id_solicitante) + "\",\n" +
                    "\"empresaDesc\":\"" + JsonEscape(empresaDesc) + "\",\n" +
                    "\"nombre_contacto_centro\":\"" + JsonEscape(dtrowWarehouse["contact_name"].ToString()) + "\",\n" +
                    "\"calle_centro\": \"" + JsonEscape(dtrowWarehouse["address_1"].ToString()) + "\",\n" +
                    "\"num_ext_centro\":\"SN\",\n" +
                    "\"num_int_centro\": \"SN\",\n" +
                    "\"asentamiento_centro\":\"" + JsonEscape(dtrowWarehouse["city"].ToString()) + "\",\n" +
                    "\"delegacion_municipio_centro\":\"" + JsonEscape(dtrowWarehouse["address_2"].ToString()) + "\",\n" +
                    "\"estado_centro\":\"" + JsonEscape(dtrowWarehouse["state"].ToString()) + "\",\n" +
                    "\"cp_centro\":\"" + JsonEscape(dtrowWarehouse["zipcode"].ToString()) + "\"\n" +
                    "},\n\"destinatario\": {\n" +
                    "\"nombre_cliente\":\"" + JsonEscape(dtrowHerder["shipping_recipient"].ToString()) + "\",\n" +
                    "\"email_cliente\":\"\",\n" +
                    "\"lada_cliente\":\"" + JsonEscape(lada) + "\",\n" +
                    "\"tel_cliente\":\"" + JsonEscape(dtrowHerder["phone"].ToString()) + "\",\n" +
                    "\"calle_cliente\":\"" + JsonEscape(dtrowHerder["shipping_address1"].ToString()) + "\",\n" +
                    "\"num_ext_cliente\":\"" + JsonEscape(dtrowHerder["shipping_address2"].ToString()) + "\",\n" +
                    "\"num_int_cliente\":\"SN\",\n" +
                    "\"edificio_cliente\":\"\",\n" +
                    "\"entre_calles\":\"" + JsonEscape(dtrowHerder["comments"].ToString()) + "\",\n" +
                    "\"colonia_cliente\":\"" + JsonEscape(dtrowHerder["shipping_neighborhood"].ToString()) + "\",\n" +
                    "\"delegacion_municipio_cliente\":\"" + JsonEscape(dtrowHerder["shipping_municipality"].ToString()) + "\",\n" +
                    "\"ciudad_client\":\"" + JsonEscape(dtrowHerder["shipping_city"].ToString()) + "\",\n" +
                    "\"estado_cliente\":\"" + JsonEscape(dtrowHerder["shipping_state"].ToString()) + "\",\n" +
                    "\"pais_cliente\":\"Mexico\",\n" +
                    "\"cp_cliente\":\"" + JsonEscape(dtrowHerder["zipcode"].ToString()) + "\",\n" +
                    "\"lat_cliente\":\"100\",\n" +
                    "\"lng_cliente\":\"100\"\n" +
                    "},\n\"totales\":{\n" +
                    "\"no_bultos\":\"" + JsonEscape(quantity) + "\",\n" +
                    "\"peso_total\": \"" + JsonEscape(peso) + "\"\n" +
                    "}\n},\n\"articulos\": [\n{\n" +
                    "\"unidad_medida_peso\":\"KG\",\n" +
                    "\"peso\":\"" + JsonEscape(peso) + "\",\n" +
                    "\"unidad_medida_dimension\": \"CM\",\n" +
                    "\"largo\": \"" + JsonEscape(largo) + "\",\n" +
                    "\"ancho\":\"" + JsonEscape(ancho) + "\",\n" +
                    "\"alto\": \"" + JsonEscape(alto) + "\",\n" +
                    "\"precio\": \"0\",\n" +
                    "\"lp\": \"" + JsonEscape(shipping_id_number) + "\"\n" +
                    "}\n],\n\"auth\": {\n" +
                    "\"id_solicitante\": \"" + JsonEscape(id_solicitante) + "\",\n" +
                    "\"token\": \"\"\n" +
                    "},\n\"pl3\": {\n" +
                    "\"id\": \"" + JsonEscape(dtrowStatus["status_code"].ToString()) + "\",\n" +
                    "\"alias\": \"" + JsonEscape(dtrowStatus["status_code_name"].ToString()) + "\"\n" +
                    "} ,\n" +
                    "\"guiaid\": \"" + JsonEscape(tracking_number) + "\",\n" +
                    "\"etiqueta\": \"" + JsonEscape(base64) + "\",\n" +
                    "\"guiaTipoEtiqueta\": \"PDF\"\n}";

                // AddParameter with ParameterType.RequestBody sends the hand-built string as the
                // raw body, with application/json as its content type.
                request.AddParameter("application/json", requestBody, ParameterType.RequestBody);
                // Execute blocks until the endpoint answers. A non-success status still returns a
                // response, whose body is then parsed.
                IRestResponse response = client.Execute(request);
                responseContent = response.Content;
                // An empty or non-JSON body either yields null or throws, and both cases end with
                // a null return.
                var respuesta = JsonConvert.DeserializeObject<AttributosResponseShippingLavelLP>(responseContent);

                // A null reply makes this line throw, which returns null. Any TipoRespuesta other
                // than OK or ERR writes nothing.
                if (respuesta.TipoRespuesta == "OK")
                {
                    // The reply's Respuesta text is stored as an order comment of type 1 under the
                    // given user.
                    objConexion.EjecutaConsulta(
                        "INSERT INTO sale_order_comments(sale_order_id,comment_type_id,comments,user_id,date_created) VALUES(@sale_order_id,@comment_type_id,@comments,@id_user,@fecha_create)",
                        new MySqlParameter[] {
                            new MySqlParameter("@sale_order_id", sale_order_id),
                            new MySqlParameter("@comment_type_id", 1),
                            new MySqlParameter("@comments", respuesta.Respuesta),
                            new MySqlParameter("@id_user", user),
                            new MySqlParameter("@fecha_create", DateTime.Now)
                        },
                        CommandType.Text);

                    // pack_id is set only on success, so a failed attempt leaves the previous
                    // value in place.
                    objConexion.EjecutaConsulta(
                        "update sale_order_header set pack_id = @referencia where sale_order_id = @sale_order_id",
                        new MySqlParameter[] {
                            new MySqlParameter("@referencia", referencia),
                            new MySqlParameter("@sale_order_id", sale_order_id)
                        },
                        CommandType.Text);

                    // Only the OK path logs to pcg_request. Here purchase_order_id is remision and
                    // source is spelled "Liverpool", unlike the "LiverPool" used by the Confirm
                    // methods.
                    objConexion.EjecutaConsulta(
                        "INSERT INTO pcg_request (request_str, response_str, purchase_order_id, sale_order_id, date_created, source)" +
                        " VALUES (@request_str, @response_str, @purchase_order_id, @sale_order_id, @date_created, @source)",
                        new MySqlParameter[] {
                            new MySqlParameter("@request_str", requestBody),
                            new MySqlParameter("@response_str", responseContent),
                            new MySqlParameter("@purchase_order_id", remision),
                            new MySqlParameter("@sale_order_id", sale_order_id),
                            new MySqlParameter("@date_created", DateTime.Now),
                            new MySqlParameter("@source", "Liverpool")
                        },
                        CommandType.Text);
                }
                else if (respuesta.TipoRespuesta == "ERR")
                {
                    // On ERR only the comment is written; pack_id and the request log stay as they
                    // were.
                    objConexion.EjecutaConsulta(
                        "INSERT INTO sale_order_comments(sale_order_id,comment_type_id,comments,user_id,date_created) VALUES(@sale_order_id,@comment_type_id,@comments,@id_user,@fecha_create)",
                        new MySqlParameter[] {
                            new MySqlParameter("@sale_order_id", sale_order_id),
                            new MySqlParameter("@comment_type_id", 1),
                            new MySqlParameter("@comments", respuesta.Respuesta),
                            new MySqlParameter("@id_user", user),
                            new MySqlParameter("@fecha_create", DateTime.Now)
                        },
                        CommandType.Text);
                }

                // The parsed reply is returned for OK, ERR and any other TipoRespuesta alike, so
                // callers inspect it themselves.
                return respuesta;
            }
            catch (Exception ex)
            {
                // The exception is discarded, so null stands for network, parse and database
                // failures inside the try alike.
                return null;
            }
        }

        /// <summary>
        /// Reshapes only when page 1 is wider than 11 cm (about 311.8 pt). A narrower page writes
        /// nothing, and the method returns whatever file already sits at the path; it throws if
        /// there is none.
        /// </summary>
        public string ManipulatePdfFedexCoppelNew(string origenBase64, string sale_order_id)
        {
            string outputFileName = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

            // No try: decoding and file errors reach the caller.
            var reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

            Rectangle psize = reader.GetPageSize(1);
            float width = psize.Height;
            float height = psize.Width;

            // Worked case: 288 pt (4 in) is not above 311.81 pt, so such a page is not reshaped,
            // while a 612-pt page is.
            bool _IsLetter = (height > CmAUnits(11.00F));

            if (_IsLetter)
            {
                Rectangle pageSize = new Rectangle(CmAUnits(10.00F), CmAUnits(20.00F));

                var doc = new iTextSharp.text.Document(pageSize, 0, 0, 0, 0);
                var salida = new FileStream(outputFileName, FileMode.Create);
                var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, salida);
                writer.StrictImageSequence = true;

                doc.Open();
                int Pages = reader.NumberOfPages;

                // The orientation test uses page 1's measurements for every page, so a file with
                // mixed orientations gets one treatment throughout.
                for (int i = 1; i <= Pages; i++)
                {
                    // width holds the page height, so this is a portrait test. Portrait pages are
                    // turned 90°; both orientations use 80% scale at (-10, 80).
                    if (width > height)
                    {
                        doc.NewPage();

                        var page = writer.GetImportedPage(reader, i);
                        var image = iTextSharp.text.Image.GetInstance(page);

                        image.RotationDegrees = 90;
                        image.ScalePercent(80f);
                        // At 80%, x = −10 cuts the left 12.5 pt of the source (10 / 0.8), and y =
                        // 80 leaves an 80 pt strip at the bottom.
                        image.SetAbsolutePosition(-10f, 80f);

                        doc.Add(image);
                    }
                    else
                    {
                        doc.NewPage();

                        var page = writer.GetImportedPage(reader, i);
                        var image = iTextSharp.text.Image.GetInstance(page);

                        image.ScalePercent(80f);
                        image.SetAbsolutePosition(-10f, 80f);

                        doc.Add(image);
                    }
                }

                doc.Close();
                salida.Close();
            }

            return Convert.ToBase64String(System.IO.File.ReadAllBytes(outputFileName));
        }

        /// <summary>
        /// The counterpart of ManipulatePdfFedexCoppelNew: it reshapes only pages up to 11 cm wide,
        /// at 90% raised 130 pt. Wider pages leave the existing file untouched.
        /// </summary>
        public string ManipulatePdfFedexCoppelSizeNew(string origenBase64, string sale_order_id)
        {
            string outputFileName = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

            var reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

            Rectangle psize = reader.GetPageSize(1);
            float width = psize.Height;
            float height = psize.Width;

            // Same 11 cm threshold, but here only pages at most 311.81 pt wide are redrawn, such
            // as a 288-pt label.
            bool _IsLetter = (height > CmAUnits(11.00F));

            if (!_IsLetter)
            {
                Rectangle pageSize = new Rectangle(CmAUnits(10.00F), CmAUnits(20.00F));
                float wi = pageSize.Height;
                float hei = pageSize.Width;

                float widthNew = wi / width;
                float heightNew = hei / height;


                var doc = new iTextSharp.text.Document(pageSize, 0, 0, 0, 0);
                var salida = new FileStream(outputFileName, FileMode.Create);
                var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, salida);
                writer.StrictImageSequence = true;

                doc.Open();
                int Pages = reader.NumberOfPages;

                for (int i = 1; i <= Pages; i++)
                {

                    doc.NewPage();

                    var page = writer.GetImportedPage(reader, i);
                    var image = iTextSharp.text.Image.GetInstance(page);

                        image.RotationDegrees = 0;
                        image.ScalePercent(90f);
                        // Worked numbers: at 90%, raised 130 pt with a 15 pt margin, the page
                        // shows up to (566.93 − 130) / 0.9 ≈ 485.5 pt of source height and (283.46
                        // − 15) / 0.9 ≈ 298.3 pt of width.
                        image.SetAbsolutePosition(15f, 130f);

                    doc.Add(image);


                }


                doc.Close();
                salida.Close();
            }

            return Convert.ToBase64String(System.IO.File.ReadAllBytes(outputFileName));
        }
        /// <summary>
        /// Turns every page 180° at 55% onto a 10×20 cm page. The computed ratios are not used.
        /// Returns "0" on any failure.
        /// </summary>
        public string ManipulatePdfEstafetaSizeNew(string origenBase64, string sale_order_id)
        {
            try
            {
                string outputFileName = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                // Invalid base64 throws here, and the catch returns "0" before any file is opened.
                var reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

                Rectangle psize = reader.GetPageSize(1);
                float width = psize.Height;
                float height = psize.Width;

                Rectangle pageSize = new Rectangle(CmAUnits(10.00F), CmAUnits(20.00F));
                float wi = pageSize.Height;
                float hei = pageSize.Width;

                float widthNew = wi / width;
                float heightNew = hei / height;


                var doc = new iTextSharp.text.Document(pageSize, 0, 0, 0, 0);
                var salida = new FileStream(outputFileName, FileMode.Create);
                var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, salida);
                writer.StrictImageSequence = true;

                doc.Open();
                int Pages = reader.NumberOfPages;

                for (int i = 1; i <= Pages; i++)
                {

                    doc.NewPage();

                    var page = writer.GetImportedPage(reader, i);
                    var image = iTextSharp.text.Image.GetInstance(page);

                    // A 180° turn draws the label upside down relative to the source.
                    image.RotationDegrees = 180;
                    // At 55%, a 612 × 792 letter page becomes about 336.6 × 435.6 pt.
                    image.ScalePercent(55f);
                    image.SetAbsolutePosition(-20f, 50f);

                    doc.Add(image);


                }


                doc.Close();
                salida.Close();

                return Convert.ToBase64String(System.IO.File.ReadAllBytes(outputFileName));
            }
            catch(Exception ex)
            {
                return "0";
            }
        }
        /// <summary>
        /// The document is 20×10 cm landscape (pageSize.Rotate), and only the last source page is
        /// copied, turned 180° at 68%. Returns "0" on any failure.
        /// </summary>
        public string ManipulatePdfPaqueteExpress(string origenBase64, string sale_order_id)
        {
            try
            {
                string outputFileName = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                var reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));
                Rectangle psize = reader.GetPageSize(1);
                float width = psize.Height;
                float height = psize.Width;

                Rectangle pageSize = new Rectangle(CmAUnits(10.00F), CmAUnits(20.00F));
                float wi = pageSize.Height;
                float hei = pageSize.Width;

                float widthNew = wi / width;
                float heightNew = hei / height;


                // Rotate swaps the sides, giving a page about 566.93 pt wide and 283.46 pt tall.
                var doc = new iTextSharp.text.Document(pageSize.Rotate(), 0, 0, 0, 0);
                var salida = new FileStream(outputFileName, FileMode.Create);
                var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, salida);
                writer.StrictImageSequence = true;

                doc.Open();
                int Pages = reader.NumberOfPages;

                for (int i = 1; i <= Pages; i++)
                {
                    // Worked case: with 2 pages the loop skips page 1 and copies page 2; with one
                    // page it copies page 1.
                    if (i == Pages)
                    {
                        doc.NewPage();

                        var page = writer.GetImportedPage(reader, i);
                        var image = iTextSharp.text.Image.GetInstance(page);

                        image.RotationDegrees = 180;
                        image.ScalePercent(68f);
                        // At 68%, the image's box starts 60 pt from the left edge and 28 pt below
                        // the bottom edge of the landscape page.
                        image.SetAbsolutePosition(60f, -28f);

                        doc.Add(image);
                    }


                }


                doc.Close();
                salida.Close();

                return Convert.ToBase64String(System.IO.File.ReadAllBytes(outputFileName));
            }
            catch(Exception ex)
            {
                return "0";
            }


        }
    }
}
