/*
 * Tests the ODS-to-TSV converter end to end. The string helpers nest paragraphs, cells, rows and
 * sheets into spreadsheet XML, and WriteOds zips that XML as the only entry of a fresh .ods file.
 * Convert reads settings from config.xml in an output folder named after the workbook and calls
 * the private ConvertOdsToTsv. Each test then checks which .txt files appear and which lines they
 * hold.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using RALVARIOConvertOds;
using Xunit;

public class ConvertOdsTests
{
    /// <summary>
    /// {0} takes the cell's attributes (empty or a repeat count) and {1} its paragraphs.
    /// </summary>
    const string Cell = "<table:table-cell{0}>{1}</table:table-cell>";

    static string P(params string[] paragraphs)
    {
        return string.Concat(Array.ConvertAll(paragraphs, p => "<text:p>" + p + "</text:p>"));
    }

    static string Row(params string[] cells)
    {
        return "<table:table-row>" + string.Concat(cells) + "</table:table-row>";
    }

    static string C(string text, int repeat = 1)
    {
        // A repeat above 1 makes one element fill that many columns: C(P("S"), 2) in the k5 row
        // covers columns 1 and 2, so the translation read is S, and the T after it falls in column
        // 3 and is not output.
        return string.Format(Cell, repeat > 1 ? " table:number-columns-repeated=\"" + repeat + "\"" : "", text);
    }

    static string Sheet(string name, params string[] rows)
    {
        return "<table:table table:name=\"" + name + "\">" + string.Concat(rows) + "</table:table>";
    }

    /// <summary>Writes an .ods (a zip holding content.xml) with the given sheets into a new folder.</summary>
    static string WriteOds(params string[] sheets)
    {
        // A new folder per call keeps tests apart, and the output folder beside book.ods is always
        // named book.
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string file = Path.Combine(dir, "book.ods");
        string xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><office:document-content" +
            " xmlns:office=\"urn:oasis:names:tc:opendocument:xmlns:office:1.0\"" +
            " xmlns:text=\"urn:oasis:names:tc:opendocument:xmlns:text:1.0\"" +
            " xmlns:table=\"urn:oasis:names:tc:opendocument:xmlns:table:1.0\">" +
            "<office:body><office:spreadsheet>" + string.Concat(sheets) +
            "</office:spreadsheet></office:body></office:document-content>";
        using (ZipOutputStream zip = new ZipOutputStream(File.Create(file)))
        {
            byte[] data = Encoding.UTF8.GetBytes(xml);
            zip.PutNextEntry(new ZipEntry("content.xml"));
            zip.Write(data, 0, data.Length);
        }
        return file;
    }

    /// <summary>Runs the conversion as Main joins it: settings from the output folder, then ConvertOdsToTsv.</summary>
    static string Convert(string ods)
    {
        string outDir = Path.Combine(Path.GetDirectoryName(ods), Path.GetFileNameWithoutExtension(ods));
        Directory.CreateDirectory(outDir);
        // The first test writes no config.xml, so it converts with whatever Deserialize returns
        // for a missing file; the second test writes one into this same folder first.
        Configs configs = ConfigSerialization.Deserialize(Path.Combine(outDir, "config.xml"));
        // ConvertOdsToTsv is private and static, so it is looked up by name; an exception inside
        // it reaches the test wrapped in TargetInvocationException.
        MethodInfo convert = typeof(Configs).Assembly.GetType("RALVARIOConvertOds.Program")
            .GetMethod("ConvertOdsToTsv", BindingFlags.NonPublic | BindingFlags.Static);
        convert.Invoke(null, new object[] { ods, outDir, configs });
        return outDir;
    }

    [Fact]
    public void ConvertWritesMatchingSheetsAsTsv()
    {
        string ods = WriteOds(
            Sheet("Menu1",
                "<table:table-header-rows>" + Row(C(P("KEY")), C(P("SOURCE")), C(P("TRANSLATION"))) + "</table:table-header-rows>",
                Row(C(P("k1")), C(P("Hello")), C(P("こんにちは"))),
                Row(C(P("k2")), C(P("Same")), C(P("Same"))),
                Row(C(P("k3")), C(P("Only"))),
                Row(C(P("#comment")), C(P("ignored"))),
                Row(C(""), C(P("dropped")), C(P("x"))),
                Row(C(P("k4")), C(P("line1", "line2")), C("", 1020)),
                Row(C(P("k5")), C(P("S"), 2), C(P("T"))),
                Row(C(P("k6")), C(P("R"))).Replace("<table:table-row>", "<table:table-row table:number-rows-repeated=\"2\">"),
                Row(C(P("k7")), C(P("M")), "<table:covered-table-cell/>", C(P("note")))),
            Sheet("A", Row(C(P("h"))), Row(C(P("a")), C(P("b")))),
            Sheet("Sheet 1", Row(C(P("h"))), Row(C(P("a")), C(P("b")))));

        string outDir = Convert(ods);

        Assert.Equal(new[] { "Menu1.txt" }, Array.ConvertAll(Directory.GetFiles(outDir), Path.GetFileName));
        // The header row is skipped. A key starting with # is written between two # lines, and its
        // other cells are dropped. An empty key drops the row. An empty translation falls back to
        // the source, as for k3, k4 and k7, whose translation column is the covered cell. Two
        // paragraphs join with a literal \n, and a row repeated twice is written twice. Sheets A
        // and Sheet 1 produce no file.
        Assert.Equal(new[] { "k1\tこんにちは", "k2\tSame", "k3\tOnly", "#", "#comment", "#", "k4\tline1\\nline2", "k5\tS", "k6\tR", "k6\tR", "k7\tM" },
            File.ReadAllLines(Path.Combine(outDir, "Menu1.txt"), Encoding.UTF8));
    }

    [Fact]
    public void ConfigXmlChangesPatternRowsAndColumns()
    {
        string ods = WriteOds(
            Sheet("A", Row(C(P("src")), C(P("key")), C(P("trn"))), Row(C(P("Hello")), C(P("k1")), C(P("Hi")))),
            Sheet("Menu1", Row(C(P("h"))), Row(C(P("a")), C(P("b")))));
        // Matches the folder Convert derives from book.ods, so the settings written here are the
        // ones it loads.
        string outDir = Path.Combine(Path.GetDirectoryName(ods), "book");
        Directory.CreateDirectory(outDir);
        ConfigSerialization.Serialize(Path.Combine(outDir, "config.xml"), new Configs
        {
            SheetSearchPattern = "^A$",
            StartRowIndex = 0,
            KeyColumnIndex = 1,
            SourceColumnIndex = 0,
            TranslationColumnIndex = 2
        });

        Convert(ods);

        Assert.False(File.Exists(Path.Combine(outDir, "Menu1.txt")));
        // StartRowIndex 0 keeps the first row, so the header becomes a line, and columns are
        // picked by index: the key from column 1 and the translation from column 2.
        Assert.Equal(new[] { "key\ttrn", "k1\tHi" }, File.ReadAllLines(Path.Combine(outDir, "A.txt"), Encoding.UTF8));
    }

    [Fact]
    public void MalformedConfigXmlThrows()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "<Configs><StartRowIndex>one</StartRowIndex></Configs>");

        // The non-numeric StartRowIndex makes Deserialize throw.
        Assert.Throws<InvalidOperationException>(() => ConfigSerialization.Deserialize(file));
    }
}
