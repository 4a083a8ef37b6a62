// Stand-in for Syncfusion.XlsIO: the spreadsheet engine the code names (clsImportaExcel, the refund screen's export),
// only the members it calls, handing on to ClosedXML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using ClosedXML.Excel;

namespace Syncfusion.XlsIO
{
    public enum ExcelVersion
    {
        /// <summary>
        /// Only Excel2016 exists in this stub, whereas XlsIO lists many versions, from
        /// Excel97to2003 upwards.
        /// </summary>
        Excel2016
    }

    [Flags]
    public enum ExcelExportDataTableOptions
    {
        None = 0,
        /// <summary>The first row of the range gives the column names.</summary>
        ColumnNames = 1
    }

    public interface IApplication
    {
        ExcelVersion DefaultVersion { get; set; }
        IWorkbooks Workbooks { get; }
    }

    public interface IWorkbooks
    {
        IWorkbook Open(string fileName);
        IWorkbook Create(int sheetsQuantity);
    }

    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }
        void Close();
        void SaveAs(string fileName);
    }

    public interface IWorksheets
    {
        int Count { get; }
        IWorksheet this[int index] { get; }
    }

    public interface IWorksheet
    {
        IRange UsedRange { get; }
        DataTable ExportDataTable(IRange range, ExcelExportDataTableOptions options);
        int ImportData(IEnumerable arrObject, int firstRow, int firstColumn, bool includeHeader);
    }

    /// <summary>
    /// IRange has no members in this stub, unlike the XlsIO range with its values and addresses.
    /// Only a range taken from UsedRange can be passed to ExportDataTable, which casts it back to
    /// reach the ClosedXML range.
    /// </summary>
    public interface IRange
    {
    }

    /// <summary>Holds the workbooks it opened or created; Dispose closes those still open.</summary>
    public class ExcelEngine : IDisposable
    {
        private readonly Aplicacion excel = new Aplicacion();

        public IApplication Excel => excel;

        public void Dispose()
        {
            foreach (Libro libro in excel.libros.ToList())
                libro.Close();
        }

        private class Aplicacion : IApplication, IWorkbooks
        {
            internal readonly List<Libro> libros = new List<Libro>();

            /// <summary>
            /// DefaultVersion is stored but never read, so saved workbooks are always in
            /// ClosedXML's own format. In XlsIO it sets the format of the workbooks the engine
            /// creates.
            /// </summary>
            public ExcelVersion DefaultVersion { get; set; } = ExcelVersion.Excel2016;

            public IWorkbooks Workbooks => this;

            public IWorkbook Open(string fileName) => Agrega(new XLWorkbook(fileName));

            public IWorkbook Create(int sheetsQuantity)
            {
                XLWorkbook libro = new XLWorkbook();
                for (int i = 1; i <= sheetsQuantity; i++)
                    libro.AddWorksheet("Sheet" + i);
                return Agrega(libro);
            }

            private Libro Agrega(XLWorkbook libro)
            {
                Libro l = new Libro(this, libro);
                libros.Add(l);
                return l;
            }
        }

        private class Libro : IWorkbook, IWorksheets
        {
            private readonly Aplicacion aplicacion;
            private readonly XLWorkbook libro;

            public Libro(Aplicacion aplicacion, XLWorkbook libro)
            {
                this.aplicacion = aplicacion;
                this.libro = libro;
            }

            public IWorksheets Worksheets => this;

            public int Count => libro.Worksheets.Count;

            public IWorksheet this[int index] => new Hoja(libro.Worksheet(index + 1));

            public void SaveAs(string fileName) => libro.SaveAs(fileName);

            public void Close()
            {
                aplicacion.libros.Remove(this);
                libro.Dispose();
            }
        }

        private class Hoja : IWorksheet
        {
            private readonly IXLWorksheet hoja;

            public Hoja(IXLWorksheet hoja)
            {
                this.hoja = hoja;
            }

            public IRange UsedRange => new Rango(hoja.RangeUsed());

            /// <summary>One row of the table per row of the range; cells keep their values (text, number as decimal,
            /// date, boolean), empty cells are DBNull.</summary>
            public DataTable ExportDataTable(IRange range, ExcelExportDataTableOptions options)
            {
                DataTable tabla = new DataTable();
                IXLRange rango = ((Rango)range).rango;
                if (rango == null)
                    return tabla;
                List<IXLRangeRow> filas = rango.Rows().ToList();
                bool nombres = (options & ExcelExportDataTableOptions.ColumnNames) != 0;
                int columnas = rango.ColumnCount();
                for (int c = 1; c <= columnas; c++)
                    tabla.Columns.Add(nombres ? filas[0].Cell(c).GetString() : "Column" + c, typeof(object));
                foreach (IXLRangeRow fila in filas.Skip(nombres ? 1 : 0))
                    tabla.Rows.Add(Enumerable.Range(1, columnas).Select(c => Valor(fila.Cell(c))).ToArray());
                return tabla;
            }

            private static object Valor(IXLCell celda)
            {
                if (celda.IsEmpty())
                    return DBNull.Value;
                switch (celda.DataType)
                {
                    case XLDataType.Number: return (decimal)celda.GetDouble();
                    case XLDataType.DateTime: return celda.GetDateTime();
                    case XLDataType.Boolean: return celda.GetBoolean();
                    default: return celda.GetString();
                }
            }

            /// <summary>Writes the public properties of each object on a row from (firstRow, firstColumn), text as
            /// text, with their names on the row above when includeHeader; returns the rows written.</summary>
            public int ImportData(IEnumerable arrObject, int firstRow, int firstColumn, bool includeHeader)
            {
                List<object> objetos = arrObject.Cast<object>().ToList();
                Type tipo = arrObject.GetType().GetInterfaces()
                    .FirstOrDefault(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IEnumerable<>))?.GetGenericArguments()[0]
                    ?? objetos.FirstOrDefault()?.GetType() ?? typeof(object);
                PropertyInfo[] propiedades = tipo.GetProperties(BindingFlags.Public | BindingFlags.Instance);
                int fila = firstRow;
                if (includeHeader)
                {
                    for (int p = 0; p < propiedades.Length; p++)
                        hoja.Cell(fila, firstColumn + p).SetValue(propiedades[p].Name);
                    fila++;
                }
                foreach (object objeto in objetos)
                {
                    for (int p = 0; p < propiedades.Length; p++)
                        hoja.Cell(fila, firstColumn + p).SetValue(propiedades[p].GetValue(objeto));
                    fila++;
                }
                return objetos.Count;
            }
        }

        private class Rango : IRange
        {
            internal readonly IXLRange rango;

            public Rango(IXLRange rango)
            {
                this.rango = rango;
            }
        }
    }
}
