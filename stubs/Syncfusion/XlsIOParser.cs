// Stand-in for Syncfusion.XlsIO.Parser.Biff_Records: mdlMercadoLibre names the namespace in a using and uses
// nothing from it; it holds only the record-type codes of the Excel binary (BIFF8) format that open and close a stream.
namespace Syncfusion.XlsIO.Parser.Biff_Records
{
    public enum TBIFFRecord
    {
        EOF = 0x000A,
        BOF = 0x0809
    }
}
