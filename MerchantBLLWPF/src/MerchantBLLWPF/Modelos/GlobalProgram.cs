/*
 * Routes a shipment confirmation for one order to the client selected by MK and reports whether
 * the post went through. Each handled MK runs the same three steps on one client: fetch the
 * order's fulfillment data by id, build a carrier URL from carrier and tracking, then post that
 * data with tracking, qty and the URL. Every client is created on each call, whichever branch
 * runs.
 */
using System;

namespace MerchantBLLWPF.Modelos
{
    public class GlobalProgram
    {
        public bool Swichi(int MK, string id_order, string qty, string carrier, string tracking)
        {
            var fenvoriaClient = new mdlFenvoria();
            var telrizoClient = new mdlTelrizo();
            var ralverixClient = new mdlRalverix();
            var dordevioClient = new mdlDordevio();
            var brivanexClient = new mdlBrivanex();
            var solteviaClient = new mdlSoltevia();
            var monkeyClient = new mdlMonkey();
            try
            {
                string query = string.Empty;
                string URL_carrier = string.Empty;
                bool posted = false;
                // MK values outside the handled cases, and the explicit 109, 113, 114 and 115
                // cases, fall through with posted still false. They report failure without
                // contacting anything.
                switch (MK)
                {
                    case 98: query = "FenvoRia";
                        // The fetch must come first because PostFull receives its result. The
                        // carrier URL is built independently and only passed along.
                        var fenvoria = fenvoriaClient.GetOrdersFul(id_order);
                        URL_carrier = fenvoriaClient.URLcarrier(carrier, tracking);
                        posted = fenvoriaClient.PostFull(fenvoria, tracking, qty, URL_carrier);
                        break;

                    case 107: query = "Telrizo";
                        var centuron = telrizoClient.GetOrdersFul(id_order);
                        URL_carrier = telrizoClient.URLcarrier(carrier, tracking);
                        posted = telrizoClient.PostFull(centuron, tracking, qty, URL_carrier);
                        break;

                    case 108: query = "Ralverix";
                        var guts = ralverixClient.GetOrdersFul(id_order);
                        URL_carrier = ralverixClient.URLcarrier(carrier, tracking);
                        posted = ralverixClient.PostFull(guts, tracking, qty, URL_carrier);
                        break;

                    case 110: query = "Brivanex";
                        var brivanex = brivanexClient.GetOrdersFul(id_order);
                        URL_carrier = brivanexClient.URLcarrier(carrier, tracking);
                        posted = brivanexClient.PostFull(brivanex, tracking, qty, URL_carrier);
                        break;

                    case 111: query = "Dordevio";
                        var dordevio = dordevioClient.GetOrdersFul(id_order);
                        URL_carrier = dordevioClient.URLcarrier(carrier, tracking);
                        posted = dordevioClient.PostFull(dordevio, tracking, qty, URL_carrier);
                        break;

                    case 112: query = "Lemur Kids";
                        var monkey = monkeyClient.GetOrdersFul(id_order);
                        URL_carrier = monkeyClient.URLcarrier(carrier, tracking);
                        posted = monkeyClient.PostFull(monkey, tracking, qty, URL_carrier);
                        break;

                    case 116: query = "Soltevia";
                        var soltevia = solteviaClient.GetOrdersFul(id_order);
                        URL_carrier = solteviaClient.URLcarrier(carrier, tracking);
                        posted = solteviaClient.PostFull(soltevia, tracking, qty, URL_carrier);
                        break;

                    case 109: break;
                    case 113: break;
                    case 114: break;
                    case 115: break;
                }
                // This is true only when the selected client's PostFull returned true.
                return posted;
            }
            catch (Exception)
            {
                // Any exception from the fetch, the URL build or the post is swallowed and
                // reported as false. That is the same result as an unhandled MK, so callers cannot
                // tell the two apart.
                return false;
            }
        }
    }
}
