// Stand-in for Syncfusion.XlsIO.Parser.Biff_Records: mdlMercadoLibre names the namespace in a using and uses
// nothing from it; one empty type makes the namespace exist in this assembly.
namespace Syncfusion.XlsIO.Parser.Biff_Records
{
    public enum TBIFFRecord
    {
    }
}
