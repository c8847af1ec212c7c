// Stand-in for the Excel interop assembly: Excel is a host program and there is no COM under Mono.
// Only Reports.button4_Click, which nothing wires, names it; opening a workbook says Excel is absent.
using System;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFixedFormatType { xlTypePDF, xlTypeXPS }

    public class Application
    {
        public Workbooks Workbooks { get; } = new Workbooks();
    }

    public class Workbooks
    {
        public Workbook Open(string fileName)
        {
            throw new NotSupportedException("Excel is not available on this machine");
        }
    }

    public class Workbook
    {
        public void ExportAsFixedFormat(XlFixedFormatType type, string fileName) { }
        public void Close() { }
    }
}
