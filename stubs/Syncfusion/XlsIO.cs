// Stand-in for Syncfusion.XlsIO: the spreadsheet engine the code names.
namespace Syncfusion.XlsIO
{
    public class ExcelEngine
    {
    }
}
