/*
 * Stamps order details onto shipping-label PDFs and ZPL text, reshapes or rasterizes label PDFs,
 * splits and merges them, and records tracking numbers read from labels in the database.
 * Base64Converter and its multi-box and warranty variants share one flow. Each writes the decoded
 * label to a fixed folder, reopens that path with a PdfStamper and picks anchor coordinates by
 * carrier name and then customer id. It then draws text on every page, closes, and reads the file
 * back as base64. Order facts such as shipping type, customer id and tracking number come from
 * small per-call queries on sale_order_header through clsConexion. LeeCodigoBarrasDePDF rasterizes
 * a label, decodes barcodes page by page, and stores each page file made by CreateSplitPDF against
 * the number decoded from it.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using Renci.SshNet;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using ZXing;
using System.Text.RegularExpressions;
using System.Web;

namespace MerchantBLLWPF.Modelos {
    /// <summary>
    /// The class has no fields, so an instance keeps no state between calls, and each method opens
    /// its own clsConexion when it needs the database. Many methods write into the same folder
    /// under names built only from sale_order_id. Base64Converter, Base64ConverterWarranty,
    /// AgregaImagen, ManipulatePdfAMPM and both Manipulate_PDF_Add_Page_Info methods all write
    /// sale_order_id.pdf. Calls for one order through different methods therefore overwrite each
    /// other's file on disk, although each returns its own result in memory.
    /// </summary>
    public class clsPDF {
        /// <summary>
        /// Converts centimetres to PDF points, which are 1/72 inch. Example: 11 cm is 11 / 2.54 *
        /// 72 ≈ 311.8 pt, and 20 cm ≈ 566.9 pt.
        /// </summary>
        private float CmAUnits(float cm) {
            return cm / 2.54f * 72f;
        }
        /// <summary>
        /// Stamps order details onto every page of a base64 PDF label and returns the stamped PDF
        /// as base64. Placement is chosen by carrier name, then by customer id. Any exception
        /// returns the input unchanged.
        /// </summary>
        public string Base64Converter(string string_b64, string sale_order_id, string product_id, string seller_sku, int quantity, string carrier_name, int customer_id, string reference_order_number) {
            // The output folder is a fixed absolute path and the file name depends only on
            // sale_order_id. Two calls for the same order therefore write the same file, and on
            // disk the later result replaces the earlier one.
            string _ruta = @"C:\MerchantExport\guias";
            string _nombrearchivo = sale_order_id + ".pdf";
            // These steps run before the try block. A string that is not valid base64 makes
            // Convert.FromBase64String throw a FormatException, and a failed disk write throws an
            // IOException. Both reach the caller as exceptions rather than the usual return of the
            // unchanged input.
            if (!Directory.Exists(_ruta)) Directory.CreateDirectory(_ruta);
            // The raw label is written first. The stamper below reopens the same path with
            // FileMode.Create and overwrites it, so this copy survives only if stamping fails.
            File.WriteAllBytes(Path.Combine(_ruta, _nombrearchivo), Convert.FromBase64String(string_b64));

            try {
                // The reader parses its own in-memory copy of the decoded bytes, not the file on
                // disk, so the truncation of that file when the FileStream below opens it does not
                // affect what the reader sees. A damaged or non-PDF input throws here, and the
                // catch answers with the original base64.
                PdfReader reader = new PdfReader(Convert.FromBase64String(string_b64));
                // The stamper writes straight to the file. The result is read back from disk only
                // after stamper.Close() has flushed it.
                FileStream _salida = new FileStream(Path.Combine(_ruta, _nombrearchivo), FileMode.Create);
                PdfStamper stamper = new PdfStamper(reader, _salida);
                // Both handles name the same built-in Helvetica with Windows-1252 encoding and no
                // embedding, so they are interchangeable. Only the size passed to SetFontAndSize
                // differs. The 8 pt detail lines use the first handle and the 15 to 40 pt banners
                // use the second. Characters outside Windows-1252 in order data cannot be shown
                // with this encoding.
                BaseFont helvetica = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                BaseFont helvetica30 = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                string _ObtieneTipoEnvio;
                // The shipping type is "" when the order row is missing or its shipping_type is
                // null. The branch chain compares it only with fixed literals: "custom",
                // "estandar", "standard", "me1" and the empty string. Each literal is tested only
                // for particular customers. A value with other casing or spelling matches none of
                // those branches, and the order continues down the chain to the later checks.
                _ObtieneTipoEnvio = this._ObtieneTipoEnvio(sale_order_id);
                string tracking_number;
                // Both values come from the same database lookup. The second copy is cut to a
                // three-character prefix that is used to pick the branch further down.
                tracking_number = this._ObtieneTrackigNumber(sale_order_id);
                string tracking_number_barra;
                tracking_number_barra = this._ObtieneTrackigNumber(sale_order_id);
                // A tracking number shorter than 3 characters, including the empty string returned
                // when none is stored yet, is kept whole.
                tracking_number_barra = tracking_number_barra.Substring(0, Math.Min(3, tracking_number_barra.Length));
                // Only the first page sets the size class and the portrait flag used by the
                // customer tables. A label whose later pages differ in size still follows page 1's
                // class, while the default carrier placement further down reads each page's own
                // width and height.
                Rectangle pagesizedoc = reader.GetPageSize(1);
                float alto = pagesizedoc.Height;
                float ancho = pagesizedoc.Width;
                // Pages wider than 11 cm (about 311.8 pt) count as the large format. Only page 1
                // is measured, and the result applies to every page.
                bool _estacarta = ancho > CmAUnits(11) ? true : false;
                bool _esalargado = false;
                // A portrait first page marks the elongated layout. This is used only by the
                // customer-102 placement for the carrier case below.
                if (alto > ancho) {
                    _esalargado = true;
                }
                // iText numbers pages from 1, so the loop runs from 1 to NumberOfPages inclusive.
                // The earlier GetPageSize(1) call already needs at least one page, so this loop
                // always has a first page to stamp.
                for (int i = 1; i <= reader.NumberOfPages; i++) {
                    // The over-content layer is painted after the page's own content, so the
                    // stamped text and any barcode appear on top of the label graphics rather than
                    // hidden under them.
                    PdfContentByte over = stamper.GetOverContent(i);
                    // One text block is opened per page. Every branch of the chain below closes it
                    // with EndText, and the branches that add a barcode image do so only after
                    // EndText. Each page's content therefore has matched begin and end text
                    // operators. A new branch must keep that pairing or the page's content stream
                    // breaks.
                    over.BeginText();
                    // 8 pt is the detail-line size. A branch that switches to a banner size
                    // changes only the current page's font state, because the next iteration gets
                    // a fresh over-content layer and sets 8 pt again here.
                    over.SetFontAndSize(helvetica, 8);
                    // These offsets position the large banner text separately from the detail
                    // block. They stay 0 unless a case sets them.
                    float _y_adicional = 0;
                    float _x_adicional = 0;
                    // These per-page dimensions are read only by the default carrier case, which
                    // places the block relative to the page's own width and height instead of
                    // fixed numbers.
                    Rectangle rectangle = reader.GetPageSize(i);
                    float _ancho = rectangle.Width;
                    float _alto = rectangle.Height;
                    float posx_border;
                    float posy_border;
                    // The match is exact and case-sensitive. "FEDEX" and "Fedex" are listed
                    // separately because other casings fall through to the default. Every case
                    // sets both coordinates so they are definitely assigned before use.
                    switch (carrier_name) {
                        case "PAQUETEXPRESS":
                            posx_border = 200; posy_border = 480;
                            break;
                        case "CARSSA":
                            posx_border = 500; posy_border = 90;
                            break;
                        case "SENDEX":
                            posx_border = 450; posy_border = 640;
                            break;
                        case "AMPM":
                            posx_border = 170; posy_border = 240;
                            break;
                        case "TRES GUERRAS":
                            posx_border = 180; posy_border = 220;
                            break;
                        case "FEDEX T1":
                            posx_border = 100; posy_border = 280;
                            break;
                        case "EXPRESS T1":
                            posx_border = 50; posy_border = 100;
                            break;
                        case "UPS T1":
                            posx_border = 150; posy_border = 80;
                            break;
                        case "CASTORES":
                            posx_border = 220; posy_border = 270;
                            break;
                        case "99Min":
                        case "99MIN T1":
                        case "99minutos":
                            // For these carrier spellings the anchor also depends on the customer.
                            // Any id without its own case takes the inner default (340, 100). No
                            // offsets are set in this group, so any banner drawn later for these
                            // names starts near the page origin.
                            switch (customer_id) {
                                case 106:
                                    posx_border = 100; posy_border = 225;
                                    break;
                                case 27:
                                    posx_border = 100; posy_border = 120;
                                    break;
                                case 81:
                                    posx_border = 100; posy_border = 10;
                                    break;
                                default:
                                    posx_border = 340; posy_border = 100;
                                    break;
                            }
                            break;
                        case "FEDEX":
                        case "Fedex":
                            // The listed customers get a detail anchor and, for most, a banner
                            // anchor in _x_adicional and _y_adicional. A customer without a case
                            // keeps the inner default (240, 570) with zero offsets. Several later
                            // branches handle customers that have no case here, so their banners
                            // are placed from 0 plus a fixed step.
                            switch (customer_id) {
                                case 100:
                                    posx_border = 130; posy_border = 750; _x_adicional = 50; _y_adicional = 700;
                                    break;
                                case 102:
                                    // For this customer the coordinates depend on the page: large
                                    // and portrait, large and landscape, or small label.
                                    if (_estacarta == true) {
                                    if (_esalargado == true) {
                                            posx_border = 110; posy_border = 730; _x_adicional = 50; _y_adicional = 700;
                                    } else {
                                            posx_border = 510; posy_border = 630; _x_adicional = 50; _y_adicional = 600;
                                        }
                                    } else {
                                        posx_border = 30; posy_border = 100; _x_adicional = 30; _y_adicional = 50;
                                    }
                                    break;
                                case 103:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 80:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 96:
                                    posx_border = 100; posy_border = 650; _x_adicional = 50; _y_adicional = 500;
                                    break;
                                case 81:
                                    posx_border = 100; posy_border = 30;
                                    break;
                                case 23:
                                    // For this customer only the size class decides. Large first
                                    // pages put the detail lines at (100, 50) and the banner at
                                    // (80, 80). Small ones use (50, 120) and (50, 60). The
                                    // portrait flag is not consulted in this case.
                                    if (_estacarta == true) {
                                        posx_border = 100; posy_border = 50; _x_adicional = 80; _y_adicional = 80;
                                    }
                                    else {
                                        posx_border = 50; posy_border = 120; _x_adicional = 50; _y_adicional = 60;
                                    }
                                    break;
                                case 53:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 27:
                                    posx_border = 100; posy_border = 650; _x_adicional = 50; _y_adicional = 500;
                                    break;
                                case 108:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 107:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 110:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 111:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 116:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 98:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 112:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 62:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 113:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 20:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                default:
                                    posx_border = 240; posy_border = 570;
                                    break;
                            }
                            break;
                        case "Express":
                            posx_border = 190; posy_border = 210;
                            break;
                        case "COPPEL EXPRESS":
                            posx_border = 50; posy_border = 50;
                            break;
                        // Several carrier names share one anchor, (20, 110), with no offsets. Case
                        // labels are exact literals, so the second label, which contains two
                        // consecutive spaces, matches only that exact spelling, and a single-space
                        // version would go to the default case.
                        case "Agencias Mercado Libre":
                        case "DHL  a sucursal":
                        case "Paquetexpress normal a domicilio":
                        case "FedEx Express Saver":
                            posx_border = 20; posy_border = 110;
                            break;
                        case "Paquetexpress Heavy Bulky a domicilio":
                            posx_border = 120; posy_border = 500;
                            break;
                        case "FedEx a sucursal":
                        case "MEL Distribution":
                        case "MEL Voluminoso":
                        case "MEL - Oversize":
                        case "MEL First Mile":
                            posx_border = 170; posy_border = 360;
                            break;
                        case "ESTAFETA EC":
                            // These offsets are used by the branch for this carrier name near the
                            // end of the chain. Tracing the +8 and +60 steps there gives a banner
                            // at (38, 63). The detail lines start at (170, 340).
                            posx_border = 170; posy_border = 340; _x_adicional = 30; _y_adicional = 3;
                            break;
                        case "ESTAFETA LTL":
                            switch (customer_id) {
                                case 106:
                                    posx_border = 150; posy_border = 100;
                                    break;
                                case 109:
                                    posx_border = 130; posy_border = 200;
                                    break;
                                case 23:
                                    posx_border = 80; posy_border = 55; _x_adicional = 50; _y_adicional = 50;
                                    break;
                                case 140:
                                    posx_border = 170; posy_border = 340; _x_adicional = 30; _y_adicional = 15;
                                    break;
                                case 102:
                                    posx_border = 350; posy_border = 400;
                                    break;
                                case 100:
                                    posx_border = 170; posy_border = 340; _x_adicional = 30; _y_adicional = 15;
                                    break;
                                default:
                                    posx_border = 170; posy_border = 340;
                                    break;
                            }
                            break;
                        case "ESTAFETA":
                        case "Estafeta":
                        case "Estafeta Estándar Domicilio":
                            // The three labels here are spellings of one carrier. The upper-cased
                            // tests in the chain below treat the first two as equal. The longer
                            // service name upper-cases to a different string, so it never reaches
                            // the barcode branches and gets only the generic five-line block.
                            switch (customer_id) {
                                case 106:
                                    posx_border = 150; posy_border = 100;
                                    break;
                                case 109:
                                    posx_border = 130; posy_border = 200;
                                    break;
                                case 23:
                                    posx_border = 80; posy_border = 55; _x_adicional = 50; _y_adicional = 50;
                                    break;
                                case 140:
                                    posx_border = 170; posy_border = 340; _x_adicional = 30; _y_adicional = 20;
                                    break;
                                case 102:
                                    posx_border = 100; posy_border = 200; _x_adicional = 30; _y_adicional = 10;
                                    break;
                                case 100:
                                    posx_border = 170; posy_border = 200; _x_adicional = 30; _y_adicional = 15;
                                    break;
                                default:
                                    posx_border = 170; posy_border = 340;
                                    break;
                            }
                            break;
                        case "DHL":
                        case "DHL T1":
                            switch (customer_id) {
                                case 102:
                                    posx_border = 110; posy_border = 20;
                                    break;
                                case 81:
                                    posx_border = 230; posy_border = 380;
                                    break;
                                default:
                                    posx_border = 230; posy_border = 300;
                                    break;
                            }
                            break;
                        case "REDPACK":
                            posx_border = 150; posy_border = 350;
                            break;
                        case "1":
                            posx_border = 200; posy_border = 50;
                            break;
                        // An empty carrier name lands here. A null name matches no case and takes
                        // the default placement. A ToUpper call in the branch chain below then
                        // throws a NullReferenceException, and the catch returns the input
                        // unchanged. For most customers that is an unconditional test further down
                        // the chain.
                        case "":
                            posx_border = 230; posy_border = 300;
                            break;

                        case "WM Logistics":
                        case "WALMART":
                            posx_border = 130; posy_border = 80;
                            break;

                        case "MEL Last Mile Delivery Cell":
                            posx_border = 50; posy_border = 300;
                            break;

                        case "Almex Estándar a domicilio":
                            posx_border = 100; posy_border = 620; _x_adicional = 15; _y_adicional = 20;
                            break;

                        case "Shopee Xpress":
                            posx_border = 120; posy_border = 150;
                            break;

                        case "FLDEXP":
                            switch (customer_id) {
                                case 81:
                                    posx_border = 100; posy_border = 30;
                                    break;
                                default:
                                    posx_border = 230; posy_border = 300;
                                    break;
                            }

                            break;

                        case "Flecha Amarilla":
                            switch (customer_id) {
                                case 23:
                                    posx_border = 100; posy_border = 200;
                                    break;
                                default:
                                    posx_border = 230; posy_border = 300;
                                    break;
                            }

                            break;

                        case "Linio Fleet - Vans":
                            switch (customer_id) {
                                case 23:
                                    posx_border = 100; posy_border = 600;
                                    break;
                                default:
                                    posx_border = 230; posy_border = 300;
                                    break;
                            }

                            break;

                        case "iMile":
                        case "Shein":
                        case "J&T Estandar":
                            switch (customer_id) {
                                case 127:
                                    posx_border = 100; posy_border = 10;
                                    break;
                                default:
                                    posx_border = 230; posy_border = 300;
                                    break;
                            }

                            break;

                        case "CODIGO ENVIO":
                            posx_border = 150; posy_border = 90;
                            break;

                        case "BigTicket":
                            posx_border = 180; posy_border = 50;
                            break;

                        default:
                            // Fallback placement. Wide pages anchor 470 pt from the right edge, so
                            // a width of 1224 pt gives x = 754. Pages taller than 450 pt use y =
                            // 660, otherwise y = 90.
                            posx_border = _ancho > 800 ? _ancho - 470 : 170;
                            posy_border = _alto > 450 ? 660 : 90;
                            break;
                    }

                    // The angle is in degrees. At 0 the detail lines stack upward by adding 10 to
                    // y. Branches that rotate to 270 add the offsets to x instead, so the lines
                    // sit side by side.
                    int _angulo = 0;

                    // Branch order matters. This customer's non-matching carriers are handled
                    // first, so the later customer-100 carrier branches only see the carriers
                    // excluded here.
                    if (customer_id == 100 && (!carrier_name.ToUpper().Contains("FEDEX") && !carrier_name.ToUpper().Contains("ESTAFETA"))) {
                        // Removes every hyphen followed by a digit. Example: "1234-5" becomes
                        // "1234". A "-A" suffix is not touched by this step.
                        string _livpedido = Regex.Replace(reference_order_number, "-[0-9]", c => "");
                        // Collapses "-A" plus a digit to "-A". Example: "1234-A7-2" becomes
                        // "1234-A7" after the first pass, then "1234-A".
                        _livpedido = Regex.Replace(_livpedido, "-A[0-9]", c => "-A");
                        // Six lines are drawn here, 10 pt apart. Read from the top of the page,
                        // the block shows QTY first and SO last, because each later line is placed
                        // 10 pt higher than the one before. The reduced reference is the third
                        // line up from the anchor.
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "Liv Pedido: " + _livpedido, posx_border, posy_border + 20, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 30, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 40, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 50, _angulo);
                        // ToUpper() == "FEDEX" matches any casing of the bare name, but not longer
                        // names such as the "T1" or "Express Saver" variants.
                        over.EndText();
                    } else if (customer_id == 102 && carrier_name.ToUpper() == "FEDEX") {

                        if (_estacarta == true) {
                            _angulo = 270;
                            over.SetFontAndSize(helvetica, 8);
                            // At 270 degrees the single long line runs down the page from the
                            // anchor. The banner uses its own offset coordinates.
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id + " | QTY: " + quantity.ToString() + " + SKU: " + product_id + "-" + seller_sku + "  | Reference: " + reference_order_number, posx_border, posy_border, _angulo);
                            over.SetFontAndSize(helvetica30, 40);
                            // Example: on a large portrait first page the long detail line starts
                            // at (110, 730) and the 40 pt banner at (50, 700), both turned 270
                            // degrees. A large landscape page moves them to (510, 630) and (50,
                            // 600).
                            over.ShowTextAligned(Element.ALIGN_LEFT, "C O P P E L", _x_adicional, _y_adicional, _angulo);
                            over.EndText();
                        } else {
                            over.SetFontAndSize(helvetica, 8);
                            // On the small label, the same content is split over two lines, the
                            // second 10 pt lower.
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id + " | QTY: " + quantity.ToString() + " + SKU: " + product_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "-" + seller_sku + "  | Reference: " + reference_order_number, posx_border, posy_border - 10, _angulo);
                            over.SetFontAndSize(helvetica30, 40);
                            // On the small label the text stays upright. The first line is at (30,
                            // 100), the second at (30, 90) and the 40 pt banner at (30, 50), using
                            // the small-label values from the customer table.
                            over.ShowTextAligned(Element.ALIGN_LEFT, "C O P P E L", _x_adicional, _y_adicional, _angulo);
                            over.EndText();
                        }
                    } else if (customer_id == 81 && carrier_name.ToUpper() == "FEDEX"  && _ObtieneTipoEnvio == "custom") {
                        // Customer 81 with the custom type uses the upright five-line block from
                        // (100, 30), the anchor the carrier table gives this customer. No offsets
                        // are set for it, so the 30 pt banner lands at (8, 100) after the fixed +8
                        // and +100 steps.
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional + 8, _y_adicional + 100, _angulo);
                        over.EndText();
                    }

                    else if (customer_id == 81 && carrier_name.ToUpper() == "FEDEX" && _ObtieneTipoEnvio == "estandar") {
                        // This spelling of the type is tested only for this customer. With zero
                        // offsets the 40 pt banner is drawn at (5, 525). Customer 81 with any
                        // other shipping type skips both of its branches and ends in the generic
                        // block at the end of the chain.
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                        over.SetFontAndSize(helvetica30, 40);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "W A L M A R T", _x_adicional + 5, _y_adicional + 525, _angulo);
                        over.EndText();
                    }
                    else if (customer_id == 80 && carrier_name.ToUpper() == "FEDEX" && _ObtieneTipoEnvio == "custom") {
                        // At 270 degrees the glyph tops face the +x direction. The second line at
                        // x - 20 therefore sits beside the first and reads after it, with a gap
                        // for the 8 pt text. The carrier table gives this customer (130, 750) for
                        // the lines and (80, 750) for the banner.
                        _angulo = 270;
                        over.SetFontAndSize(helvetica, 8);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id + " | QTY: " + quantity.ToString() + " + SKU: " + product_id, posx_border, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "-" + seller_sku + "  | Reference: " + reference_order_number, posx_border - 20, posy_border, _angulo);
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional, _y_adicional, _angulo);
                        over.EndText();
                    } else if (customer_id == 103 && carrier_name.ToUpper() == "FEDEX" && _ObtieneTipoEnvio == "custom") {
                        // Same drawing as the branch above. The carrier table gives customer 103
                        // the same anchors, (130, 750) and (80, 750), so labels for both customers
                        // carry this block in the same place.
                        _angulo = 270;
                        over.SetFontAndSize(helvetica, 8);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id + " | QTY: " + quantity.ToString() + " + SKU: " + product_id, posx_border, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "-" + seller_sku + "  | Reference: " + reference_order_number, posx_border - 20, posy_border, _angulo);
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional, _y_adicional, _angulo);
                        over.EndText();
                    }
                    else if (customer_id == 103 && carrier_name.ToUpper() == "FEDEX" && _ObtieneTipoEnvio == "standard") {
                        // This branch overrides the switch coordinates and anchors the block near
                        // the bottom-left.
                        posx_border = 100;
                        posy_border = 20;
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                        over.EndText();
                    }
                    else if (customer_id == 100 && carrier_name.ToUpper() == "FEDEX" && _ObtieneTipoEnvio == "") {
                        // The carrier table's values for this customer, (130, 750) with offsets
                        // (50, 700), are replaced here, so that table has no effect on this
                        // branch. After the +8 and +60 steps the banner's anchor is (328, 360).
                        posx_border = 180;
                        posy_border = 300;
                        _x_adicional = 320;
                        _y_adicional = 300;
                        _angulo = 270;
                        // The detail lines are drawn at 180 degrees, while _angulo is set to 270
                        // only for the banner.
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, 180);
                        // At 180 degrees the glyph tops face downward. The +10 steps therefore
                        // move each later line lower in reading terms, and this block reads SO
                        // first and QTY last, the reverse of the upright blocks.
                        over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, 180);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, 180);
                        over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, 180);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, 180);
                        over.SetFontAndSize(helvetica30, 23);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "L I V E R P O O L", _x_adicional + 8, _y_adicional + 60, _angulo);
                        over.EndText();
                    }

                    else if (customer_id == 23 && carrier_name.ToUpper() == "FEDEX") {
                        // Customer 23 keeps the upright layout. The first line sits at the anchor
                        // and the second 10 pt below it. Example on a large first page: lines at
                        // (100, 50) and (100, 40), and the 30 pt banner at (80, 80).
                        _angulo = 0;
                        over.SetFontAndSize(helvetica, 8);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id + " | QTY: " + quantity.ToString() + " + SKU: " + product_id, posx_border, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "-" + seller_sku + "  | Reference: " + reference_order_number, posx_border, posy_border - 10, _angulo);
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "L I N I O", _x_adicional, _y_adicional, _angulo);
                        over.EndText();
                    }

                    else if (customer_id == 100 && carrier_name.ToUpper() == "FEDEX") {
                        // This branch is reached only when the shipping type is not empty, because
                        // the empty-type branch for this customer comes earlier in the chain. The
                        // reduced reference shares the second line with the full reference instead
                        // of taking a line of its own.
                        _angulo = 270;
                        string _livpedido = Regex.Replace(reference_order_number, "-[0-9]", c => "");
                        _livpedido = Regex.Replace(_livpedido, "-A[0-9]", c => "-A");
                        over.SetFontAndSize(helvetica, 8);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id + " | QTY: " + quantity.ToString() + " + SKU: " + product_id + "-" + seller_sku, posx_border, posy_border, _angulo);
                        // With rotation 270, subtracting 10 from x moves the second line next to
                        // the first.
                        over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number + " Liv Pedido: " + _livpedido, posx_border - 10, posy_border, _angulo);
                        over.SetFontAndSize(helvetica30, 30);
                        over.EndText();
                    }

                    else if (customer_id == 53 && carrier_name.ToUpper() == "FEDEX") {
                        // Customer 53 uses the rotated two-line layout with the shared anchors
                        // from the carrier table: (130, 750) for the lines and (80, 750) for the
                        // 30 pt banner.
                        _angulo = 270;
                        over.SetFontAndSize(helvetica, 8);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id + " | QTY: " + quantity.ToString() + " + SKU: " + product_id, posx_border, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "-" + seller_sku + "  | Reference: " + reference_order_number, posx_border - 20, posy_border, _angulo);
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional, _y_adicional, _angulo);
                        over.EndText();
                    }
                    else if (customer_id == 96 && carrier_name.ToUpper() == "FEDEX") {
                        // Here each later line steps +10 in x. At 270 degrees that moves it toward
                        // the glyph tops, mirroring the upward stacking of the upright blocks. The
                        // lines start at (100, 650), and the 35 pt banner goes to (58, 775),
                        // traced from offsets (50, 500).
                        _angulo = 270;
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border + 10, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border + 20, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border + 30, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border + 40, posy_border, _angulo);
                        over.SetFontAndSize(helvetica30, 35);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional + 8, _y_adicional + 275, _angulo);
                        over.EndText();
                    } else if (customer_id == 127 && carrier_name.ToUpper() == "FEDEX") {
                        // This customer has no case of its own in this carrier's customer table.
                        // The inner default (240, 570) is chosen first and then replaced here by
                        // (150, 200). The offsets stay 0, so the banner lands at (5, 40).
                        posx_border = 150;
                        posy_border = 200;
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional + 5, _y_adicional + 40, _angulo);
                        over.EndText();
                    }
                    else if (customer_id == 27 && carrier_name.ToUpper() == "FEDEX" && (_ObtieneTipoEnvio == "custom" || _ObtieneTipoEnvio == "me1")) {
                        // Both "custom" and "me1" select this layout. From the carrier table the
                        // lines start at (100, 650) and step right by 10. The 35 pt banner goes to
                        // (58, 775). Other shipping types for customer 27 continue to the later
                        // checks.
                        _angulo = 270;
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border + 10, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border + 20, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border + 30, posy_border, _angulo);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border + 40, posy_border, _angulo);
                        over.SetFontAndSize(helvetica30, 35);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional + 8, _y_adicional + 275, _angulo);
                        over.EndText();
                    }

                    else {
                        // The listed customers share one rotated layout. The switch above also
                        // gives them identical coordinates.
                        if ((customer_id == 108 || customer_id == 107 || customer_id == 110 || customer_id == 111 || customer_id == 116 || customer_id == 98 || customer_id == 112 || customer_id == 113 || customer_id == 62 || customer_id == 20) && carrier_name.ToUpper() == "FEDEX") {
                            // A customer added to this list but not to the carrier table's cases
                            // would get the inner default anchor (240, 570) with zero offsets. Its
                            // banner would then be drawn at (0, 0).
                            _angulo = 270;
                            over.SetFontAndSize(helvetica, 8);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id + " | QTY: " + quantity.ToString() + " + SKU: " + product_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "-" + seller_sku + "  | Reference: " + reference_order_number, posx_border - 20, posy_border, _angulo);
                            over.SetFontAndSize(helvetica30, 30);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional, _y_adicional, _angulo);
                            over.EndText();
                        } else if (customer_id == 80 && carrier_name.ToUpper() == "FEDEX" && _ObtieneTipoEnvio == "standard") {
                            // Customer 80 with the "standard" type is tested here, inside the
                            // final else and after the list above. The carrier-table anchor is
                            // replaced by (50, 20), and the second upright line drops to y = 10.
                            _angulo = 0;
                            posx_border = 50;
                            posy_border = 20;
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id + " | QTY: " + quantity.ToString() + " + SKU: " + product_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "-" + seller_sku + "  | Reference: " + reference_order_number, posx_border, posy_border - 10, _angulo);
                            over.EndText();
                        } else if (customer_id == 132 && carrier_name.ToUpper() == "FEDEX" && _ObtieneTipoEnvio == "custom") {
                            // Customer 132 has no case in the carrier's customer table, so it
                            // starts from the inner default (240, 570) with zero offsets. The
                            // rotated banner therefore lands at (8, 780).
                            _angulo = 270;
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border + 10, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border + 20, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border + 30, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border + 40, posy_border, _angulo);
                            over.SetFontAndSize(helvetica30, 35);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional + 8, _y_adicional + 780, _angulo);
                            over.EndText();
                        } else if (carrier_name.ToUpper() == "FEDEX"  && (customer_id == 133 || customer_id == 129 || customer_id == 131 || customer_id == 134)) {
                            // These four customers also lack cases in the carrier table. Their
                            // lines start at (240, 570) and step right by 10, and the banner sits
                            // at (60, 780). Only a name that upper-cases exactly to the bare
                            // carrier name qualifies.
                            _angulo = 270;
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border + 10, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border + 20, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border + 30, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border + 40, posy_border, _angulo);
                            over.SetFontAndSize(helvetica30, 35);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional + 60, _y_adicional + 780, _angulo);
                            over.EndText();
                        } else if (customer_id == 27 && carrier_name.ToString()== "Paquetexpress normal a domicilio" && tracking_number_barra != "MEL") {

                            // ToString() on a string returns that string, so this is an exact,
                            // case-sensitive match. tracking_number_barra holds at most three
                            // characters, and any value other than exactly "MEL", including a
                            // shorter one, takes this branch. The carrier table set (20, 110) and
                            // no offsets, so the banner goes to (45, 500).
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border , posy_border + 10, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border , posy_border + 30, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                            over.SetFontAndSize(helvetica30, 30);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "ENTREGA-PQE", _x_adicional + 45, _y_adicional+500, _angulo);
                            over.EndText();

                        } else if (customer_id == 27 && carrier_name.ToString() == "FedEx Express Saver" && tracking_number_barra != "MEL") {

                            // This is the same test for the other name in the shared group. The
                            // detail lines again start at (20, 110). With zero offsets the 20 pt
                            // banner lands at (40, 350).
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                            over.SetFontAndSize(helvetica30, 20);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "ENTREGA-FedEx", _x_adicional + 40, _y_adicional + 350, _angulo);
                            over.EndText();

                        } else if (customer_id == 27 && carrier_name.ToString() == "Paquetexpress normal a domicilio" && tracking_number_barra == "MEL") {

                            // The "MEL" prefix picks a different banner text and a lower position,
                            // (40, 200), for the same carrier name handled two branches above.
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                            over.SetFontAndSize(helvetica30, 20);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "ENTREGA-MELI", _x_adicional + 40, _y_adicional + 200, _angulo);
                            over.EndText();

                        } else if (customer_id == 27 && carrier_name.ToString() == "Almex Estándar a domicilio") {

                            // This carrier case sets offsets (15, 20), so the 15 pt banner lands
                            // at (60, 520). The detail lines start at (100, 620) and stack up to y
                            // = 660.
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                            over.SetFontAndSize(helvetica30, 15);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "TRANSPORTADORA - ALMEX", _x_adicional + 45, _y_adicional + 500, _angulo);
                            over.EndText();

                        } else if (customer_id == 27 && carrier_name.ToString() == "Paquetexpress Heavy Bulky a domicilio") {

                            // The carrier table gives (120, 500) and no offsets. The detail lines
                            // run from y = 500 to y = 540, and the banner at (40, 560) sits just
                            // above them.
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                            over.SetFontAndSize(helvetica30, 20);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "ENTREGA-PQE", _x_adicional + 40, _y_adicional + 560, _angulo);
                            over.EndText();

                        } else if (customer_id == 27 && carrier_name.ToString() == "FedEx Express Saver" && tracking_number_barra == "MEL") {

                            // This is the "MEL" variant for the same carrier name as the non-MEL
                            // branch above. The banner moves from (40, 350) to (40, 230).
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                            over.SetFontAndSize(helvetica30, 20);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "ENTREGA-MELI", _x_adicional + 40, _y_adicional + 230, _angulo);
                            over.EndText();

                        } else if (carrier_name.ToUpper() == "FEDEX T1") {

                            // This test upper-cases the name, so any casing of the T1 name reaches
                            // here, but its carrier-table case is exact. The exact spelling gives
                            // lines from (100, 280) and a banner at (8, 250). Another casing gets
                            // the size-based default anchor with zero offsets. Customer 100 with
                            // this name also lands here.
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                            over.SetFontAndSize(helvetica30, 35);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "F E D E X - T 1", _x_adicional + 8, _y_adicional + 250, _angulo);
                            over.EndText();

                        } else if (customer_id == 140 && carrier_name.ToUpper() == "ESTAFETA") {
                            // The banner here is drawn at 90 degrees, held in a separate local,
                            // while the detail lines keep _angulo.
                            int barcodex = 40;
                            int barcodey = 5;
                            int angulo = 90;

                            // For customer 140 only names that upper-case to the bare carrier name
                            // reach this branch. The carrier table gave offsets (30, 20), so the
                            // 90 degree banner starts at (38, 80) and runs up the page.
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                            over.SetFontAndSize(helvetica30, 23);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "V A L O R - P L U S", _x_adicional + 8, _y_adicional + 60, angulo);
                            // The text block is closed before the barcode image is added, because
                            // images are drawn outside a BT/ET text block.
                            over.EndText();

                            Barcode128 code128 = new Barcode128();
                            // The barcode encodes the full tracking number, not the
                            // three-character prefix.
                            code128.Code = tracking_number;
                            code128.CodeType = Barcode.CODE128;

                            Image img128 = code128.CreateImageWithBarcode(over, null, null);
                            // The barcode's lower-left corner is (48, 65), built from the fixed 40
                            // and 5 plus the +8 and +60 steps. ScaleToFit below changes its size
                            // but not this corner.
                            img128.SetAbsolutePosition(barcodex + 8, barcodey + 60);
                            // ScaleToFit keeps the aspect ratio and limits the barcode to 200 ×
                            // 100 pt. The lower-left corner stays at the absolute position set
                            // just before.
                            img128.ScaleToFit(200, 100);
                            over.AddImage(img128);
                        } else if (customer_id == 102 && carrier_name.ToUpper() == "ESTAFETA") {
                            // Customer 102's offsets for this carrier are (30, 10), so the upright
                            // 23 pt banner lands at (38, 70). The barcode's lower-left corner is
                            // at (48, 80). The detail lines start at (100, 200).
                            int barcodex = 40;
                            int barcodey = 20;

                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                            over.SetFontAndSize(helvetica30, 23);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "C O P P E L", _x_adicional + 8, _y_adicional + 60, _angulo);
                            over.EndText();

                            Barcode128 code128 = new Barcode128();
                            code128.Code = tracking_number;
                            code128.CodeType = Barcode.CODE128;

                            Image img128 = code128.CreateImageWithBarcode(over, null, null);
                            img128.SetAbsolutePosition(barcodex + 8, barcodey + 60);
                            img128.ScaleToFit(200, 100);
                            over.AddImage(img128);
                        } else if (customer_id == 100 && carrier_name.ToUpper() == "ESTAFETA") {
                            // Customer 100 reaches this branch because the first test of the chain
                            // excludes names containing this carrier's word. Offsets (30, 15) put
                            // the banner at (38, 75), and the barcode goes to (58, 100).
                            int barcodex = 50;
                            int barcodey = 40;

                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                            over.SetFontAndSize(helvetica30, 23);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "L I V E R P O O L", _x_adicional + 8, _y_adicional + 60, _angulo);
                            over.EndText();

                            Barcode128 code128 = new Barcode128();
                            code128.Code = tracking_number;
                            code128.CodeType = Barcode.CODE128;

                            Image img128 = code128.CreateImageWithBarcode(over, null, null);
                            img128.SetAbsolutePosition(barcodex + 8, barcodey + 60);
                            img128.ScaleToFit(200, 100);
                            over.AddImage(img128);

                        } else if (carrier_name.ToUpper() == "ESTAFETA EC") {
                            // Every customer with this name reaches this branch, since no earlier
                            // branch matches it. That includes customer 140, whose own branch
                            // above requires the bare name. The barcode's corner is (58, 70).
                            int barcodex = 50;
                            int barcodey = 10;

                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                            over.SetFontAndSize(helvetica30, 23);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "E N V Í O - C L I C K", _x_adicional + 8, _y_adicional + 60, _angulo);
                            over.EndText();

                            Barcode128 code128 = new Barcode128();
                            code128.Code = tracking_number;
                            code128.CodeType = Barcode.CODE128;

                            Image img128 = code128.CreateImageWithBarcode(over, null, null);
                            img128.SetAbsolutePosition(barcodex + 8, barcodey + 60);
                            img128.ScaleToFit(200, 100);
                            over.AddImage(img128);
                        } else if (carrier_name.ToUpper() == "ESTAFETA LTL") {
                            // Only the five upright detail lines are drawn, at the anchor from
                            // this name's customer table. No banner and no barcode are added.
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                            over.EndText();
                        }
                        else {
                            // This is the generic upright five-line block. It covers every
                            // combination not matched above, for example carriers without special
                            // branches and customers whose shipping type matched none of the
                            // tested literals.
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, _angulo);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity.ToString(), posx_border, posy_border + 40, _angulo);
                            over.EndText();
                        }
                    }

                }
                // The stamper must close before the reader and before reading the file, or the
                // output is incomplete.
                stamper.Close();
                // The output stream and then the reader are closed after the stamper. That
                // releases the file handle, so File.ReadAllBytes below can open the same path.
                _salida.Close();
                reader.Close();

                string filetoread = Path.Combine(_ruta, _nombrearchivo);
                // The returned bytes are those of the stamped file just written, not the input.
                // Any earlier file of the same name has already been replaced.
                string result = Convert.ToBase64String(File.ReadAllBytes(filetoread));
                // The pause happens after the file has been read and does not affect the returned
                // data.
                Thread.Sleep(250);
                return result;
            } catch (Exception e) {
                // The catch hands back the caller's own string. A result equal to the input is
                // therefore the only sign a caller gets that stamping did not happen.
                return string_b64;
            }
        }
        /// <summary>
        /// This variant stamps only the comments text, at 30 pt, for one box of a multi-box order.
        /// Each box is written to its own file, sale_order_id_posicion.pdf.
        /// </summary>
        public string Base64ConverterMultiBox(string string_b64, string sale_order_id, string carrier_name, string reference_order_number, string comments, int posicion) {
            string _ruta = @"C:\MerchantExport\guias";
            // The position suffix keeps each box in its own file. The pattern sale_order_id_N.pdf
            // is also the one CreateSplitPDF uses for page N, so box N and split page N of the
            // same order share a path and overwrite each other.
            string _nombrearchivo = sale_order_id + "_" + posicion + ".pdf";
            if (!Directory.Exists(_ruta)) Directory.CreateDirectory(_ruta);
            // As in Base64Converter, this write sits outside the try. Bad base64 or a failed write
            // throws to the caller instead of returning the input.
            File.WriteAllBytes(Path.Combine(_ruta, _nombrearchivo), Convert.FromBase64String(string_b64));

            try {
                PdfReader reader = new PdfReader(Convert.FromBase64String(string_b64));
                FileStream _salida = new FileStream(Path.Combine(_ruta, _nombrearchivo), FileMode.Create);
                PdfStamper stamper = new PdfStamper(reader, _salida);
                BaseFont helvetica = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                BaseFont helvetica30 = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                string _ObtieneTipoEnvio;
                _ObtieneTipoEnvio = this._ObtieneTipoEnvio(sale_order_id);
                string _customer_id;
                // The customer id is read from the database as a string. int.Parse throws if it is
                // empty or non-numeric, and the catch then returns the input unchanged.
                _customer_id = this._ObtienerCustomer_id(sale_order_id);
                string tracking_number;
                tracking_number = this._ObtieneTrackigNumber(sale_order_id);
                // Only the three-character prefix is kept (a shorter one whole), so the full
                // tracking number is not available later in this method.
                tracking_number = tracking_number.Substring(0, Math.Min(3, tracking_number.Length));

                Rectangle pagesizedoc = reader.GetPageSize(1);
                float alto = pagesizedoc.Height;
                float ancho = pagesizedoc.Width;
                // Page 1 sets the size class and the portrait flag for all pages. The size class
                // feeds the anchors of customers 102 and 23, and the portrait flag is used only
                // for customer 102.
                bool _estacarta = ancho > CmAUnits(11) ? true : false;
                bool _esalargado = false;
                if (alto > ancho) {
                    _esalargado = true;
                }
                for (int i = 1; i <= reader.NumberOfPages; i++) {
                    PdfContentByte over = stamper.GetOverContent(i);
                    over.BeginText();
                    // Every branch below switches to 30 pt before it draws, so this 8 pt setting
                    // never becomes the size of any text on a multi-box label.
                    over.SetFontAndSize(helvetica, 8);
                    float _y_adicional = 0;
                    float _x_adicional = 0;
                    Rectangle rectangle = reader.GetPageSize(i);
                    float _ancho = rectangle.Width;
                    float _alto = rectangle.Height;
                    float posx_border;
                    float posy_border;
                    // This table has its own values and differs from Base64Converter's in several
                    // entries. For example, customer 103's anchor is (280, 640) here and (130,
                    // 750) there, and the bulk variant shares the main customer table. An edit to
                    // one table does not carry over to the other.
                    switch (carrier_name) {
                        case "PAQUETEXPRESS":
                            posx_border = 200; posy_border = 480;
                            break;
                        case "CARSSA":
                            posx_border = 500; posy_border = 90;
                            break;
                        case "SENDEX":
                            posx_border = 450; posy_border = 640;
                            break;
                        case "AMPM":
                            posx_border = 170; posy_border = 240;
                            break;
                        case "TRES GUERRAS":
                            posx_border = 180; posy_border = 220;
                            break;
                        case "FEDEX T1":
                            posx_border = 100; posy_border = 280;
                            break;
                        case "EXPRESS T1":
                            posx_border = 50; posy_border = 50;
                            break;
                        case "UPS T1":
                            posx_border = 150; posy_border = 80;
                            break;
                        case "CASTORES":
                            posx_border = 220; posy_border = 270;
                            break;
                        case "99Min":
                        case "99MIN T1":
                        case "99minutos":
                            switch (int.Parse(_customer_id)) {
                                case 106:
                                    posx_border = 100; posy_border = 225;
                                    break;
                                case 27:
                                    posx_border = 100; posy_border = 120;
                                    break;
                                case 81:
                                    posx_border = 100; posy_border = 10;
                                    break;
                                default:
                                    posx_border = 340; posy_border = 100;
                                    break;
                            }
                            break;
                        case "FEDEX":
                        case "Fedex":
                            switch (int.Parse(_customer_id)) {
                                case 100:
                                    posx_border = 130; posy_border = 750; _x_adicional = 50; _y_adicional = 700;
                                    break;
                                case 102:
                                    if (_estacarta == true) {
                                    if (_esalargado == true) {
                                            posx_border = 110; posy_border = 730; _x_adicional = 50; _y_adicional = 700;
                                    }
                                    else {
                                            posx_border = 510; posy_border = 630; _x_adicional = 50; _y_adicional = 600;
                                    }
                                    }
                                    else {
                                        posx_border = 30; posy_border = 100; _x_adicional = 30; _y_adicional = 50;
                                    }
                                    break;
                                case 103:
                                    posx_border = 280; posy_border = 640; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 80:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 96:
                                    posx_border = 100; posy_border = 650; _x_adicional = 50; _y_adicional = 500;
                                    break;
                                case 81:
                                    posx_border = 100; posy_border = 30;
                                    break;
                                case 23:
                                    if (_estacarta == true) {
                                        posx_border = 100; posy_border = 50; _x_adicional = 80; _y_adicional = 80;
                                    }
                                    else {
                                        posx_border = 50; posy_border = 120; _x_adicional = 50; _y_adicional = 60;
                                    }
                                    break;
                                case 53:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 27:
                                    posx_border = 250; posy_border = 650; _x_adicional = 50; _y_adicional = 500;
                                    break;
                                case 108:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 107:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 110:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 111:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 116:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 98:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 112:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 62:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 113:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 20:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                default:
                                    posx_border = 240; posy_border = 570;
                                    break;
                            }
                            break;
                        case "Express":
                            posx_border = 190; posy_border = 210;
                            break;
                        case "COPPEL EXPRESS":
                            posx_border = 50; posy_border = 50;
                            break;
                        case "Agencias Mercado Libre":
                        case "DHL  a sucursal":
                        case "Paquetexpress normal a domicilio":
                        case "FedEx Express Saver":
                            posx_border = 20; posy_border = 110;
                            break;
                        case "Paquetexpress Heavy Bulky a domicilio":
                            posx_border = 120; posy_border = 500;
                            break;
                        case "FedEx a sucursal":
                        case "MEL Distribution":
                        case "MEL Voluminoso":
                            posx_border = 170; posy_border = 360;
                            break;
                        case "ESTAFETA":
                        case "Estafeta":
                        // The bulk variant shares this customer table here, so it gets the same
                        // anchors as the other spellings of this carrier.
                        case "ESTAFETA LTL":
                        case "Estafeta Estándar Domicilio":
                            switch (int.Parse(_customer_id)) {
                                case 106:
                                    posx_border = 150; posy_border = 100;
                                    break;
                                case 109:
                                    posx_border = 130; posy_border = 200;
                                    break;
                                case 23:
                                    posx_border = 80; posy_border = 55; _x_adicional = 50; _y_adicional = 50;
                                    break;
                                case 102:
                                    posx_border = 340; posy_border = 400;
                                    break;
                                default:
                                    posx_border = 170; posy_border = 340;
                                    break;
                            }
                            break;
                        case "DHL":
                        case "DHL T1":
                            switch (int.Parse(_customer_id)) {
                                case 102:
                                    posx_border = 110; posy_border = 20;
                                    break;
                                case 81:
                                    posx_border = 230; posy_border = 380;
                                    break;
                                default:
                                    posx_border = 230; posy_border = 300;
                                    break;
                            }
                            break;
                        case "REDPACK":
                            posx_border = 150; posy_border = 350;
                            break;
                        case "1":
                            posx_border = 200; posy_border = 50;
                            break;
                        case "":
                            posx_border = 230; posy_border = 300;
                            break;

                        case "WM Logistics":
                        case "WALMART":
                            posx_border = 130; posy_border = 80;
                            break;

                        case "MEL Last Mile Delivery Cell":
                            posx_border = 50; posy_border = 300;
                            break;

                        case "Shopee Xpress":
                            posx_border = 120; posy_border = 150;
                            break;

                        case "FLDEXP":
                            switch (int.Parse(_customer_id)) {
                                case 81:
                                    posx_border = 100; posy_border = 30;
                                    break;
                                default:
                                    posx_border = 230; posy_border = 300;
                                    break;
                            }

                            break;

                        case "Flecha Amarilla":
                            switch (int.Parse(_customer_id)) {
                                case 23:
                                    posx_border = 100; posy_border = 200;
                                    break;
                                default:
                                    posx_border = 230; posy_border = 300;
                                    break;
                            }

                            break;

                        case "Linio Fleet - Vans":
                            switch (int.Parse(_customer_id)) {
                                case 23:
                                    posx_border = 100; posy_border = 600;
                                    break;
                                default:
                                    posx_border = 230; posy_border = 300;
                                    break;
                            }

                            break;

                        case "iMile":
                        case "Shein":
                        case "J&T Estandar":
                            switch (int.Parse(_customer_id)) {
                                case 127:
                                    posx_border = 100; posy_border = 10;
                                    break;
                                default:
                                    posx_border = 230; posy_border = 300;
                                    break;
                            }

                            break;

                        case "CODIGO ENVIO":
                            posx_border = 150; posy_border = 90;
                            break;

                        case "BigTicket":
                            posx_border = 180; posy_border = 50;
                            break;

                        default:
                            posx_border = _ancho > 800 ? _ancho - 470 : 170;
                            posy_border = _alto > 450 ? 660 : 90;
                            break;
                    }

                    int _angulo = 0;

                    // This first test excludes only names containing one carrier word.
                    // Base64Converter's first test excludes two. So customer 100 with the other
                    // excluded word in its carrier name is handled here, at the plain anchor and
                    // upright.
                    if (int.Parse(_customer_id) == 100 && (!carrier_name.ToUpper().Contains("FEDEX"))) {
                        over.SetFontAndSize(helvetica, 30);
                        string _livpedido = Regex.Replace(reference_order_number, "-[0-9]", c => "");
                        _livpedido = Regex.Replace(_livpedido, "-A[0-9]", c => "-A");
                        // The "?? \"\"" guards against null comments. Branches that prepend " "
                        // concatenate, which already turns null into an empty string.
                        over.ShowTextAligned(Element.ALIGN_LEFT, comments ?? "", posx_border, posy_border, _angulo);
                        over.EndText();
                    } else if (int.Parse(_customer_id) == 102 && carrier_name.ToUpper() == "FEDEX") {

                        if (_estacarta == true) {
                            _angulo = 270;
                            over.SetFontAndSize(helvetica, 30);
                            // On large pages the comments run down the page at 270 degrees from
                            // (110, 730) or (510, 630), depending on orientation. The leading
                            // space shifts the visible text by one space width along that
                            // direction.
                            over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                            over.EndText();
                        } else {
                            over.SetFontAndSize(helvetica, 30);
                            // On small labels the comments stay upright at (30, 100), the
                            // small-label anchor from this method's table.
                            over.ShowTextAligned(Element.ALIGN_LEFT, comments ?? "", posx_border, posy_border, _angulo);
                            over.EndText();
                        }
                    } else if (int.Parse(_customer_id) == 81 && carrier_name.ToUpper() == "FEDEX" && _ObtieneTipoEnvio == "custom") {
                        over.SetFontAndSize(helvetica, 30);
                        // Customer 81 with either the custom or the estandar type gets the same 30
                        // pt comments at (100, 30). The type only decides which branch runs, not
                        // how the result looks.
                        over.ShowTextAligned(Element.ALIGN_LEFT, comments ?? "", posx_border, posy_border, _angulo);
                        over.EndText();
                    }

                    else if (int.Parse(_customer_id) == 81 && carrier_name.ToUpper() == "FEDEX" && _ObtieneTipoEnvio == "estandar") {
                        over.SetFontAndSize(helvetica, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, comments ?? "", posx_border, posy_border, _angulo);
                        over.EndText();
                    }
                    else if (int.Parse(_customer_id) == 80 && carrier_name.ToUpper() == "FEDEX" && _ObtieneTipoEnvio == "custom") {
                        _angulo = 270;
                        over.SetFontAndSize(helvetica, 30);
                        // Customer 80 with the custom type gets the comments rotated to 270
                        // degrees at the table anchor (130, 750).
                        over.ShowTextAligned(Element.ALIGN_LEFT, comments ?? "", posx_border, posy_border, _angulo);
                        over.EndText();
                    } else if(int.Parse(_customer_id) == 103 && carrier_name.ToUpper() == "FEDEX" && _ObtieneTipoEnvio == "custom") {
                        _angulo = 270;
                        over.SetFontAndSize(helvetica, 30);
                        // Customer 103 with the custom type gets the rotated comments at (280,
                        // 640), this method's own value for that customer.
                        over.ShowTextAligned(Element.ALIGN_LEFT, comments ?? "", posx_border, posy_border, _angulo);
                        over.EndText();
                    } 
                     else if (int.Parse(_customer_id) == 103 && carrier_name.ToUpper() == "FEDEX" && _ObtieneTipoEnvio == "standard") {
                        // Customer 103 with the standard type has its table anchor replaced by the
                        // fixed point (100, 20), and the text stays upright.
                        posx_border = 100;
                        posy_border = 20;
                        over.SetFontAndSize(helvetica, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();
                    }
                    else if (int.Parse(_customer_id) == 100 && carrier_name.ToUpper() == "FEDEX" && _ObtieneTipoEnvio == "") {
                        // The table's (130, 750) is replaced by (100, 20). At 180 degrees the text
                        // runs leftward from x = 100 and upside down, so its glyphs hang below the
                        // baseline.
                        posx_border = 100;
                        posy_border = 20;
                        over.SetFontAndSize(helvetica30, 30);
                        // This block is drawn at a fixed 180 degrees.
                        over.ShowTextAligned(Element.ALIGN_LEFT, comments ?? "", posx_border, posy_border, 180);
                        over.EndText();
                    } else if (int.Parse(_customer_id) == 23 && carrier_name.ToUpper() == "FEDEX") {
                        _angulo = 0;
                        over.SetFontAndSize(helvetica, 30);
                        // Customer 23 keeps the comments upright at its size-dependent anchor:
                        // (100, 50) on large pages and (50, 120) on small ones.
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();
                    } else if (int.Parse(_customer_id) == 100 && carrier_name.ToUpper() == "FEDEX") {
                        // This branch is reached only for a non-empty shipping type, because the
                        // empty-type branch above runs first for this customer.
                        _angulo = 270;
                        string _livpedido = Regex.Replace(reference_order_number, "-[0-9]", c => "");
                        _livpedido = Regex.Replace(_livpedido, "-A[0-9]", c => "-A");
                        over.SetFontAndSize(helvetica, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();
                    }

                    else if (int.Parse(_customer_id) == 53 && carrier_name.ToUpper() == "FEDEX") {
                        _angulo = 270;
                        over.SetFontAndSize(helvetica, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();
                    }
                    else if (int.Parse(_customer_id) == 96 && carrier_name.ToUpper() == "FEDEX") {
                        _angulo = 270;
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();
                    } else if (int.Parse(_customer_id) == 127 && carrier_name.ToUpper() == "FEDEX") {
                        posx_border = 150;
                        posy_border = 200;
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();
                    }
                    else if (int.Parse(_customer_id) == 27 && carrier_name.ToUpper() == "FEDEX" && (_ObtieneTipoEnvio == "custom" || _ObtieneTipoEnvio == "me1")) {
                        _angulo = 270;
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();
                    }

                    else if ((int.Parse(_customer_id) == 108 || int.Parse(_customer_id) == 107 || int.Parse(_customer_id) == 110 || int.Parse(_customer_id) == 111 || int.Parse(_customer_id) == 116 || int.Parse(_customer_id) == 98 || int.Parse(_customer_id) == 112 || int.Parse(_customer_id) == 113 || int.Parse(_customer_id) == 62 || int.Parse(_customer_id) == 20) && carrier_name.ToUpper() == "FEDEX") {
                        _angulo = 270;
                        over.SetFontAndSize(helvetica, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();
                    } else if (int.Parse(_customer_id) == 80 && carrier_name.ToUpper() == "FEDEX" && _ObtieneTipoEnvio == "standard") {
                        _angulo = 0;
                        // The table anchor is replaced by (50, 20), and the angle is set back to 0
                        // so the comments are drawn upright near the bottom-left.
                        posx_border = 50;
                        posy_border = 20;
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();
                    } else if (int.Parse(_customer_id) == 132 && carrier_name.ToUpper() == "FEDEX" && _ObtieneTipoEnvio == "custom") {
                        _angulo = 270;
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();
                    } else if (carrier_name.ToUpper() == "FEDEX" && (int.Parse(_customer_id) == 133 || int.Parse(_customer_id) == 129 || int.Parse(_customer_id) == 131 || int.Parse(_customer_id) == 134)) {
                        _angulo = 270;
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();
                    } else if (int.Parse(_customer_id) == 27 && carrier_name.ToString() == "Paquetexpress normal a domicilio" && tracking_number != "MEL") {

                        // tracking_number was cut to its first three characters above, so these
                        // tests compare that prefix with "MEL". Both branches for this carrier
                        // name draw 30 pt comments at (20, 110), but only the non-MEL one pads the
                        // text with a leading space.
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();

                    }
                    else if (int.Parse(_customer_id) == 27 && carrier_name.ToString() == "FedEx Express Saver" && tracking_number != "MEL") {

                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();

                    }  else if (int.Parse(_customer_id) == 27 && carrier_name.ToString() == "Paquetexpress normal a domicilio" && tracking_number == "MEL") {

                        over.SetFontAndSize(helvetica30, 30);
                        // The MEL case of this carrier name passes null comments through the null
                        // check rather than padding with a space.
                        over.ShowTextAligned(Element.ALIGN_LEFT, comments ?? "", posx_border, posy_border, _angulo);
                        over.EndText();

                    } else if (int.Parse(_customer_id) == 27 && carrier_name.ToString() == "Paquetexpress Heavy Bulky a domicilio") {

                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();

                    } else if (int.Parse(_customer_id) == 27 && carrier_name.ToString() == "FedEx Express Saver" && tracking_number == "MEL") {

                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();

                    } else if (carrier_name.ToUpper() == "FEDEX T1") {

                        // Any casing of the T1 name reaches here, for every customer not caught
                        // earlier. Its anchor comes from the table only when the spelling matches
                        // the exact case label.
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, comments ?? "", posx_border, posy_border, _angulo);
                        over.EndText();

                    } else if (int.Parse(_customer_id) == 27 && carrier_name.ToString() == "FEDEX") {
                        // ToString() on a string returns it unchanged, so only the exact
                        // upper-case bare name matches. Customer 27 reaches this branch only with
                        // that name and a shipping type other than custom or me1. The mixed-case
                        // spelling goes on to the final else, which draws upright.
                        _angulo = 270;
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();

                    } 
                     else {
                        // Every combination not matched above gets upright 30 pt comments with a
                        // leading space, at the table or default anchor.
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, " " + comments, posx_border, posy_border, _angulo);
                        over.EndText();
                    }
                }
                stamper.Close();
                _salida.Close();
                reader.Close();

                string filetoread = Path.Combine(_ruta, _nombrearchivo);
                string result = Convert.ToBase64String(File.ReadAllBytes(filetoread));
                Thread.Sleep(250);
                return result;
            } catch (Exception e) {
                // As with the other stampers, the input itself comes back on any failure,
                // including an unparsable customer id.
                return string_b64;
            }
        }
        /// <summary>
        /// Re-lays each page of a label onto a 10 × 20 cm page (about 283.5 × 566.9 pt) as an
        /// image, with no margins. Returns "0" on any failure instead of the input.
        /// </summary>
        public string ManipulatePdfAMPM(string origenBase64, string sale_order_id) {
            try {
                // This writes over the same sale_order_id.pdf as Base64Converter. The folder is
                // not created here, so on a machine without it the FileStream throws and the
                // method returns "0".
                string dest = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";

                // Nothing is written to disk before the try, so bad base64 is caught here and
                // answered with "0" rather than thrown.
                PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(origenBase64)));

                Rectangle pagesizedoc = reader.GetPageSize(1);
                float alto = pagesizedoc.Height;
                float ancho = pagesizedoc.Width;
                // Only page 1 is classified, and every page is then scaled by the same percentage.
                bool _estacarta = ancho > CmAUnits(11) ? true : false;

                // The target page size is fixed, whatever the size of the source page.
                Rectangle pageSize = new Rectangle(CmAUnits(10), CmAUnits(20));

                float destinationHeight = pageSize.Height;
                float destinationWidth = pageSize.Width;

                float heightScalePercent = destinationHeight / alto;
                float widthScalePercent = destinationWidth / ancho;

                // Zero margins make the absolute image positions below count from the page edges.
                Document doc = new Document(pageSize, 0, 0, 0, 0);
                FileStream _salida = new FileStream(dest, FileMode.Create);
                PdfWriter writer = PdfWriter.GetInstance(doc, _salida);
                // StrictImageSequence keeps each page image in the order it was added, so page i
                // lands on output page i.
                writer.StrictImageSequence = true;
                doc.Open();

                int totalPagesSource = reader.NumberOfPages;
                for (int i = 1; i <= totalPagesSource; i++) {
                    // NewPage has no effect while the current page is still empty. The first call
                    // therefore does not leave a blank page before the first image.
                    doc.NewPage();
                    // The source page is wrapped as a template and placed like an image. Its
                    // vector content is kept and not rasterized.
                    PdfImportedPage page = writer.GetImportedPage(reader, i);
                    iTextSharp.text.Image imageOfPage = iTextSharp.text.Image.GetInstance(page);
                    if (_estacarta == true) {
                        // Large-format sources are scaled to 90% and small ones to 98%. Both are
                        // placed 100 pt above the bottom edge.
                        imageOfPage.ScalePercent(90);
                        // Example: a 612 × 792 pt letter source becomes 550.8 × 712.8 pt at 90%
                        // and is anchored at (0, 100) on the 283.5 × 566.9 pt page.
                        imageOfPage.SetAbsolutePosition(0, 100);
                    } else {
                        // Example: a 288 × 432 pt source, which is below the 311.8 pt threshold,
                        // becomes about 282.2 × 423.4 pt at 98%, anchored at (0, 100).
                        imageOfPage.ScalePercent(98f);
                        imageOfPage.SetAbsolutePosition(0, 100);
                    }
                    doc.Add(imageOfPage);
                }
                // Closing the document finishes the PDF. The stream is then closed so the file can
                // be read back in full as the result.
                doc.Close();
                _salida.Close();
                return Convert.ToBase64String(File.ReadAllBytes(dest));
            }
            catch (Exception e) {
                // "0" signals failure here, unlike the stampers, which return their input.
                return "0";
            }
        }
        /// <summary>
        /// Stamps a warranty marker with the order number on every page. Placement rules follow the
        /// main stamper, with fewer carrier cases. Any exception returns the input unchanged.
        /// </summary>
        public string Base64ConverterWarranty(string string_b64, string sale_order_id, string carrier_name, int customer_id) {
            string _ruta = @"C:\MerchantExport\guias";
            // The file name matches Base64Converter's, so a warranty stamp replaces that order's
            // stamped label on disk.
            string _nombrearchivo = sale_order_id + ".pdf";
            if (!Directory.Exists(_ruta)) Directory.CreateDirectory(_ruta);
            File.WriteAllBytes(Path.Combine(_ruta, _nombrearchivo), Convert.FromBase64String(string_b64));

            try {
                PdfReader reader = new PdfReader(Convert.FromBase64String(string_b64));
                FileStream _salida = new FileStream(Path.Combine(_ruta, _nombrearchivo), FileMode.Create);
                PdfStamper stamper = new PdfStamper(reader, _salida);
                BaseFont helvetica = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                BaseFont helvetica30 = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                string _ObtieneTipoEnvio;
                // The shipping type matters only for customers 80 and 103 below. Every other
                // branch ignores it.
                _ObtieneTipoEnvio = this._ObtieneTipoEnvio(sale_order_id);
                Rectangle pagesizedoc = reader.GetPageSize(1);
                float alto = pagesizedoc.Height;
                float ancho = pagesizedoc.Width;
                // There is no portrait flag in this method, so customer 102's anchors depend only
                // on the size class.
                bool _estacarta = ancho > CmAUnits(11) ? true : false;
                for (int i = 1; i <= reader.NumberOfPages; i++) {
                    PdfContentByte over = stamper.GetOverContent(i);
                    over.BeginText();
                    over.SetFontAndSize(helvetica, 8);
                    float _y_adicional = 0;
                    float _x_adicional = 0;
                    Rectangle rectangle = reader.GetPageSize(i);
                    float _ancho = rectangle.Width;
                    float _alto = rectangle.Height;
                    float posx_border;
                    float posy_border;
                    // This carrier table is shorter than Base64Converter's. Names missing from it,
                    // including spellings that Base64Converter lists and the T1 names, take the
                    // size-based default anchor with zero offsets.
                    switch (carrier_name) {
                        case "PAQUETEXPRESS":
                            posx_border = 200; posy_border = 480;
                            break;
                        case "CARSSA":
                            posx_border = 500; posy_border = 90;
                            break;
                        case "SENDEX":
                            posx_border = 450; posy_border = 440;
                            break;
                        case "99Min":
                            switch (customer_id) {
                                case 106:
                                    posx_border = 100; posy_border = 225;
                                    break;
                                default:
                                    posx_border = 340; posy_border = 100;
                                    break;
                            }
                            break;
                        case "FEDEX":
                        case "Fedex":
                            switch (customer_id) {
                                case 100:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 102:
                                    if (_estacarta == true) {
                                        posx_border = 110; posy_border = 730; _x_adicional = 50; _y_adicional = 700;
                                    } else {
                                        posx_border = 30; posy_border = 100; _x_adicional = 30; _y_adicional = 50;
                                    }
                                    break;
                                case 103:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 80:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 96:
                                    posx_border = 100; posy_border = 650; _x_adicional = 50; _y_adicional = 500;
                                    break;
                                case 81:
                                    posx_border = 100; posy_border = 30;
                                    break;
                                case 23:
                                    // Customer 23 has a single anchor here, (120, 680) with banner
                                    // offsets (80, 700), and no size check.
                                    posx_border = 120; posy_border = 680; _x_adicional = 80; _y_adicional = 700;
                                    break;
                                case 53:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 27:
                                    posx_border = 100; posy_border = 650; _x_adicional = 50; _y_adicional = 500;
                                    break;
                                case 108:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 107:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 110:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 111:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 116:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 98:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 112:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 62:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                case 113:
                                    posx_border = 130; posy_border = 750; _x_adicional = 80; _y_adicional = 750;
                                    break;
                                default:
                                    posx_border = 240; posy_border = 570;
                                    break;
                            }
                            break;
                        case "Express":
                            posx_border = 190; posy_border = 210;
                            break;
                        case "Agencias Mercado Libre":
                        case "DHL  a sucursal":
                        case "Paquetexpress normal a domicilio":
                        case "FedEx Express Saver":
                            posx_border = 20; posy_border = 110;
                            break;
                        case "FedEx a sucursal":
                        case "MEL Distribution":
                            posx_border = 170; posy_border = 360;
                            break;
                        case "ESTAFETA":
                        case "Estafeta Estándar Domicilio":
                            switch (customer_id) {
                                case 106:
                                    posx_border = 150; posy_border = 100;
                                    break;
                                case 109:
                                    posx_border = 130; posy_border = 200;
                                    break;
                                default:
                                    posx_border = 170; posy_border = 340;
                                    break;
                            }
                            break;
                        case "DHL":
                            switch (customer_id) {
                                case 102:
                                    posx_border = 110; posy_border = 20;
                                    break;
                                case 81:
                                    posx_border = 230; posy_border = 380;
                                    break;
                                default:
                                    posx_border = 230; posy_border = 300;
                                    break;
                            }
                            break;
                        case "REDPACK":
                            posx_border = 150; posy_border = 350;
                            break;
                        case "1":
                            posx_border = 200; posy_border = 50;
                            break;
                        case "":
                            posx_border = 230; posy_border = 300;
                            break;

                        case "WM Logistics":
                        case "WALMART":
                            posx_border = 50; posy_border = 30;
                            break;

                        case "MEL Last Mile Delivery Cell":
                            posx_border = 50; posy_border = 300;
                            break;

                        case "Shopee Xpress":
                            posx_border = 120; posy_border = 150;
                            break;

                        case "FLDEXP":
                            switch (customer_id) {
                                case 81:
                                    posx_border = 100; posy_border = 30;
                                    break;
                                default:
                                    posx_border = 230; posy_border = 300;
                                    break;
                            }

                            break;

                        case "Flecha Amarilla":
                            switch (customer_id) {
                                case 23:
                                    posx_border = 100; posy_border = 200;
                                    break;
                                default:
                                    posx_border = 230; posy_border = 300;
                                    break;
                            }

                            break;

                        case "Linio Fleet - Vans":
                            switch (customer_id) {
                                case 23:
                                    posx_border = 100; posy_border = 600;
                                    break;
                                default:
                                    posx_border = 230; posy_border = 300;
                                    break;
                            }

                            break;

                        default:
                            posx_border = _ancho > 800 ? _ancho - 470 : 170;
                            posy_border = _alto > 450 ? 660 : 90;
                            break;
                    }

                    int _angulo = 0;

                    // Unlike the main stamper, these checks use Contains on the upper-cased
                    // carrier name, so "FEDEX T1" and similar names also match the carrier
                    // branches.
                    if (customer_id == 100 && !carrier_name.ToUpper().Contains("FEDEX")) {
                        // Only this branch starts the warranty text with a space.
                        over.ShowTextAligned(Element.ALIGN_LEFT, " GARANTIA SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.EndText();
                    } else if (customer_id == 102 && carrier_name.ToUpper().Contains("FEDEX")) {
                        // Both sub-branches draw the same text and banner, and only the angle
                        // differs: 270 on large pages and 0 on small ones. Large pages put the
                        // text at (110, 730) and the banner at (50, 700). Small ones use (30, 100)
                        // and (30, 50).
                        if (_estacarta == true) {
                            _angulo = 270;
                            over.SetFontAndSize(helvetica, 8);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "GARANTIA SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.SetFontAndSize(helvetica30, 40);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "C O P P E L", _x_adicional, _y_adicional, _angulo);
                            over.EndText();
                        } else {
                            over.SetFontAndSize(helvetica, 8);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "GARANTIA SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.SetFontAndSize(helvetica30, 40);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "C O P P E L", _x_adicional, _y_adicional, _angulo);
                            over.EndText();
                        }
                    } else if (customer_id == 81 && carrier_name.ToUpper().Contains("FEDEX")) {
                        // This test does not look at the shipping type, so customer 81 gets this
                        // layout for every type. The anchor (100, 30) comes with zero offsets, so
                        // the banner lands at (8, 100).
                        over.ShowTextAligned(Element.ALIGN_LEFT, "GARANTIA SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional + 8, _y_adicional + 100, _angulo);
                        over.EndText();
                    } else if (customer_id == 80 && carrier_name.ToUpper().Contains("FEDEX") && _ObtieneTipoEnvio == "custom") {
                        // Customer 80 with a type other than custom skips this branch and, not
                        // being in the list below, gets the plain warranty line.
                        _angulo = 270;
                        over.SetFontAndSize(helvetica, 8);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "GARANTIA SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional, _y_adicional, _angulo);
                        over.EndText();
                    } else if (customer_id == 103 && carrier_name.ToUpper().Contains("FEDEX") && _ObtieneTipoEnvio == "custom") {
                        _angulo = 270;
                        over.SetFontAndSize(helvetica, 8);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "GARANTIA SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional, _y_adicional, _angulo);
                        over.EndText();
                    } else if (customer_id == 23 && carrier_name.ToUpper().Contains("FEDEX")) {
                        // Here customer 23's line and banner are rotated to 270 degrees at (120,
                        // 680) and (80, 700).
                        _angulo = 270;
                        over.SetFontAndSize(helvetica, 8);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "GARANTIA SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "L I N I O", _x_adicional, _y_adicional, _angulo);
                        over.EndText();
                    } else if (customer_id == 100 && carrier_name.ToUpper().Contains("FEDEX")) {
                        _angulo = 270;
                        over.ShowTextAligned(Element.ALIGN_LEFT, "GARANTIA SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.SetFontAndSize(helvetica30, 30);
                        over.EndText();
                    } else if (customer_id == 53 && carrier_name.ToUpper().Contains("FEDEX")) {
                        _angulo = 270;
                        over.SetFontAndSize(helvetica, 8);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "GARANTIA SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.SetFontAndSize(helvetica30, 30);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional, _y_adicional, _angulo);
                        over.EndText();
                    } else if (customer_id == 96 && carrier_name.ToUpper().Contains("FEDEX")) {
                        _angulo = 270;
                        over.ShowTextAligned(Element.ALIGN_LEFT, "GARANTIA SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.SetFontAndSize(helvetica30, 35);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional + 8, _y_adicional + 275, _angulo);
                        over.EndText();
                    }else if (customer_id == 27 && carrier_name.ToUpper().Contains("FEDEX")) {
                        _angulo = 270;
                        over.ShowTextAligned(Element.ALIGN_LEFT, "GARANTIA SO: " + sale_order_id, posx_border, posy_border, _angulo);
                        over.SetFontAndSize(helvetica30, 35);
                        over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional + 8, _y_adicional + 275, _angulo);
                        over.EndText();
                    }

                    else {
                        // Customer 20 is neither in this list nor in this method's customer table.
                        // It gets the default anchor (240, 570) and the plain warranty line.
                        if ((customer_id == 108 || customer_id == 107 || customer_id == 110 || customer_id == 111 || customer_id == 116 || customer_id == 98 || customer_id == 112 || customer_id == 113 || customer_id == 62) && carrier_name.ToUpper().Contains("FEDEX")) {
                            _angulo = 270;
                            over.SetFontAndSize(helvetica, 8);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "GARANTIA SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.SetFontAndSize(helvetica30, 30);
                            over.ShowTextAligned(Element.ALIGN_LEFT, "N O R V E N T A", _x_adicional, _y_adicional, _angulo);
                            over.EndText();
                        } else {
                            // This covers every combination not matched above: one upright 8 pt
                            // line at the anchor, with no banner.
                            over.ShowTextAligned(Element.ALIGN_LEFT, "GARANTIA SO: " + sale_order_id, posx_border, posy_border, _angulo);
                            over.EndText();
                        }
                    }
                }
                stamper.Close();
                _salida.Close();
                reader.Close();

                string _archivoleido = Path.Combine(_ruta, _nombrearchivo);
                // The result is the stamped file read back from disk. The catch below returns the
                // input instead.
                string _codigoagregado = Convert.ToBase64String(File.ReadAllBytes(_archivoleido));
                Thread.Sleep(250);
                return _codigoagregado;
            } catch (Exception e) {
                return string_b64;
            }
        }
        /// <summary>
        /// Stamps order details into ZPL labels by text replacement at known field markers. A
        /// single label returns plain ZPL; several labels return "$|$"-joined ZPL.
        /// </summary>
        public string Base64ConverterZPL(string string_b64, string sale_order_id, string product_id, string seller_sku, int quantity, string carrier_name, int customer_id, string reference_order_number) {
            int veces = 0;
            string _ruta = @"C:\MerchantExport\guias";
            string _nombrearchivo = "";
            // Several labels arrive in one string, joined by "$|$". With no separator Split
            // returns one element, so a count of 1 means a single label.
            veces = string_b64.Split(new string[] { "$|$" }, StringSplitOptions.None).Length;
            // A single label goes through the full marker set, and several labels go through the
            // reduced set in the else part.
            if (veces == 1) {
                _nombrearchivo = sale_order_id + ".zpl";
                if (!Directory.Exists(_ruta)) Directory.CreateDirectory(_ruta);
                // The decoded ZPL goes to disk only so the StreamReader below can walk it line by
                // line. The stamped result is built in memory and returned as plain ZPL text, not
                // base64.
                File.WriteAllBytes(Path.Combine(_ruta, _nombrearchivo), Convert.FromBase64String(string_b64));

                try {
                    string cadenaZPL = "";
                    // The file just written is read back line by line. ReadLine strips both \r\n
                    // and \n endings, and output lines are rejoined with '\n' whatever the input
                    // used.
                    using (StreamReader sr = new StreamReader(Path.Combine(_ruta, _nombrearchivo))) {
                        while (sr.Peek() >= 0) {
                            string line = sr.ReadLine();

                            // Empty lines are dropped from the output, so the returned ZPL can be
                            // shorter than the input even when no marker matches.
                            if (line.Length > 0) {
                                // Markers are exact substrings, so a field that differs by one
                                // parameter passes through unchanged. Only the first matching
                                // branch applies to a line, so a line holding two markers gets
                                // only the earlier one's insertion.
                                if (line.Contains("^FO284,524^BY3^BCN,107,N,N,N,A^FV42067200^FS")) {
                                    // The added field is a banner placed after the matched barcode
                                    // field. The matched line itself is kept unchanged in front of
                                    // it.
                                    cadenaZPL = cadenaZPL + line.Replace("^FO284,524^BY3^BCN,107,N,N,N,A^FV42067200^FS", "^FO284,524^BY3^BCN,107,N,N,N,A^FV42067200^FS" + '\n' + "^FT200,1500^A0N,80,80^FDLIVERPOOL^FS") + '\n';
                                } else if (line.Contains("^FT551,287^A0N,20,19^FH\\^FDMX2^FS")) {
                                    // A 40-dot-high banner is added near the top at (150, 35),
                                    // right after the matched field.
                                    cadenaZPL = cadenaZPL + line.Replace("^FT551,287^A0N,20,19^FH\\^FDMX2^FS", "^FT551,287^A0N,20,19^FH\\^FDMX2^FS" + '\n' + "^FT150,35^A0N,40,100^FH^FDLIVERPOOL^FS") + '\n';
                                } else if (line.Contains("^FO136,879^A0N,27,36^FWN^FH^FD1 of 3^FS")) {
                                    // A large banner is added at (136, 50) after the matched
                                    // field. The matched text is kept in front of it.
                                    cadenaZPL = cadenaZPL + line.Replace("^FO136,879^A0N,27,36^FWN^FH^FD1 of 3^FS", "^FO136,879^A0N,27,36^FWN^FH^FD1 of 3^FS" + '\n' + "^FO136,50^A0N,80,100^FWN^FH^FDLIVERPOOL^FS") + '\n';
                                } else if (line.Contains("^FO478,262^AdN,0,0^FWN^FH^FDBILL SENDER^FS")) {
                                    // The order fields are inserted right after the matched field
                                    // and stacked 20 dots apart, from y=882 down to y=962.
                                    cadenaZPL = cadenaZPL + line.Replace("^FO478,262^AdN,0,0^FWN^FH^FDBILL SENDER^FS", "^FO478,262^AdN,0,0^FWN^FH^FDBILL SENDER^FS" + '\n' + "^FO360,882^AdN,0,0^FWN^FH^FDSO:" + sale_order_id + "^FS" + '\n' + "^FO360,902^AdN,0,0^FWN^FH^FDREFERENCE:" + reference_order_number + "^FS" + '\n' + "^FO360,922^AdN,0,0^FWN^FH^FDSKU:" + product_id + "^FS" + '\n' + "^FO360,942^AdN,0,0^FWN^FH^FDSELLER_SKU:" + seller_sku + "^FS" + '\n' + "^FO360,962^AdN,0,0^FWN^FH^FDQTY:" + quantity + "^FS") + '\n';
                                } else if (line.Contains("^FT50,1800^AdN,60,40^FWN^FH^FD^FS")) {
                                    cadenaZPL = cadenaZPL + line.Replace("^FT50,1800^AdN,60,40^FWN^FH^FD^FS", "^FT50,1800^AdN,60,40^FWN^FH^FD^FS" + '\n' + "^FT50,1800^AdN,60,40^FWN^FH^FDSO:" + sale_order_id + "^FS" + '\n' + "^FO360,902^AdN,0,0^FWN^FH^FDREFERENCE:" + reference_order_number + "^FS" + '\n' + "^FO360,922^AdN,0,0^FWN^FH^FDSKU:" + product_id + "^FS" + '\n' + "^FO360,942^AdN,0,0^FWN^FH^FDSELLER_SKU:" + seller_sku + "^FS" + '\n' + "^FO360,962^AdN,0,0^FWN^FH^FDQTY:" + quantity + "^FS") + '\n';
                                } else if (line.Contains("^FO360,882^AdN,0,0^FWN^FH^FDSO:") ||
                                           line.Contains("^FO360,902^AdN,0,0^FWN^FH^FDREFERENCE:") ||
                                           line.Contains("^FO360,922^AdN,0,0^FWN^FH^FDSKU:") ||
                                           line.Contains("^FO360,942^AdN,0,0^FWN^FH^FDSELLER_SKU:") ||
                                           line.Contains("^FO360,962^AdN,0,0^FWN^FH^FDQTY:")) {
                                    // Lines that already carry one of the inserted order fields
                                    // are dropped. When a label stamped earlier is fed in again,
                                    // its old order lines disappear and the BILL SENDER marker
                                    // adds fresh ones, so the fields are not duplicated.
                                    continue;
                                } else if (line.Contains("FDLiverpool^FS")) {
                                    // This marker is case-sensitive. The five order fields are
                                    // placed at x = 200 with baselines from y = 582 to y = 662 in
                                    // 20-dot steps.
                                    cadenaZPL = cadenaZPL + line.Replace("FDLiverpool^FS", "FDLiverpool^FS" + '\n' + "^FT200,582^AdN,0,0^FWN^FH^FDSO:" + sale_order_id + "^FS" + '\n' + "^FT200,602^AdN,0,0^FWN^FH^FDREFERENCE:" + reference_order_number + "^FS" + '\n' + "^FT200,622^AdN,0,0^FWN^FH^FDSKU:" + product_id + "^FS" + '\n' + "^FT200,642^AdN,0,0^FWN^FH^FDSELLER_SKU:" + seller_sku + "^FS" + '\n' + "^FT200,662^AdN,0,0^FWN^FH^FDQTY:" + quantity + "^FS") + '\n';
                                } else if (line.Contains("^XZ") && carrier_name == "UPS") {
                                    // ^XZ ends a ZPL label format, so the order fields are
                                    // inserted just before it and print on the same label. The
                                    // carrier name is compared exactly. These inserted lines are
                                    // joined with \r\n, while the rest of the output uses '\n'.
                                    // Seller SKU and quantity share the last line, at y = 1140.
                                    cadenaZPL = cadenaZPL + line.Replace("^XZ", "^FO160,1080^AdN,0,0^FWN^FH^FDSO:" + sale_order_id + "^FS\r\n"
                                                                              + "^FO160,1100^AdN,0,0^FWN^FH^FDREFERENCE:" + reference_order_number + "^FS\r\n"
                                                                              + "^FO160,1120^AdN,0,0^FWN^FH^FDSKU:" + product_id + "^FS\r\n"
                                                                              + "^FO160,1140^AdN,0,0^FWN^FH^FDSELLER_SKU:" + seller_sku + " QTY:" + quantity + "^FS\r\n"
                                                                              + "^XZ") + '\n';

                                } else if (line.Contains("^XZ") && carrier_name == "BigTicket") {
                                    // This branch uses the same placement idea as the one above,
                                    // but starts lower, at y=1300 to 1450, with a larger scalable
                                    // font.
                                    cadenaZPL = cadenaZPL + line.Replace("^XZ", "^FT80,1300^A0N,35,25^FH^FDSO:" + sale_order_id + "^FS\r\n"
                                                                              + "^FT80,1350^A0N,35,25^FH^FDREFERENCE:" + reference_order_number + "^FS\r\n"
                                                                              + "^FT80,1400^A0N,35,25^FH^FDSKU:" + product_id + "^FS\r\n"
                                                                              + "^FT80,1450^A0N,35,25^FH^FDSELLER_SKU:" + seller_sku + " QTY:" + quantity + "^FS\r\n"
                                                                              + "^XZ") + '\n';

                                } else {
                                    // Lines with no marker are copied through unchanged.
                                    cadenaZPL = cadenaZPL + line + '\n';
                                }
                            }
                        }
                    }

                    // The pause runs after the file has been read. The result does not depend on
                    // it.
                    Thread.Sleep(250);
                    return cadenaZPL;
                } catch (Exception e) {
                    // On any failure the caller gets the original base64 back, not ZPL text.
                    // Callers cannot tell the two apart by type.
                    return string_b64;
                }
            } else {
                // Each piece is decoded and stamped on its own. Pieces are written one after
                // another to the same sale_order_id.zpl file, each overwriting the one before.
                string[] _guias = string_b64.Split(new string[] { "$|$" }, StringSplitOptions.None);

                // The stamped pieces are collected here, each followed by the separator so the
                // caller can split them again.
                string _texto = "";
                foreach (string _guia_base64 in _guias) {
                    if (!Directory.Exists(_ruta)) Directory.CreateDirectory(_ruta);
                    // Every piece uses the same temporary file name, so only the last processed
                    // piece remains on disk afterwards.
                    _nombrearchivo = sale_order_id + ".zpl";
                    // Pieces of 10 characters or fewer are skipped. This covers the empty string
                    // left after a trailing "$|$".
                    if (_guia_base64.Length > 10) {
                        // This decode and write sit outside the inner try, and the method has no
                        // outer one. A piece with invalid base64 therefore throws to the caller
                        // instead of returning the input.
                        File.WriteAllBytes(Path.Combine(_ruta, _nombrearchivo), Convert.FromBase64String(_guia_base64));
                        try {
                            using (StreamReader sr = new StreamReader(Path.Combine(_ruta, _nombrearchivo))) {
                                while (sr.Peek() >= 0) {
                                    string line = sr.ReadLine();

                                    if (line.Length > 0) {
                                        // This branch applies a subset of the single-label
                                        // markers. There is no ^XZ or dedupe handling here.
                                        if (line.Contains("^FT551,287^A0N,20,19^FH\\^FDMX2^FS")) {
                                            _texto = _texto + line.Replace("^FT551,287^A0N,20,19^FH\\^FDMX2^FS", "^FT551,287^A0N,20,19^FH\\^FDMX2^FS" + '\n' + "^FT150,35^A0N,40,100^FH^FDLIVERPOOL^FS") + '\n';
                                        } else if (line.Contains("^FO136,879^A0N,27,36^FWN^FH^FD1 of 3^FS")) {
                                            _texto = _texto + line.Replace("^FO136,879^A0N,27,36^FWN^FH^FD1 of 3^FS", "^FO136,879^A0N,27,36^FWN^FH^FD1 of 3^FS" + '\n' + "^FO136,50^A0N,80,100^FWN^FH^FDLIVERPOOL^FS") + '\n';
                                        } else if (line.Contains("^FO478,262^AdN,0,0^FWN^FH^FDBILL SENDER^FS")) {
                                            _texto = _texto + line.Replace("^FO478,262^AdN,0,0^FWN^FH^FDBILL SENDER^FS", "^FO478,262^AdN,0,0^FWN^FH^FDBILL SENDER^FS" + '\n' + "^FO360,882^AdN,0,0^FWN^FH^FDSO:" + sale_order_id + "^FS" + '\n' + "^FO360,902^AdN,0,0^FWN^FH^FDREFERENCE:" + reference_order_number + "^FS" + '\n' + "^FO360,922^AdN,0,0^FWN^FH^FDSKU:" + product_id + "^FS" + '\n' + "^FO360,942^AdN,0,0^FWN^FH^FDSELLER_SKU:" + seller_sku + "^FS" + '\n' + "^FO360,962^AdN,0,0^FWN^FH^FDQTY:" + quantity + "^FS") + '\n';
                                        } else if (line.Contains("FDLiverpool^FS")) {
                                            _texto = _texto + line.Replace("FDLiverpool^FS", "FDLiverpool^FS" + '\n' + "^FT200,582^AdN,0,0^FWN^FH^FDSO:" + sale_order_id + "^FS" + '\n' + "^FT200,602^AdN,0,0^FWN^FH^FDREFERENCE:" + reference_order_number + "^FS" + '\n' + "^FT200,622^AdN,0,0^FWN^FH^FDSKU:" + product_id + "^FS" + '\n' + "^FT200,642^AdN,0,0^FWN^FH^FDSELLER_SKU:" + seller_sku + "^FS" + '\n' + "^FT200,662^AdN,0,0^FWN^FH^FDQTY:" + quantity + "^FS") + '\n';
                                        } else {
                                            _texto = _texto + line + '\n';
                                        }
                                    }
                                }
                            }

                            // The 250 ms pause runs once per stamped piece, so three pieces add
                            // 750 ms.
                            Thread.Sleep(250);
                            // Every stamped piece is followed by "$|$", so the result always ends
                            // with the separator, even after the last label.
                            _texto += "$|$";
                        } catch (Exception e) {
                            // One failing piece discards all pieces already stamped and returns
                            // the whole original input.
                            return string_b64;
                        }
                    }
                }
                // If every piece is 10 characters or shorter, nothing is stamped and the result is
                // an empty string rather than the input.
                return _texto;
            }
        }
        /// <summary>
        /// The sources are tried in a fixed order: barcode field first, then the confirmation
        /// field, then the tracking field. The first one found wins, and null means none matched.
        /// </summary>
        public string BuscaGuiaZPLFedexEstafetaLV(string string_zpl) {

            // Intento extraer el código de barras del ZPL
            string codigoBarras = ExtraerCodigoBarrasZPL(string_zpl);
            // A non-null but empty result, such as 12 spaces before the end tag, still counts as
            // found and stops the search.
            if (codigoBarras != null) {
                return codigoBarras;
            } else {

                // Si no se pudo, intento extraer el número de confirmación del ZPL
                string confirmationNumber = ExtractConfirmationNumber(string_zpl);
                if (confirmationNumber != null) {
                    return confirmationNumber;
                } else {
                    // Si no se pudo, intento extraer el número de tracking del ZPL
                    string trackingNum = ExtractTrackingNumber(string_zpl);
                    if (trackingNum != null) {
                        return trackingNum;
                    } else
                        return null;
                }
            }
        }
        /// <summary>
        /// The start tag itself ends in ^FS, so the end search finds the ^FS that closes the next
        /// field. The result is the last 23 characters before that marker, trimmed, with hyphens
        /// removed. Example: 1234-5678-9012-3456-789 becomes 1234567890123456789. Null is returned
        /// when the tag or a following ^FS is missing.
        /// </summary>
        public string ExtractConfirmationNumber(string zplCode) {
            string startTag = "FDCONFIRMACION^FS";
            string endTag = "^FS";

            int startIndex = zplCode.IndexOf(startTag);
            if (startIndex != -1) {
                startIndex += startTag.Length;
                int endIndex = zplCode.IndexOf(endTag, startIndex);

                if (endIndex != -1) {
                    // Obtener los 23 caracteres antes del ^FS
                    string confirmationNumber = zplCode.Substring(endIndex - 23, 23).Trim();
                    // Eliminar todos los "-" del número de confirmación
                    confirmationNumber = confirmationNumber.Replace("-", "");

                    return confirmationNumber;
                }
            }
            return null;
        }
        /// <summary>
        /// As in the confirmation search, the value is the 23 characters that end just before the
        /// first ^FS after the tag, not the text measured from the tag onward. Null is returned
        /// when the tag or that end marker is missing.
        /// </summary>
        public string ExtractTrackingNumber(string zplCode) {
            string startTag = "FVTRACKING #: ";
            string endTag = "^FS";

            int startIndex = zplCode.IndexOf(startTag);
            if (startIndex != -1) {
                startIndex += startTag.Length;
                int endIndex = zplCode.IndexOf(endTag, startIndex);
                if (endIndex != -1) {
                    // Obtener los 23 caracteres antes del ^FS
                    string trackingNumber = zplCode.Substring(endIndex - 23, 23).Trim();
                    // Inner spaces are removed as well as the outer ones, so "1234 5678 9012"
                    // becomes "123456789012".
                    trackingNumber = trackingNumber.Replace(" ", "");
                    return trackingNumber;
                }
            }

            return null;
        }
        /// <summary>
        /// This finds the first barcode field with exactly this prefix and takes the 12 characters
        /// before its ^FS, trimmed, with hyphens removed. Null is returned when the field or its
        /// end marker is missing.
        /// </summary>
        public string ExtraerCodigoBarrasZPL(string cadenaZPL) {
            // The tag must match exactly, including the field origin 75,1155 and the barcode
            // parameters. A label laid out at any other position is not found here.
            string startTag = "^FO75,1155^BY3,2^BCN,200,N,N,N,N^FWN^FD>;";
            string endTag = "^FS";

            int startIndex = cadenaZPL.IndexOf(startTag);
            if (startIndex != -1) {
                startIndex += startTag.Length;
                int endIndex = cadenaZPL.IndexOf(endTag, startIndex);

                if (endIndex != -1) {
                    // Obtener los 12 caracteres antes del ^FS
                    string codigoBarras = cadenaZPL.Substring(endIndex - 12, 12).Trim();
                    // Example: 1234-5678-90 becomes 1234567890, so the result can be shorter than
                    // 12 characters.
                    codigoBarras = codigoBarras.Replace("-", "");
                    return codigoBarras;
                }
            }

            return null;
        }
        /// <summary>
        /// In-memory variant with no disk file. It always uses the five-line stacked block at angle
        /// 0. Any exception returns the input unchanged.
        /// </summary>
        public string Base64Convert(string string_b64, string sale_order_id, string product_id, string seller_sku, int quantity, string carrier_name, int customer_id, string reference_order_number) {
            try {
                PdfReader reader = new PdfReader(Convert.FromBase64String(string_b64));
                // Output goes only to memory, so this method neither writes nor overwrites a file
                // in the shared folder.
                MemoryStream ms = new MemoryStream();
                PdfStamper stamper = new PdfStamper(reader, ms);
                BaseFont helvetica = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, BaseFont.NOT_EMBEDDED);
                for (int i = 1; i <= reader.NumberOfPages; i++) {
                    PdfContentByte over = stamper.GetOverContent(i);
                    over.BeginText();
                    over.SetFontAndSize(helvetica, 8);
                    Rectangle rectangle = reader.GetPageSize(i);
                    float _ancho = rectangle.Width;
                    float _alto = rectangle.Height;
                    float posx_border;
                    float posy_border;
                    // This table is separate from the other stampers' tables and has its own
                    // values. For example, the first carrier is placed at (200, 570) here and at
                    // (200, 480) in Base64Converter.
                    switch (carrier_name) {
                        case "PAQUETEXPRESS":
                            posx_border = 200; posy_border = 570;
                            break;
                        case "CARSSA":
                            posx_border = 500; posy_border = 90;
                            break;
                        case "SENDEX":
                            posx_border = 450; posy_border = 440;
                            break;
                        case "FEDEX":
                        case "Fedex":
                            switch (customer_id) {
                                case 100:
                                    posx_border = 300; posy_border = 600;
                                    break;
                                case 102:
                                    posx_border = 200; posy_border = 150;
                                    break;
                                case 80:
                                    // Short pages (under 450 pt) place the block at y = 90, taller
                                    // ones at y = 480.
                                    posx_border = 100; posy_border = _alto < 450 ? 90 : 480;
                                    break;
                                case 96:
                                    posx_border = 240; posy_border = 570;
                                    break;
                                case 103:
                                    posx_border = 180; posy_border = 450;
                                    break;
                                default:
                                    posx_border = 240; posy_border = 570;
                                    break;
                            }
                            break;
                        case "Express":
                            posx_border = 190; posy_border = 210;
                            break;
                        case "DHL  a sucursal":
                        case "Paquetexpress normal a domicilio":
                        case "FedEx Express Saver":
                        case "FedEx a sucursal":
                        case "MEL Distribution":
                            posx_border = 170; posy_border = 360;
                            break;
                        case "ESTAFETA":
                        case "Estafeta Estándar Domicilio":
                            posx_border = 170; posy_border = 400;
                            break;
                        case "DHL":
                            posx_border = 230; posy_border = 300;
                            break;
                        case "REDPACK":
                            posx_border = 200; posy_border = 350;
                            break;
                        case "1":
                            posx_border = 200; posy_border = 50;
                            break;
                        case "99Min":
                            posx_border = 220; posy_border = 400;
                            break;
                        case "":
                            posx_border = 230; posy_border = 300;
                            break;
                        default:
                            // Example: a 612 × 792 pt page is not wider than 800, so x = 170, and
                            // it is taller than 450, so y = 660.
                            posx_border = _ancho > 800 ? _ancho - 470 : 170;
                            posy_border = _alto > 450 ? 660 : 90;
                            break;
                    }
                    // Every carrier and customer gets the same upright five lines. The customer id
                    // only changes the anchor chosen above.
                    over.ShowTextAligned(Element.ALIGN_LEFT, "SO: " + sale_order_id, posx_border, posy_border, 0);
                    over.ShowTextAligned(Element.ALIGN_LEFT, "Reference: " + reference_order_number, posx_border, posy_border + 10, 0);
                    over.ShowTextAligned(Element.ALIGN_LEFT, "SKU: " + product_id, posx_border, posy_border + 20, 0);
                    over.ShowTextAligned(Element.ALIGN_LEFT, seller_sku, posx_border, posy_border + 30, 0);
                    over.ShowTextAligned(Element.ALIGN_LEFT, "QTY: " + quantity, posx_border, posy_border + 40, 0);
                    over.EndText();
                }
                // Closing the stamper writes the finished PDF into ms. MemoryStream.ToArray still
                // returns those bytes after the stream has been closed.
                stamper.Close();
                reader.Close();
                string result = Convert.ToBase64String(ms.ToArray());
                return result;
            } catch (Exception e) {
                return string_b64;
            }
        }
        /// <summary>
        /// A file counts as PDF if "%PDF-" appears in any of its first three lines. Read errors,
        /// including a missing file, return false.
        /// </summary>
        public bool ValidaPDF(string targetPDF) {
            try {
                // The file is read as text, and at most three lines are examined. Empty lines
                // still count toward the three.
                using (StreamReader sr = new StreamReader(targetPDF)) {
                    int _lines = 0;
                    while (sr.Peek() >= 0) {
                        string line = sr.ReadLine();
                        if (line.Length > 0) {
                            if (line.Contains("%PDF-")) {
                                return true;
                            }
                        }
                        _lines = _lines + 1;
                        // Example: a file with two blank lines and the header on the third is
                        // accepted. A header on the fourth line is not seen.
                        if (_lines == 3) {
                            break;
                        }
                    }
                    return false;
                }
            } catch (Exception e) {
                return false;
            }
        }
        /// <summary>
        /// Writes targetPDF from the base64 PDFs in archivos, in array order. No exception is
        /// caught, so a bad input throws to the caller, and the using block still closes the output
        /// file.
        /// </summary>
        public void CreateMergedPDF(string targetPDF, string[] archivos, string carrier) {
            using (FileStream stream = new FileStream(targetPDF, FileMode.Create)) {
                // For this carrier name, in any casing, each input is rasterized at 300 dpi in
                // monochrome and re-wrapped as PDF pages. Other carriers' PDFs are copied page by
                // page without conversion.
                if (string.Compare(carrier, "Estafeta", StringComparison.CurrentCultureIgnoreCase) == 0)
                {
                    // PdfCopy takes each page's size from the page it imports, so the letter size
                    // given here does not resize the copied pages.
                    var document = new Document(PageSize.Letter);
                    var copy = new PdfCopy(document, stream);
                    document.Open();
                    foreach (string _archivo in archivos) {
                        ImageMagick.MagickImageCollection images = new ImageMagick.MagickImageCollection();
                        // Each input is rasterized at 300 dpi in monochrome, and every page of it
                        // becomes one image in the collection.
                        images.Read(Convert.FromBase64String(_archivo), new ImageMagick.MagickReadSettings { Density = new ImageMagick.Density(300, 300), UseMonochrome = true, Compression = ImageMagick.CompressionMethod.LZMA });
                        foreach (var image in images) {
                            var outputStream = new MemoryStream();
                            image.Write(outputStream, ImageMagick.MagickFormat.Pdf);
                            // Each rasterized page becomes a one-page PDF that is appended in
                            // order, so page order follows the input order.
                            { var r = new PdfReader(outputStream.GetBuffer()); for (int p = 1; p <= r.NumberOfPages; p++) copy.AddPage(copy.GetImportedPage(r, p)); }
                        }
                    }
                    document.Close();
                }
                else
                {
                    var document = new Document();
                    var copy = new PdfCopy(document, stream);
                    document.Open();
                    foreach (string _archivo in archivos) {
                        PdfReader reader = new PdfReader(Convert.FromBase64String(_archivo));
                        // In this branch pages are copied as they are, vector content included,
                        // with no rasterizing.
                        for (int p = 1; p <= reader.NumberOfPages; p++) copy.AddPage(copy.GetImportedPage(reader, p));
                        // The reader is closed only after all of its pages have been added to the
                        // copy.
                        reader.Close();
                    }
                    document.Close();
                }
            }
        }
        /// <summary>
        /// Reads barcodes from each label page and records the tracking numbers against orders.
        /// Returns the input, or the page split off for this order. Exceptions are swallowed, and
        /// the base64 chosen so far is returned.
        /// </summary>
        public string LeeCodigoBarrasDePDF(string origenBase64, string sale_order_id, int user_id) {
            string _base64 = origenBase64;
            try {
                clsConexion conexion = new clsConexion();
                // Only the first header row for the order is used. Its customer_id, carrier_id,
                // count_items and reference_order_number drive everything below.
                DataTable dtDetalle = conexion.TraeDataTable("SELECT customer_id, carrier_id, shipment_provider, reference_order_number, count_items, sale_order_id, tracking_number FROM sale_order_header WHERE sale_order_id=@sale_order_id"
                                                            , new MySqlConnector.MySqlParameter[] {
                                                                new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id)
                                                            }, CommandType.Text);
                // If the order has no header row, Rows[0] throws and the input is returned
                // unchanged.
                DataRow dtCustomer = dtDetalle.Rows[0];
                // Only customer 100 is processed. For every other customer the input comes back
                // untouched.
                if (int.Parse(dtCustomer["customer_id"].ToString()) == 100) {
                    ImageMagick.MagickImageCollection images = new ImageMagick.MagickImageCollection();
                    // Each PDF page becomes one 300 dpi monochrome image, and these images are
                    // what the barcode decoder reads.
                    images.Read(Convert.FromBase64String(origenBase64), new ImageMagick.MagickReadSettings { Density = new ImageMagick.Density(300, 300), UseMonochrome = true, Compression = ImageMagick.CompressionMethod.NoCompression });
                    // The split files and the rasterized images are both indexed by page, so
                    // archivos[i] and images[i] refer to the same page.
                    string[] archivos = this.CreateSplitPDF(origenBase64, sale_order_id);

                    // A count_items below 2 is the single-item path, where every page's codes are
                    // recorded against this order. Otherwise the pages are shared out across the
                    // sibling orders found below.
                    if (int.Parse(dtCustomer["count_items"].ToString()) < 2) {
                        // A single-item order is processed only when the PDF has more than one
                        // page.
                        if (images.Count > 1) {
                            for (int i = 0; i < images.Count; i++) {
                                MemoryStream outputStream = new MemoryStream();
                                // Each page is encoded as PNG in memory so it can be opened as a
                                // System.Drawing.Bitmap for the ZXing reader.
                                images[i].Write(outputStream, ImageMagick.MagickFormat.Png);
                                BarcodeReader reader = new BarcodeReader();
                                ZXing.Result[] results;
                                // DecodeMultiple returns every barcode found on the page, or null
                                // when none is found. The next line checks for that null.
                                using (System.Drawing.Bitmap _imagen = new System.Drawing.Bitmap(outputStream)) results = reader.DecodeMultiple(_imagen);
                                if (results != null) foreach (ZXing.Result _result in results) {
                                    if (int.Parse(dtCustomer["carrier_id"].ToString()) == 5) {
                                        // For carrier id 5, only decoded texts starting with "JJD"
                                        // are taken, whole, as the tracking number.
                                        if (_result.Text.StartsWith("JJD")) {
                                            // The full decoded text is recorded as the tracking
                                            // number for this order, then page i's split file is
                                            // stored against it. On this path the method's return
                                            // value stays the input.
                                            BuscaShippingLabelInfo(sale_order_id, _result.Text, user_id, int.Parse(dtCustomer["carrier_id"].ToString()));
                                            InsertaBase64(sale_order_id, _result.Text, archivos[i]);
                                        }
                                    } else {
                                        if (_result.Text.Length >= 34 && _result.Text.Length < 100) {
                                            // Other barcodes must be 34 to 99 characters long.
                                            // The tracking number is characters 23 to 34.
                                            BuscaShippingLabelInfo(sale_order_id, _result.Text.Substring(22, 12), user_id, int.Parse(dtCustomer["carrier_id"].ToString()));
                                            // Example: for a 34-character text, Substring(22, 12)
                                            // takes indices 22 to 33, the last 12 characters. For
                                            // a 99-character text it takes the 12 after the first
                                            // 22 and ignores the remaining 65.
                                            InsertaBase64(sale_order_id, _result.Text.Substring(22, 12), archivos[i]);

                                        }
                                    }
                                }
                            }
                        }
                    } else {
                        // Sibling orders are found by reference prefix: the last two characters of
                        // this order's reference are dropped and % is appended. Example: 1234-01
                        // becomes the pattern 1234-%. A reference shorter than two characters
                        // makes Substring throw, and the input is returned. The join yields one
                        // row per detail line.
                        DataTable dtOrdenVenta = conexion.TraeDataTable("SELECT H.customer_id, H.carrier_id, H.shipment_provider, H.reference_order_number, H.count_items, H.sale_order_id, D.quantity FROM sale_order_header H JOIN sale_order_detail D ON H.sale_order_id = D.sale_order_id WHERE H.reference_order_number LIKE @reference_order_number ORDER BY H.sale_order_id; ", new MySqlConnector.MySqlParameter[] {
                            new MySqlConnector.MySqlParameter("@reference_order_number", dtCustomer["reference_order_number"].ToString().Substring(0, dtCustomer["reference_order_number"].ToString().Length - 2) + "%")
                        }, CommandType.Text);
                        // i is a page index shared across all rows, so pages are handed to detail
                        // lines in query order, one per unit.
                        int i = 0;
                        foreach (DataRow _dt in dtOrdenVenta.Rows) {
                            // One page is consumed per unit of quantity, over rows ordered by
                            // sale_order_id. The page count must therefore equal the total
                            // quantity, or images[i] throws.
                            for (int j = 0; j < int.Parse(_dt["quantity"].ToString()); j++) {
                                MemoryStream outputStream = new MemoryStream();
                                images[i].Write(outputStream, ImageMagick.MagickFormat.Png);
                                BarcodeReader reader = new BarcodeReader();
                                ZXing.Result[] results;
                                using (System.Drawing.Bitmap _imagen = new System.Drawing.Bitmap(outputStream)) results = reader.DecodeMultiple(_imagen);
                                // The current order's page replaces the return value. With several
                                // units, the last matching page wins.
                                if (String.Compare(sale_order_id, _dt["sale_order_id"].ToString(), StringComparison.CurrentCultureIgnoreCase) == 0) _base64 = Convert.ToBase64String(File.ReadAllBytes(archivos[i]));
                                // encontrada is reset for each page, and it only ends the scan of
                                // that page's codes.
                                bool encontrada = false;
                                if (results != null) foreach (ZXing.Result _result in results) {
                                    if (int.Parse(dtCustomer["carrier_id"].ToString()) == 5) {
                                        if (_result.Text.StartsWith("JJD")) {
                                            // The existence check here covers all orders, so a
                                            // number already recorded is not inserted again under
                                            // this sibling. InsertaBase64 still runs whatever that
                                            // check returned.
                                            encontrada = BuscaShippingLabelInfoXTrackingNumber(_dt["sale_order_id"].ToString(), _result.Text, user_id, int.Parse(dtCustomer["carrier_id"].ToString()));
                                            InsertaBase64(_dt["sale_order_id"].ToString(), _result.Text, archivos[i]);
                                            // Decoding stops at the first code inserted as new. A
                                            // code already recorded for any order lets the loop
                                            // try the next code on the page.
                                            if (encontrada) break;
                                        }
                                    } else {
                                        if (_result.Text.Length >= 34 && _result.Text.Length < 100) {
                                            encontrada = BuscaShippingLabelInfoXTrackingNumber(_dt["sale_order_id"].ToString(), _result.Text.Substring(22, 12), user_id, int.Parse(dtCustomer["carrier_id"].ToString()));
                                            InsertaBase64(_dt["sale_order_id"].ToString(), _result.Text.Substring(22, 12), archivos[i]);
                                            if (encontrada) break;
                                        }
                                    }
                                }
                                // The page index advances once per unit, after the page's codes
                                // have been scanned.
                                i++;
                            }
                        }
                    }
                    images.Dispose();
                }
            } catch (Exception e) {
                String message = e.Message;
            }
            // The input comes back unless the multi-item path assigned the current order's page
            // before finishing or failing.
            return _base64;
        }
        /// <summary>
        /// Writes each page to sale_order_id_N.pdf, with N starting at 1, and returns the paths. On
        /// error it returns the paths written so far, possibly none.
        /// </summary>
        public string[] CreateSplitPDF(string origenBase64, string sale_order_id) {
            List<string> archivos = new List<string>();

            try {
                // The folder is not created here. If it is missing, the first FileStream throws
                // and an empty array is returned.
                string directorioDestino = @"C:\MerchantExport\guias";

                PdfReader reader = new PdfReader(Convert.FromBase64String(origenBase64));

                // Dividir cada página en archivos PDF independientes
                int totalPages = reader.NumberOfPages;
                for (int pageNumber = 1; pageNumber <= reader.NumberOfPages; pageNumber++) {
                    // Example: order 5001 with three pages gives 5001_1.pdf, 5001_2.pdf and
                    // 5001_3.pdf.
                    string outputFile = Path.Combine(directorioDestino, sale_order_id + "_" + pageNumber.ToString() + ".pdf");
                    // Each output page keeps the source page's own size.
                    Document document = new Document(reader.GetPageSize(pageNumber));
                    // FileMode.Create replaces a file left by an earlier split of the same order,
                    // or by Base64ConverterMultiBox for box N.
                    FileStream _salida = new FileStream(outputFile, FileMode.Create);
                    PdfCopy pdfCopy = new PdfCopy(document, _salida);
                    document.Open();
                    PdfImportedPage importedPage = pdfCopy.GetImportedPage(reader, pageNumber);
                    pdfCopy.AddPage(importedPage);
                    // The document is closed before the stream so the page is written in full. The
                    // path is recorded only after that, so every listed file is complete.
                    document.Close();
                    pdfCopy.Close();
                    _salida.Close();
                    archivos.Add(outputFile);
                    // The pause is 250 ms per page, so a four-page label spends one second here.
                    Thread.Sleep(250);
                }
            } catch (Exception e) {

            }
            return archivos.ToArray();
        }
        /// <summary>
        /// Rasterizes every page at 300 dpi in monochrome and rebuilds a PDF from the images.
        /// Returns "0" on failure.
        /// </summary>
        public string ConviertePDFEditable(string origenBase64) {
            try {
                MemoryStream ms = new MemoryStream();
                // Letter is only the document's starting size. PdfCopy gives each page the size of
                // the page it imports.
                Document document = new Document(PageSize.Letter);
                PdfCopy copy = new PdfCopy(document, ms);

                document.Open();
                ImageMagick.MagickImageCollection images = new ImageMagick.MagickImageCollection();
                // Each page becomes a 300 dpi monochrome image, so text and vector graphics turn
                // into pixels and can no longer be selected or edited as text.
                images.Read(Convert.FromBase64String(origenBase64), new ImageMagick.MagickReadSettings { Density = new ImageMagick.Density(300, 300), UseMonochrome = true, Compression = ImageMagick.CompressionMethod.LZMA });

                foreach (var image in images) {
                    var outputStream = new MemoryStream();
                    // Magick writes each image as a one-page PDF into its own stream. GetBuffer
                    // then hands the reader that stream's backing array.
                    image.Write(outputStream, ImageMagick.MagickFormat.Pdf);
                    { var r = new PdfReader(outputStream.GetBuffer()); for (int p = 1; p <= r.NumberOfPages; p++) copy.AddPage(copy.GetImportedPage(r, p)); }
                }
                document.Close();

                // ToArray works on ms even though document.Close has already closed it.
                string result = Convert.ToBase64String(ms.ToArray());
                return result;
            } catch (Exception e) {
                return "0";
            }
        }


        /// <summary>
        /// Rasterizes every page like ConviertePDFEditable, but shrinks each image before wrapping
        /// it back into PDF. Any failure returns "0".
        /// </summary>
        public string ConviertePDFEditableShopee(string origenBase64) {
            try {
                MemoryStream ms = new MemoryStream();
                // The page size is given in points: 1016 × 2032.
                Rectangle pageSize = new Rectangle(1016, 2032);
                Document document = new Document(pageSize);
                PdfCopy copy = new PdfCopy(document, ms);

                document.Open();
                ImageMagick.MagickImageCollection images = new ImageMagick.MagickImageCollection();
                images.Read(Convert.FromBase64String(origenBase64), new ImageMagick.MagickReadSettings { Density = new ImageMagick.Density(300, 300), UseMonochrome = true, Compression = ImageMagick.CompressionMethod.LZMA });

                foreach (var image in images) {
                    var outputStream = new MemoryStream();
                    // Example: a letter page at 300 dpi is 2550 × 3300 pixels and becomes about 77
                    // × 100 after the resize below.
                    int newWidth = 100;
                    int newHeight = 100;
                    // Magick resizes to fit inside 100 × 100 pixels and keeps the aspect ratio.
                    image.Resize((uint)newWidth, (uint)newHeight);
                    image.Write(outputStream, ImageMagick.MagickFormat.Pdf);
                    { var r = new PdfReader(outputStream.GetBuffer()); for (int p = 1; p <= r.NumberOfPages; p++) copy.AddPage(copy.GetImportedPage(r, p)); }
                }
                document.Close();
                string result = Convert.ToBase64String(ms.ToArray());

                return result;
            } catch (Exception e) {
                return "0";
            }
        }
        /// <summary>
        /// Same as ConviertePDFEditable, but reads from a file path instead of base64.
        /// </summary>
        public string ConviertePDFEditabletoFile(string file) {
            try {
                MemoryStream ms = new MemoryStream();
                Document document = new Document(PageSize.Letter);
                PdfCopy copy = new PdfCopy(document, ms);

                document.Open();
                ImageMagick.MagickImageCollection images = new ImageMagick.MagickImageCollection();
                // The path is read directly. A missing or unreadable file throws, and the method
                // returns "0".
                images.Read(file, new ImageMagick.MagickReadSettings { Density = new ImageMagick.Density(300, 300), UseMonochrome = true, Compression = ImageMagick.CompressionMethod.LZMA });

                foreach (var image in images) {
                    var outputStream = new MemoryStream();
                    image.Write(outputStream, ImageMagick.MagickFormat.Pdf);
                    { var r = new PdfReader(outputStream.GetBuffer()); for (int p = 1; p <= r.NumberOfPages; p++) copy.AddPage(copy.GetImportedPage(r, p)); }
                }
                document.Close();
                string result = Convert.ToBase64String(ms.ToArray());
                return result;
            } catch (Exception e) {
                return "0";
            }
        }
        /// <summary>
        /// Stamps the embedded image resource at (50, 50) on every page. The order parameters are
        /// not used. Any exception returns the input unchanged.
        /// </summary>
        public string AgregaImagen(string string_b64, string sale_order_id, string product_id, string seller_sku, string quantity, string carrier_name, string customer_id) {
            string _ruta = @"C:\MerchantExport\guias";
            // The file name matches Base64Converter's, so this output replaces that order's
            // stamped label on disk.
            string _nombrearchivo = sale_order_id + ".pdf";
            if (!Directory.Exists(_ruta)) Directory.CreateDirectory(_ruta);
            // This write is outside the try, so bad base64 or a failed write throws to the caller.
            File.WriteAllBytes(Path.Combine(_ruta, _nombrearchivo), Convert.FromBase64String(string_b64));

            try {
                PdfReader reader = new PdfReader(Convert.FromBase64String(string_b64));
                FileStream _salida = new FileStream(Path.Combine(_ruta, _nombrearchivo), FileMode.Create);
                PdfStamper stamper = new PdfStamper(reader, _salida);
                BaseFont helvetica = BaseFont.CreateFont("Helvetica", BaseFont.CP1252, BaseFont.NOT_EMBEDDED);

                for (int i = 1; i <= reader.NumberOfPages; i++) {
                    PdfContentByte over = stamper.GetOverContent(i);
                    Rectangle rectangle = reader.GetPageSize(i);
                    float _ancho = rectangle.Width;
                    float _alto = rectangle.Height;

                    // The embedded resource is converted to bytes and a new image is built on
                    // every page.
                    iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance((byte[])new System.Drawing.ImageConverter().ConvertTo(MerchantBLLWPF.Properties.Resources.Rappi_Transparente, typeof(byte[])));
                    // The lower-left corner is placed at (50, 50) from the page's lower-left
                    // corner. No scaling is applied here.
                    image.SetAbsolutePosition(50, 50);
                    // false adds the picture as an image object rather than as inline image data
                    // in the content stream.
                    over.AddImage(image, false);
                }

                stamper.Close();
                _salida.Close();
                reader.Close();

                string filetoread = Path.Combine(_ruta, _nombrearchivo);
                string result = Convert.ToBase64String(File.ReadAllBytes(filetoread));
                Thread.Sleep(250);
                return result;
            } catch (Exception e) {
                return string_b64;
            }
        }
        /// <summary>
        /// Inserts a label row only if none exists for this order and tracking number pair. Carrier
        /// id 5 gets one fixed carrier name, and every other id gets the other.
        /// </summary>
        void BuscaShippingLabelInfo(string sale_order_id, string codigo, int user_id, int carrier_id) {
            clsConexion conexion = new clsConexion();

            // The existence check uses the order and tracking-number pair, so the same number can
            // be recorded under different orders.
            DataTable dtBuscaShippingLabelInfo = conexion.TraeDataTable("SELECT * FROM shipping_label_info WHERE sale_order_id=@sale_order_id AND tracking_number=@tracking_number", new MySqlConnector.MySqlParameter[]
                                {
                                  new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id),
                                  new MySqlConnector.MySqlParameter("@tracking_number", codigo)
                                }, CommandType.Text);
            // New rows get shipment_cost 0, shipment_type 1 and NOW() as the date, and
            // carrier_name and service_type get the same literal. shipment_type 1 is the value
            // _Get_Info_Kit_Guias filters on, so these numbers appear on the kit page for orders
            // of type 1.
            if (dtBuscaShippingLabelInfo.Rows.Count == 0) conexion.EjecutaConsulta("INSERT INTO shipping_label_info (sale_order_id, tracking_number, carrier_name, service_type, shipment_cost, shipment_type, user_id, date_created) VALUES(@sale_order_id, @tracking_number, @carrier_name, @service_type, 0, 1, @user_id, NOW()) ", new MySqlConnector.MySqlParameter[]
                                {
                                  new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id),
                                  new MySqlConnector.MySqlParameter("@tracking_number", codigo),
                                  new MySqlConnector.MySqlParameter("@carrier_name", carrier_id == 5 ? "DHL" : "Fedex"),
                                  new MySqlConnector.MySqlParameter("@service_type", carrier_id == 5 ? "DHL" : "Fedex"),
                                  new MySqlConnector.MySqlParameter("@user_id", user_id)
                                }, CommandType.Text);
        }
        /// <summary>
        /// Same insert as above, but it returns true whether the row was inserted or already
        /// present.
        /// </summary>
        public bool BuscaShippingLabelInfoNew(string sale_order_id, string codigo, int user_id, int carrier_id) {
            clsConexion conexion = new clsConexion();

            DataTable dtBuscaShippingLabelInfo = conexion.TraeDataTable("SELECT * FROM shipping_label_info WHERE sale_order_id=@sale_order_id AND tracking_number=@tracking_number", new MySqlConnector.MySqlParameter[]
                                {
                                  new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id),
                                  new MySqlConnector.MySqlParameter("@tracking_number", codigo)
                                }, CommandType.Text);
            if (dtBuscaShippingLabelInfo.Rows.Count == 0) {
                conexion.EjecutaConsulta("INSERT INTO shipping_label_info (sale_order_id, tracking_number, carrier_name, service_type, shipment_cost, shipment_type, user_id, date_created) VALUES(@sale_order_id, @tracking_number, @carrier_name, @service_type, 0, 1, @user_id, NOW()) ", new MySqlConnector.MySqlParameter[]
                                {
                                  new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id),
                                  new MySqlConnector.MySqlParameter("@tracking_number", codigo),
                                  new MySqlConnector.MySqlParameter("@carrier_name", carrier_id == 5 ? "DHL" : "Fedex"),
                                  new MySqlConnector.MySqlParameter("@service_type", carrier_id == 5 ? "DHL" : "Fedex"),
                                  new MySqlConnector.MySqlParameter("@user_id", user_id)
                                }, CommandType.Text);
                return true;
            } else {
                return true;
            }
        }
        /// <summary>
        /// The existence check looks at the tracking number across all orders. It returns true only
        /// when a new row was inserted, so a number already recorded under another order is never
        /// inserted again.
        /// </summary>
        bool BuscaShippingLabelInfoXTrackingNumber(string sale_order_id, string codigo, int user_id, int carrier_id) {
            clsConexion conexion = new clsConexion();

            // Unlike the other two lookups, this one ignores sale_order_id.
            DataTable dtBuscaShippingLabelInfo = conexion.TraeDataTable("SELECT * FROM shipping_label_info WHERE tracking_number=@tracking_number", new MySqlConnector.MySqlParameter[]
                            {
                              new MySqlConnector.MySqlParameter("@tracking_number", codigo)
                            }, CommandType.Text);
            if (dtBuscaShippingLabelInfo.Rows.Count == 0) {
                conexion.EjecutaConsulta("INSERT INTO shipping_label_info (sale_order_id, tracking_number, carrier_name, service_type, shipment_cost, shipment_type, user_id, date_created) VALUES(@sale_order_id, @tracking_number, @carrier_name, @service_type, 0, 1, @user_id, NOW()) ", new MySqlConnector.MySqlParameter[]
                            {
                              new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id),
                              new MySqlConnector.MySqlParameter("@tracking_number", codigo),
                              new MySqlConnector.MySqlParameter("@carrier_name", carrier_id == 5 ? "DHL" : "Fedex"),
                              new MySqlConnector.MySqlParameter("@service_type", carrier_id == 5 ? "DHL" : "Fedex"),
                              new MySqlConnector.MySqlParameter("@user_id", user_id)
                            }, CommandType.Text);
                return true;
            } else return false;
        }
        /// <summary>
        /// Whether to insert or update is decided by tracking number alone. The update also filters
        /// by order, so a number recorded under another order changes no row.
        /// </summary>
        void InsertaBase64(string sale_order_id, string codigo, string archivo) {
            clsConexion _conexion = new clsConexion();
            // Whether a row exists is decided by tracking_number alone.
            DataTable dtTracking = _conexion.TraeDataTable("SELECT tracking_number FROM sale_order_tracking_number WHERE tracking_number=@tracking_number", new MySqlConnector.MySqlParameter[]
                        {
                                  new MySqlConnector.MySqlParameter("@tracking_number", codigo)
                        }, CommandType.Text);
            // The file at archivo is read in full and stored as base64 on both paths. A missing
            // file throws before the statement runs, and nothing here catches it.
            _conexion.EjecutaConsulta(dtTracking.Rows.Count == 0 ? "INSERT INTO sale_order_tracking_number (sale_order_id, tracking_number, tracking_base64, date_created) VALUES (@sale_order_id, @tracking_number, @tracking_base64, NOW())" : "UPDATE sale_order_tracking_number SET tracking_base64=@tracking_base64 WHERE sale_order_id=@sale_order_id AND tracking_number=@tracking_number",
                                        new MySqlConnector.MySqlParameter[] {
                                              new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id),
                                              new MySqlConnector.MySqlParameter("@tracking_number", codigo),
                                              new MySqlConnector.MySqlParameter("@tracking_base64", Convert.ToBase64String(File.ReadAllBytes(archivo)))
                                        }, CommandType.Text);
        }
        /// <summary>
        /// Overwrites the file at path with the ZPL and a trailing newline. Returns false on any
        /// I/O error.
        /// </summary>
        public bool CreateFileZPL(string zpl, string path) {
            string yourLocalPath = path;
            try {
                // If the delete succeeds but the create then fails, the old file is gone and false
                // is returned.
                if (File.Exists(yourLocalPath)) {
                    File.Delete(yourLocalPath);
                }

                using (StreamWriter sw = File.CreateText(yourLocalPath)) {
                    sw.WriteLine(zpl);
                }

                return true;
            } catch (Exception ex) {
                // The error is only written to the console, and the caller sees false.
                Console.WriteLine(ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// Runs the same lookup and insert-or-update as InsertaBase64. archivo is a file path whose
        /// whole content is stored as base64, and the update changes no row when the number belongs
        /// to another order.
        /// </summary>
        void InsertaBase64ZPL(string sale_order_id, string codigo, string archivo) {
            clsConexion _conexion = new clsConexion();
            DataTable dtTracking = _conexion.TraeDataTable("SELECT tracking_number FROM sale_order_tracking_number WHERE tracking_number=@tracking_number", new MySqlConnector.MySqlParameter[]
                        {
                                  new MySqlConnector.MySqlParameter("@tracking_number", codigo)
                        }, CommandType.Text);
            _conexion.EjecutaConsulta(dtTracking.Rows.Count == 0 ? "INSERT INTO sale_order_tracking_number (sale_order_id, tracking_number, tracking_base64, date_created) VALUES (@sale_order_id, @tracking_number, @tracking_base64, NOW())" : "UPDATE sale_order_tracking_number SET tracking_base64=@tracking_base64 WHERE sale_order_id=@sale_order_id AND tracking_number=@tracking_number",
                                        new MySqlConnector.MySqlParameter[] {
                                              new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id),
                                              new MySqlConnector.MySqlParameter("@tracking_number", codigo),
                                              new MySqlConnector.MySqlParameter("@tracking_base64", Convert.ToBase64String(File.ReadAllBytes(archivo)))
                                        }, CommandType.Text);
        }
        /// <summary>
        /// Returns "" both when the order has no row and when shipping_type is null.
        /// </summary>
        public string _ObtieneTipoEnvio(string sale_order_id) {
            string tipo;
            clsConexion conexion = new clsConexion();
            DataTable dtBuscaShippingLabelInfo = conexion.TraeDataTable("SELECT ifnull(shipping_type,'') FROM sale_order_header WHERE sale_order_id=@sale_order_id", new MySqlConnector.MySqlParameter[]
                                {
                                    new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id)
                                }, CommandType.Text);

            // Only the first column of the first row is read.
            if (dtBuscaShippingLabelInfo.Rows.Count == 0) tipo = ""; else tipo = dtBuscaShippingLabelInfo.Rows[0][0].ToString();
            return tipo;
        }
        /// <summary>
        /// Returns "" when the order has no row. Callers that int.Parse the result throw in that
        /// case.
        /// </summary>
        public string _ObtienerCustomer_id(string sale_order_id) {
            string customer_id;
            clsConexion conexion = new clsConexion();
            DataTable dtBuscaShippingLabelInfo = conexion.TraeDataTable("SELECT customer_id FROM sale_order_header WHERE sale_order_id=@sale_order_id", new MySqlConnector.MySqlParameter[]
                                {
                                    new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id)
                                }, CommandType.Text);

            // There is no ifnull here, so a null customer_id comes back as DBNull, whose ToString
            // is also "". Callers cannot tell a null value from a missing row.
            if (dtBuscaShippingLabelInfo.Rows.Count == 0) customer_id = ""; else customer_id = dtBuscaShippingLabelInfo.Rows[0][0].ToString();
            return customer_id;
        }
        /// <summary>
        /// Returns the stored tracking number as text, or "" when the order row is missing or the
        /// column is null, because DBNull.ToString() yields an empty string. The stampers cut the
        /// result to its first three characters for branch tests, and Base64Converter also encodes
        /// it whole in barcodes.
        /// </summary>
        public string _ObtieneTrackigNumber(string sale_order_id) {
            string tracking_number;
            clsConexion conexion = new clsConexion();
            DataTable dtBuscaShippingLabelInfo = conexion.TraeDataTable("SELECT tracking_Number FROM sale_order_header WHERE sale_order_id=@sale_order_id", new MySqlConnector.MySqlParameter[]
                                {
                                    new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id)
                                }, CommandType.Text);

            if (dtBuscaShippingLabelInfo.Rows.Count == 0) tracking_number = ""; else tracking_number = dtBuscaShippingLabelInfo.Rows[0][0].ToString();

            return tracking_number;
        }
        /// <summary>
        /// Returns 0 when the order has no row or customer_id is null.
        /// </summary>
        public int _ObtieneCustomerId(string sale_order_id) {
            int customer_id;
            clsConexion conexion = new clsConexion();
            DataTable dtBuscaShippingLabelInfo = conexion.TraeDataTable("SELECT ifnull(customer_id,'0') FROM sale_order_header WHERE sale_order_id=@sale_order_id", new MySqlConnector.MySqlParameter[]
                                {
                                    new MySqlConnector.MySqlParameter("@sale_order_id", sale_order_id)
                                }, CommandType.Text);

            // A value that is not an integer makes int.Parse throw, and nothing in this method
            // catches it.
            if (dtBuscaShippingLabelInfo.Rows.Count == 0) customer_id = 0; else customer_id = int.Parse(dtBuscaShippingLabelInfo.Rows[0][0].ToString());
            return customer_id;
        }

        /// <summary>
        /// Returns the order's rows for one product, with columns ID, SKU and Can, which become the
        /// kit table's headers. Null comes back only when the order has no detail line for this
        /// product. A product with no kit components yields one row whose three cells print empty.
        /// </summary>
        private DataTable _Get_Info_Kit(string sale_order_id, string product_id) {

            // Can is the detail quantity times the kit component quantity. Example: 2 kits × 3
            // units = 6. The LEFT JOINs still return a row, with null kit columns, for a product
            // that is not a kit.
            string tableName = "SELECT  c.kit_product_id as ID, d.seller_sku as SKU, a.quantity* c.quantity AS Can FROM sale_order_detail AS a LEFT JOIN product AS b ON a.product_id = b.product_id LEFT JOIN product_kit AS c ON b.product_id = c.product_id LEFT JOIN product AS d ON d.product_id = c.kit_product_id WHERE sale_order_id = @sale_order_id and a.product_id = @product_id;";

            clsConexion clsConexion = new clsConexion();

            DataTable tableKit = clsConexion.TraeDataTable(tableName,
                new MySqlConnector.MySqlParameter[] {
                        new MySqlConnector.MySqlParameter("@sale_order_id",sale_order_id),
                        new MySqlConnector.MySqlParameter("@product_id",product_id),
                },
                System.Data.CommandType.Text);
            // Returns null instead of an empty table, and callers test for null.
            if (tableKit.Rows.Count == 0) {
                tableKit = null;
                return tableKit;
            } else { return tableKit; }

        }
        /// <summary>
        /// Lists an order's tracking numbers as one Guias column. Null means none were found or the
        /// order's type did not qualify.
        /// </summary>
        private DataTable _Get_Info_Kit_Guias(string sale_order_id) {

            string nametableSO = "0";

            // limit 1 keeps only one header row, so the type test below reads a single value.
            string tableNameSO = "SELECT sale_order_type_id FROM sale_order_header WHERE sale_order_id = @sale_order_id limit 1;";
            clsConexion clsConexionSO = new clsConexion();

            DataTable tableSO = clsConexionSO.TraeDataTable(tableNameSO,
                new MySqlConnector.MySqlParameter[] {
                new MySqlConnector.MySqlParameter("@sale_order_id",sale_order_id)
                },
                System.Data.CommandType.Text);

            if (tableSO.Rows.Count == 0) {
                nametableSO = "0";
            } else {
                nametableSO = tableSO.Rows[0][0].ToString();
            }
            // Tracking numbers are listed only for orders whose sale_order_type_id is "1". Every
            // other type, or a missing order, gives null.
            if (nametableSO == "1") {

                // UNION removes duplicates, so a number stored in several of the three sources
                // appears once.
                string tableName = "select tracking_number as Guias from sale_order_header where sale_order_id=@sale_order_id and tracking_number is not null Union select tracking_number as Guias from shipping_label_info where sale_order_id=@sale_order_id and shipment_type=1 and tracking_number is not null Union select tracking_number as Guias from sale_order_tracking_number where sale_order_id=@sale_order_id and label_type=1 and tracking_number is not null; ";

                // The same clsConexion instance serves both queries.
                DataTable tableKit = clsConexionSO.TraeDataTable(tableName,
                    new MySqlConnector.MySqlParameter[] {
                    new MySqlConnector.MySqlParameter("@sale_order_id",sale_order_id)
                    },
                    System.Data.CommandType.Text);
                if (tableKit.Rows.Count == 0) {
                    tableKit = null;
                    return tableKit;
                } else { return tableKit; }
            } else {

                return null;

            }

        }
        /// <summary>
        /// When enabled, copies the label pages and appends one page of kit components and tracking
        /// numbers. A flag other than 1 returns the input. Any failure returns "0".
        /// </summary>
        public string Manipulate_PDF_Add_Page_Info_Kit(string string_b64, string sale_order_id, string product_id, string seller_sku, int quantity, string carrier_name, int customer_id, string reference_order_number, int habilita_impresion_detalle_kit) {
            try {

                if (habilita_impresion_detalle_kit == 1) {
                    // This writes the same file as Base64Converter's output. The folder is not
                    // created here, so if it is missing the FileStream throws and "0" is returned.
                    string dest = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                    PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(string_b64)));
                    Rectangle pagesizedoc = reader.GetPageSize(1);
                    float alto = pagesizedoc.Height;
                    float ancho = pagesizedoc.Width;
                    // Pages are at least 20 cm tall (about 566.9 pt) so the detail page has room.
                    // Shorter labels get blank space above the copied page.
                    if (alto < CmAUnits(20)) {
                        alto = CmAUnits(20);
                    }
                    // Page 1's width applies to every page of the new document. Only the height is
                    // raised to at least 20 cm.
                    Rectangle pageSize = new Rectangle(ancho, alto); // pagina del tamaño de la guia
                    Document doc = new Document(pageSize, 0, 0, 0, 0);
                    FileStream _salida = new FileStream(dest, FileMode.Create);
                    PdfWriter writer = PdfWriter.GetInstance(doc, _salida);
                    writer.StrictImageSequence = true;
                    doc.Open();

                    int totalPagesSource = reader.NumberOfPages;

                    for (int i = 1; i <= totalPagesSource; i++) {
                        doc.NewPage();
                        PdfImportedPage page = writer.GetImportedPage(reader, i);
                        iTextSharp.text.Image imageOfPage = iTextSharp.text.Image.GetInstance(page);
                        // Each page is placed at the origin at its own size. With a taller page,
                        // the extra height stays blank at the top.
                        imageOfPage.SetAbsolutePosition(0, 0);
                        doc.Add(imageOfPage);
                    }

                    // The added-page loop runs once. Content that does not fit on that page flows
                    // onto further pages the document creates, so a long kit or tracking list can
                    // add more than one page.
                    int nPaginas_agregadas = 1;
                    for (int i = 0; i < nPaginas_agregadas; i++) {

                        doc.NewPage();
                        Font fuentenormal = FontFactory.GetFont("Helvetica", 14, BaseColor.Black);
                        Phrase fraseVacio = new Phrase(" ", fuentenormal);
                        Paragraph paragraphvacio = new Paragraph(fraseVacio);
                        paragraphvacio.Alignment = Element.ALIGN_CENTER;
                        // The margins are 0, so two blank 14 pt paragraphs push the title down
                        // from the top edge.
                        doc.Add(paragraphvacio);
                        doc.Add(paragraphvacio);

                        Font fuentetitulo = FontFactory.GetFont("Helvetica", 48, BaseColor.Black);
                        Phrase fraseTitulo = new Phrase("KIT", fuentetitulo);
                        Paragraph paragraphtitulo = new Paragraph(fraseTitulo);
                        paragraphtitulo.Alignment = Element.ALIGN_CENTER;
                        doc.Add(paragraphtitulo);

                        Font fuentenormalSo = FontFactory.GetFont("Helvetica", 24, BaseColor.Black);
                        Phrase frasesaleorderid = new Phrase("S.O: " + sale_order_id, fuentenormalSo);
                        Paragraph paragraphsaleorder = new Paragraph(frasesaleorderid);
                        paragraphsaleorder.Alignment = Element.ALIGN_CENTER;
                        doc.Add(paragraphsaleorder);

                        Font fuentenormalSKU = FontFactory.GetFont("Helvetica", 10, BaseColor.Black);
                        // Example: product 55, seller SKU AB-1 and quantity 2 print as ID: 55 -
                        // AB-1 : 2.
                        Phrase frasesku = new Phrase("ID: " + product_id + " - " + seller_sku + " : " + quantity.ToString(), fuentenormalSKU);
                        Paragraph paragraphsku = new Paragraph(frasesku);
                        paragraphsku.Alignment = Element.ALIGN_CENTER;
                        doc.Add(paragraphsku);

                        Font fuentenormalRefenrencia = FontFactory.GetFont("Helvetica", 12, BaseColor.Black);
                        Phrase fraserefereece = new Phrase("Referencia : " + reference_order_number, fuentenormalRefenrencia);
                        Paragraph paragraphreference = new Paragraph(fraserefereece);
                        paragraphreference.Alignment = Element.ALIGN_CENTER;
                        doc.Add(paragraphreference);
                        doc.Add(paragraphvacio);

                        Font fuentekit = FontFactory.GetFont("Helvetica", 14, BaseColor.Black);
                        Phrase infoKit = new Phrase("DETALLE DEL KIT", fuentekit);
                        Paragraph paragraphinfokit = new Paragraph(infoKit);
                        paragraphinfokit.Alignment = Element.ALIGN_CENTER;
                        doc.Add(paragraphinfokit);

                        Font fuentesep = FontFactory.GetFont("Helvetica", 14, BaseColor.Black);
                        Phrase infosep = new Phrase("---------------------------------", fuentesep);
                        Paragraph paragraphinfosep = new Paragraph(infosep);
                        paragraphinfosep.Alignment = Element.ALIGN_CENTER;
                        doc.Add(paragraphinfosep);
                        doc.Add(paragraphvacio);

                        Font fuentedata = FontFactory.GetFont("Helvetica", 12, BaseColor.Black);



                        // Obtener los datos del componentes del product kit
                        System.Data.DataTable dsKitData = _Get_Info_Kit(sale_order_id, product_id);

                        // Null means the order has no detail line for this product. The tracking
                        // section is then skipped too, because it sits inside the else.
                        if (dsKitData == null) {
                            Font fuentedatamensaje = FontFactory.GetFont("Helvetica", 12, BaseColor.Black);
                            Phrase infomensaje = new Phrase("No se pudieron obtener los detalles de los componentes", fuentedatamensaje);
                            Paragraph paragraphinfomensaje = new Paragraph(infomensaje);
                            paragraphinfomensaje.Alignment = Element.ALIGN_CENTER;
                            doc.Add(paragraphinfomensaje);

                        } else {
                            // Crear la tabla PDF con los anchos de columna calculados
                            PdfPTable table = new PdfPTable(dsKitData.Columns.Count);
                            table.WidthPercentage = 90; // Ajusta el ancho de la tabla a la página con un 90% en este caso
                            table.HorizontalAlignment = Element.ALIGN_CENTER; // Esto centra la tabla
                            // The widths are relative. GetColumnWidths assumes at least two
                            // columns, and the kit query returns three.
                            float[] columnWidths = GetColumnWidths(dsKitData, fuentedata,doc.PageSize.Width);
                            table.SetWidths(columnWidths);

                            // Agregar encabezados de columna
                            foreach (DataColumn column in dsKitData.Columns) {
                                // The header cells take the query's column aliases as their text.
                                PdfPCell cell = new PdfPCell(new Phrase(column.ColumnName, fuentedata));
                                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                                table.AddCell(cell);
                            }

                            // Agregar filas de datos
                            foreach (DataRow row in dsKitData.Rows) {
                                foreach (object cellValue in row.ItemArray) {
                                    // Null database values print as empty cells, because
                                    // DBNull.ToString() returns an empty string.
                                    PdfPCell cell = new PdfPCell(new Phrase(cellValue.ToString(), fuentedata));
                                    cell.HorizontalAlignment = Element.ALIGN_CENTER; // Centra el texto horizontalmente
                                    cell.VerticalAlignment = Element.ALIGN_CENTER;
                                    table.AddCell(cell);
                                }
                            }
                            // Insertar la tabla en el documento
                            doc.Add(table);
                            doc.Add(paragraphvacio);

                            // Consulto todas las guias que pertenecen a la so

                            DataTable dsKitDataGuias = _Get_Info_Kit_Guias(sale_order_id);
                            // Null here means no tracking numbers were found, or the order type
                            // was not 1.
                            if (dsKitDataGuias == null) {
                                Font fuentedatamensaje2 = FontFactory.GetFont("Helvetica", 12, BaseColor.Black);
                                Phrase infomensaje2 = new Phrase("No se pudieron obtener las guias", fuentedatamensaje2);
                                Paragraph paragraphinfomensaje2 = new Paragraph(infomensaje2);
                                paragraphinfomensaje2.Alignment = Element.ALIGN_CENTER;
                                doc.Add(paragraphinfomensaje2);

                            } else {

                                Font fuentekitgui = FontFactory.GetFont("Helvetica", 14, BaseColor.Black);
                                // The count is the number of distinct numbers left after the
                                // UNION.
                                Phrase frasetotalguias = new Phrase("Total Guias : " + dsKitDataGuias.Rows.Count.ToString(), fuentekitgui);
                                Paragraph paragraphtotalguias = new Paragraph(frasetotalguias);
                                paragraphtotalguias.Alignment = Element.ALIGN_CENTER;
                                doc.Add(paragraphtotalguias);
                                doc.Add(paragraphinfosep);
                                doc.Add(paragraphvacio);

                                // Crear la tabla PDF con los anchos de columna calculados
                                PdfPTable tableguias = new PdfPTable(dsKitDataGuias.Columns.Count);
                                tableguias.WidthPercentage = 90; // Ajusta el ancho de la tabla a la página con un 90% en este caso
                                tableguias.HorizontalAlignment = Element.ALIGN_CENTER; // Esto centra la tabla
                                float[] columnWidthsG = GetColumnWidthsGuias(dsKitDataGuias, fuentedata, doc.PageSize.Width);
                                // This table has a single column, so its relative width fills the
                                // whole 90% table width.
                                tableguias.SetWidths(columnWidthsG);

                                // Agregar encabezados de columna
                                foreach (DataColumn column in dsKitDataGuias.Columns) {
                                    PdfPCell cell = new PdfPCell(new Phrase(column.ColumnName, fuentedata));
                                    cell.HorizontalAlignment = Element.ALIGN_CENTER;
                                    tableguias.AddCell(cell);
                                }

                                // Agregar filas de datos
                                foreach (DataRow row in dsKitDataGuias.Rows) {
                                    foreach (object cellValue in row.ItemArray) {
                                        PdfPCell cell = new PdfPCell(new Phrase(cellValue.ToString(), fuentedata));
                                        cell.HorizontalAlignment = Element.ALIGN_CENTER; // Centra el texto horizontalmente
                                        cell.VerticalAlignment = Element.ALIGN_CENTER;
                                        tableguias.AddCell(cell);
                                    }
                                }
                                // Insertar la tabla en el documento
                                doc.Add(tableguias);
                            }
                        }

                    }
                    // Closing the document writes the last page. The stream is closed before the
                    // file is read back.
                    doc.Close();
                    _salida.Close();

                    return Convert.ToBase64String(File.ReadAllBytes(dest));
                } else {

                    return string_b64;
                }
            } catch (Exception e) {
                return "0";
            }
        }

        /// <summary>
        /// Splits 90% of the page width: 18% to the first column, 62% to the second, and the
        /// remaining 20% shared by the rest. Example: a 612 pt page gives a 550.8 pt table, so
        /// 99.1, 341.5 and 110.2 pt for three columns.
        /// </summary>
        float[] GetColumnWidths(DataTable dataTable, Font font, float documentWidth) {
            float[] columnWidths = new float[dataTable.Columns.Count];

            int tablper = 90;
            float tablewidth = ((documentWidth * tablper) / 100);

            // Asignar el 18% del ancho de la tabla al primer campo
            float widthForFirstTwo = tablewidth * 0.18f;

            // y dejar el 62% para el segundo
            float ThirdWidthcolum = tablewidth * 0.62f;


            //  Restar los anchos para el resto
            float remainingWidth = tablewidth - widthForFirstTwo - ThirdWidthcolum;

            // Dividir el 20% restante entre los otros campos
            int remainingFields = dataTable.Columns.Count - 2;
            // With exactly two columns the leftover 20% goes to no column. The relative widths 18
            // and 62 then share the whole table, as 22.5% and 77.5%.
            float widthPerRemainingField = remainingFields > 0 ? remainingWidth / remainingFields : 0f;

            // Asignar anchos a cada columna
            columnWidths[0] = widthForFirstTwo;  // Primer campo (18%)
            columnWidths[1] = ThirdWidthcolum;  // Segundo campo (62%)

            // Asignar ancho a los campos restantes
            for (int i = 2; i < dataTable.Columns.Count; i++) {
                columnWidths[i] = widthPerRemainingField;
            }

            return columnWidths;
        }
        /// <summary>
        /// Only the first entry is set. A single-column table uses it as the whole width, and any
        /// further columns would get 0.
        /// </summary>
        float[] GetColumnWidthsGuias(DataTable dataTable, Font font, float documentWidth) {
            float[] columnWidths = new float[dataTable.Columns.Count];

            int tablper = 90;
            float tablewidth = ((documentWidth * tablper) / 100);

            // Asignar el 10% del ancho de la tabla al primer campo
            float widthForFirstTwo = tablewidth * 0.1f;

            columnWidths[0] = widthForFirstTwo;

            return columnWidths;
        }
        /// <summary>
        /// Same output as Manipulate_PDF_Add_Page_Info_Kit: the label pages plus one kit detail
        /// page, with the same flag and failure results.
        /// </summary>
        public string Manipulate_PDF_Add_Page_Info_Carrito(string string_b64, string sale_order_id, string product_id, string seller_sku, int quantity, string carrier_name, int customer_id, string reference_order_number, int habilita_impresion_detalle_kit) {
            try {

                if (habilita_impresion_detalle_kit == 1) {
                    // This writes the same path as Manipulate_PDF_Add_Page_Info_Kit and
                    // Base64Converter, so on disk the file is whichever of them ran last.
                    string dest = @"C:\MerchantExport\guias\" + sale_order_id + ".pdf";
                    PdfReader reader = new PdfReader(new MemoryStream(Convert.FromBase64String(string_b64)));
                    // Obtener el tamaño original del documento (ancho y alto)
                    Rectangle pagesizedoc = reader.GetPageSize(1); // Obtener tamaño de la primera página
                    float alto = pagesizedoc.Height;
                    float ancho = pagesizedoc.Width;

                    // Crear un nuevo documento más grande
                    if (alto < CmAUnits(20)) {
                        // Example: a 10 × 15 cm label (about 283.5 × 425.2 pt) gets a 283.5 ×
                        // 566.9 pt page. Its image sits at the bottom, with about 141.7 pt left
                        // blank above it.
                        alto = CmAUnits(20);
                    }

                    Rectangle pageSize = new Rectangle(ancho, alto);
                    Document doc = new Document(pageSize, 0, 0, 0, 0);
                    FileStream _salida = new FileStream(dest, FileMode.Create);
                    PdfWriter writer = PdfWriter.GetInstance(doc, _salida);
                    writer.StrictImageSequence = true;
                    doc.Open();

                    // Obtener el contenido PDF original y agregarlo al nuevo documento

                    int totalPagesSource = reader.NumberOfPages;

                    // Source pages are copied in order before the kit page is added, so the kit
                    // page follows all label pages.
                    for (int i = 1; i <= totalPagesSource; i++) {
                        doc.NewPage();
                        PdfImportedPage page = writer.GetImportedPage(reader, i);
                        iTextSharp.text.Image imageOfPage = iTextSharp.text.Image.GetInstance(page);
                        imageOfPage.SetAbsolutePosition(0, 0);
                        doc.Add(imageOfPage);
                    }

                    int nPaginas_agregadas = 1;
                    for (int i = 0; i < nPaginas_agregadas; i++) {

                        doc.NewPage();
                        Font fuentenormal = FontFactory.GetFont("Helvetica", 14, BaseColor.Black);
                        Phrase fraseVacio = new Phrase(" ", fuentenormal);
                        Paragraph paragraphvacio = new Paragraph(fraseVacio);
                        paragraphvacio.Alignment = Element.ALIGN_CENTER;
                        doc.Add(paragraphvacio);
                        doc.Add(paragraphvacio);

                        Font fuentetitulo = FontFactory.GetFont("Helvetica", 48, BaseColor.Black);
                        Phrase fraseTitulo = new Phrase("KIT", fuentetitulo);
                        Paragraph paragraphtitulo = new Paragraph(fraseTitulo);
                        paragraphtitulo.Alignment = Element.ALIGN_CENTER;
                        doc.Add(paragraphtitulo);

                        Font fuentenormalSo = FontFactory.GetFont("Helvetica", 24, BaseColor.Black);
                        Phrase frasesaleorderid = new Phrase("S.O: " + sale_order_id, fuentenormalSo);
                        Paragraph paragraphsaleorder = new Paragraph(frasesaleorderid);
                        paragraphsaleorder.Alignment = Element.ALIGN_CENTER;
                        doc.Add(paragraphsaleorder);

                        Font fuentenormalSKU = FontFactory.GetFont("Helvetica", 10, BaseColor.Black);
                        Phrase frasesku = new Phrase("ID: " + product_id + " - " + seller_sku + " : " + quantity.ToString(), fuentenormalSKU);
                        Paragraph paragraphsku = new Paragraph(frasesku);
                        paragraphsku.Alignment = Element.ALIGN_CENTER;
                        doc.Add(paragraphsku);

                        Font fuentenormalRefenrencia = FontFactory.GetFont("Helvetica", 12, BaseColor.Black);
                        Phrase fraserefereece = new Phrase("Referencia : " + reference_order_number, fuentenormalRefenrencia);
                        Paragraph paragraphreference = new Paragraph(fraserefereece);
                        paragraphreference.Alignment = Element.ALIGN_CENTER;
                        doc.Add(paragraphreference);
                        doc.Add(paragraphvacio);

                        Font fuentekit = FontFactory.GetFont("Helvetica", 14, BaseColor.Black);
                        Phrase infoKit = new Phrase("DETALLE DEL KIT", fuentekit);
                        Paragraph paragraphinfokit = new Paragraph(infoKit);
                        paragraphinfokit.Alignment = Element.ALIGN_CENTER;
                        doc.Add(paragraphinfokit);

                        Font fuentesep = FontFactory.GetFont("Helvetica", 14, BaseColor.Black);
                        Phrase infosep = new Phrase("---------------------------------", fuentesep);
                        Paragraph paragraphinfosep = new Paragraph(infosep);
                        paragraphinfosep.Alignment = Element.ALIGN_CENTER;
                        doc.Add(paragraphinfosep);
                        doc.Add(paragraphvacio);

                        Font fuentedata = FontFactory.GetFont("Helvetica", 12, BaseColor.Black);


                        // Obtener los datos del componentes del product kit
                        System.Data.DataTable dsKitData = _Get_Info_Kit(sale_order_id, product_id);

                        // When there is no detail line, a message is printed in place of both
                        // tables.
                        if (dsKitData == null) {
                            Font fuentedatamensaje = FontFactory.GetFont("Helvetica", 12, BaseColor.Black);
                            Phrase infomensaje = new Phrase("No se pudieron obtener los detalles de los componentes", fuentedatamensaje);
                            Paragraph paragraphinfomensaje = new Paragraph(infomensaje);
                            paragraphinfomensaje.Alignment = Element.ALIGN_CENTER;
                            doc.Add(paragraphinfomensaje);

                        } else {
                            // Crear la tabla PDF con los anchos de columna calculados
                            PdfPTable table = new PdfPTable(dsKitData.Columns.Count);
                            table.WidthPercentage = 90; // Ajusta el ancho de la tabla a la página con un 90% en este caso
                            table.HorizontalAlignment = Element.ALIGN_CENTER; // Esto centra la tabla
                            // The widths are computed from the page width, but because
                            // WidthPercentage is set, iText uses them only as proportions of the
                            // 90% table width.
                            float[] columnWidths = GetColumnWidths(dsKitData, fuentedata, doc.PageSize.Width);
                            table.SetWidths(columnWidths);

                            // Agregar encabezados de columna
                            foreach (DataColumn column in dsKitData.Columns) {
                                PdfPCell cell = new PdfPCell(new Phrase(column.ColumnName, fuentedata));
                                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                                table.AddCell(cell);
                            }

                            // Agregar filas de datos
                            foreach (DataRow row in dsKitData.Rows) {
                                foreach (object cellValue in row.ItemArray) {
                                    PdfPCell cell = new PdfPCell(new Phrase(cellValue.ToString(), fuentedata));
                                    cell.HorizontalAlignment = Element.ALIGN_CENTER; // Centra el texto horizontalmente
                                    cell.VerticalAlignment = Element.ALIGN_CENTER;
                                    table.AddCell(cell);
                                }
                            }
                            // Insertar la tabla en el documento
                            doc.Add(table);
                            doc.Add(paragraphvacio);

                            // Consulto todas las guias que pertenecen a la so

                            DataTable dsKitDataGuias = _Get_Info_Kit_Guias(sale_order_id);
                            if (dsKitDataGuias == null) {
                                Font fuentedatamensaje2 = FontFactory.GetFont("Helvetica", 12, BaseColor.Black);
                                Phrase infomensaje2 = new Phrase("No se pudieron obtener las guias", fuentedatamensaje2);
                                Paragraph paragraphinfomensaje2 = new Paragraph(infomensaje2);
                                paragraphinfomensaje2.Alignment = Element.ALIGN_CENTER;
                                doc.Add(paragraphinfomensaje2);

                            } else {

                                Font fuentekitgui = FontFactory.GetFont("Helvetica", 14, BaseColor.Black);
                                Phrase frasetotalguias = new Phrase("Total Guias : " + dsKitDataGuias.Rows.Count.ToString(), fuentekitgui);
                                Paragraph paragraphtotalguias = new Paragraph(frasetotalguias);
                                paragraphtotalguias.Alignment = Element.ALIGN_CENTER;
                                doc.Add(paragraphtotalguias);
                                doc.Add(paragraphinfosep);
                                doc.Add(paragraphvacio);

                                // Crear la tabla PDF con los anchos de columna calculados
                                PdfPTable tableguias = new PdfPTable(dsKitDataGuias.Columns.Count);
                                tableguias.WidthPercentage = 90; // Ajusta el ancho de la tabla a la página con un 90% en este caso
                                tableguias.HorizontalAlignment = Element.ALIGN_CENTER; // Esto centra la tabla
                                float[] columnWidthsG = GetColumnWidthsGuias(dsKitDataGuias, fuentedata, doc.PageSize.Width);
                                tableguias.SetWidths(columnWidthsG);

                                // Agregar encabezados de columna
                                foreach (DataColumn column in dsKitDataGuias.Columns) {
                                    PdfPCell cell = new PdfPCell(new Phrase(column.ColumnName, fuentedata));
                                    cell.HorizontalAlignment = Element.ALIGN_CENTER;
                                    tableguias.AddCell(cell);
                                }

                                // Agregar filas de datos
                                foreach (DataRow row in dsKitDataGuias.Rows) {
                                    foreach (object cellValue in row.ItemArray) {
                                        PdfPCell cell = new PdfPCell(new Phrase(cellValue.ToString(), fuentedata));
                                        cell.HorizontalAlignment = Element.ALIGN_CENTER; // Centra el texto horizontalmente
                                        cell.VerticalAlignment = Element.ALIGN_CENTER;
                                        tableguias.AddCell(cell);
                                    }
                                }
                                // Insertar la tabla en el documento
                                doc.Add(tableguias);
                            }
                        }

                    }

                    // Cerrar el documento
                    doc.Close();
                    // The file is closed before it is read back and returned as base64.
                    _salida.Close();

                    // Leer el archivo PDF manipulado y devolverlo como base64
                    return Convert.ToBase64String(File.ReadAllBytes(dest));
                } else {

                    // A flag other than 1 returns the input unchanged without touching the disk.
                    return string_b64;
                }
            } catch (Exception e) {
                return "0";
            }
        }
    }
}
