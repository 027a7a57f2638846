/*
 * Reads an OpenDocument spreadsheet by unzipping its content.xml into an XmlDocument and turning
 * every table into rows of strings, keyed by sheet name in a sorted list. OdsSettings holds the
 * prefixed element and attribute names, the namespaces behind those prefixes and the XPath built
 * from them, and OdsIO uses that one settings object for every query. LoadFromODS drives the flow:
 * LoadContentXml first, then GetTableNames, then GetTableValues once per name. Cell text is
 * escaped so that a newline, carriage return or tab inside a cell becomes a two-character
 * backslash sequence, leaving tabs free to separate cells.
 */
namespace ClassLibraryOds
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;
    using ICSharpCode.SharpZipLib.Zip;

    /// <summary>
    /// One prefix-to-URI pair that CreateNameSpaceManager registers; the prefix is the one the
    /// XPath strings use, so it need not match the prefix the file itself uses.
    /// </summary>
    public class NameSpaceItem
    {
        public string Prefix { get; set; }
        public string NameSpace { get; set; }
    }

    /// <summary>
    /// Every prefix used in these element and attribute names must have a matching NameSpaceItem,
    /// or the XPath queries built from them fail with an undefined prefix.
    /// </summary>
    public class OdsSettings
    {
        // ODS settings
        public string ContentFileName { get; set; }

        public string ElementDocument { get; set; }
        public string ElementTable { get; set; }
        public string ElementBody { get; set; }
        public string ElementSheet { get; set; }
        public string ElementRow { get; set; }
        public string ElementCell { get; set; }
        public string ElementCoveredCell { get; set; }
        public string ElementText { get; set; }
        public string AttributeName { get; set; }
        public string AttributeCellRepeat { get; set; }
        public string AttributeRowRepeat { get; set; }

        // NameSpaceManager
        public List<NameSpaceItem> NameSpaceItems { get; set; }

        /// <summary>
        /// ContentFileName is compared exactly against zip entry names, so it must be the entry's
        /// full path inside the archive.
        /// </summary>
        public OdsSettings()
        {
            // ODS settings
            ElementDocument = "office:document-content";
            ElementBody = "office:body";
            ElementSheet = "office:spreadsheet";
            ElementTable = "table:table";
            ElementRow = "table:table-row";
            ElementCell = "table:table-cell";
            ElementCoveredCell = "table:covered-table-cell";
            ElementText = "text:p";
            AttributeName = "table:name";
            AttributeCellRepeat = "table:number-columns-repeated";
            AttributeRowRepeat = "table:number-rows-repeated";
            ContentFileName = "content.xml";
            NameSpaceItems = new List<NameSpaceItem>();
            NameSpaceItems.Add(new NameSpaceItem() { Prefix = "office", NameSpace= "urn:oasis:names:tc:opendocument:xmlns:office:1.0"});
            NameSpaceItems.Add(new NameSpaceItem() { Prefix = "text", NameSpace= "urn:oasis:names:tc:opendocument:xmlns:text:1.0"});
            NameSpaceItems.Add(new NameSpaceItem() { Prefix = "table", NameSpace= "urn:oasis:names:tc:opendocument:xmlns:table:1.0"});
        }

        /// <summary>
        /// The paths have no leading slash, so they are evaluated from the XmlDocument node and
        /// their first step must match the root element.
        /// </summary>
        public string XPathDocument
        {
            get
            {
                return ElementDocument;
            }
        }

        public string XPathBody
        {
            get
            {
                return XPathDocument + "/" + ElementBody;
            }
        }

        public string XPathSheet
        {
            get
            {
                return XPathBody + "/" + ElementSheet;
            }
        }

        /// <summary>
        /// With the defaults this gives
        /// office:document-content/office:body/office:spreadsheet/table:table, which finds only
        /// tables placed directly under the spreadsheet element.
        /// </summary>
        public string XPathTable
        {
            get
            {
                return XPathSheet + "/" + ElementTable;
            }
        }
    }

    /// <summary>
    /// Each key is a sheet name and each value holds that sheet's rows in document order; as a
    /// SortedList it returns sheets ordered by name, not as they appear in the file.
    /// </summary>
    public class OdsIO : SortedList<string, List<string[]>>
    {
        /// <summary>
        /// Read on every query, so a change applies to the next load; setting it to null makes
        /// every query throw.
        /// </summary>
        public OdsSettings Setting { get; set; }

        public OdsIO()
        {
            Setting = new OdsSettings();
        }

        /// <summary>
        /// Create NameSpaceManager from OdsSettings.NameSpaceItems
        /// </summary>
        /// <param name="xdoc"></param>
        /// <returns></returns>
        private XmlNamespaceManager CreateNameSpaceManager(XmlDocument xdoc)
        {
            // A fresh manager is built per call on the document's own NameTable and must be passed
            // to each XPath call on that document so the prefixes resolve.
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xdoc.NameTable);

            foreach (NameSpaceItem nsi in Setting.NameSpaceItems)
            {
                nsmgr.AddNamespace(nsi.Prefix, nsi.NameSpace);
            }

            return nsmgr;
        }

        /// <summary>
        /// Get Sheet (table) names in ODS
        /// </summary>
        /// <param name="xdoc">ODS XML document</param>
        /// <returns></returns>
        public string[] GetTableNames(XmlDocument xdoc)
        {
            // Only tables that carry a name attribute are listed, in document order, and a
            // repeated name is listed each time it occurs.
            List<string> sheetnames = new List<string>();

            XmlNamespaceManager nsmgr = CreateNameSpaceManager(xdoc);
            
            XmlNodeList nodes = xdoc.SelectNodes(Setting.XPathTable, nsmgr);

            foreach (XmlNode node in nodes)
            {
                if (node.Attributes != null && node.Attributes[Setting.AttributeName] != null)
                {
                    sheetnames.Add(node.Attributes[Setting.AttributeName].Value);
                }
            }

            return sheetnames.ToArray();
        }

        /// <summary>
        /// Trimming removes the newline that GetTableValues puts before each paragraph and any
        /// byte-order marks at either end; for paragraphs "a" and "b", "\na\nb" becomes "a\nb" and
        /// then "a", a backslash, "n", "b". Escaping tabs keeps the later join and split on tab
        /// from breaking one cell into two.
        /// </summary>
        private string ConvertToTsvValue(string s)
        {
            return s.Trim('\n','\uFEFF').
                    Replace("\n", @"\n").
                    Replace("\r", @"\r").
                    Replace("\t", @"\t");
        }

        private string ConvertFromTsvValue(string s)
        {
            return s.Replace(@"\n", "\n").
                    Replace(@"\r", "\r").
                    Replace(@"\t", "\t");
        }

        /// <summary>
        /// Collects rows from every table whose name attribute equals sheetname, and also from any
        /// table without a name attribute, one string array per row.
        /// </summary>
        private List<string[]> GetTableValues(string sheetname, XmlDocument xdoc)
        {
            List<string[]> tableValues = new List<string[]>();

            XmlNamespaceManager nsmgr = CreateNameSpaceManager(xdoc);

            XmlNodeList nodesTable = xdoc.SelectNodes(Setting.XPathTable, nsmgr);

            foreach (XmlNode nodeTable in nodesTable)
            {
                if (nodeTable.Attributes != null)
                {
                    if (nodeTable.Attributes[Setting.AttributeName] == null || nodeTable.Attributes[Setting.AttributeName].Value == sheetname)
                    {
                        // Rows may also stand inside header-row and row-group elements.
                        XmlNodeList nodesRow = nodeTable.SelectNodes(".//" + Setting.ElementRow, nsmgr);

                        foreach (XmlNode nodeRow in nodesRow)
                        {
                            string[] cellValues = new string[]{};
                            // The cells hidden by a merge keep their columns.
                            XmlNodeList nodesCell = nodeRow.SelectNodes(Setting.ElementCell + "|" + Setting.ElementCoveredCell, nsmgr);

                            // If no cell has text, the index stays at the last cell, so every cell
                            // is read and the trailing trim below leaves the row as one empty
                            // string.
                            int lastCellIndex = nodesCell.Count - 1;
                            // Scanning from the end finds the last cell with non-empty text, so a
                            // repeated run of empty cells at the end of a row is never expanded.
                            for (int i = nodesCell.Count - 1; i >= 0; i--)
                            {
                                if (nodesCell[i].SelectSingleNode(Setting.ElementText, nsmgr) != null &&
                                    nodesCell[i].SelectSingleNode(Setting.ElementText, nsmgr).InnerText.Length > 0)
                                {
                                    lastCellIndex = i;
                                    break;
                                }
                            }
                            for (int i = 0; i <= lastCellIndex; i++)
                            {
                                string cellValue = "";
                                int repeat = 1;
                                // number-columns-repeated says how many identical columns one
                                // element stands for; a value of 3 on a cell holding "x" adds
                                // three "x" entries, and a non-numeric or out-of-range value makes
                                // Convert.ToInt32 throw.
                                if (nodesCell[i].Attributes != null && nodesCell[i].Attributes[Setting.AttributeCellRepeat] != null)
                                {
                                    repeat = Convert.ToInt32(nodesCell[i].Attributes[Setting.AttributeCellRepeat].Value);
                                }
                                // Each paragraph is appended after a newline, so several
                                // paragraphs in a cell end up joined by newlines and a cell with
                                // none stays empty.
                                foreach (XmlNode nodeText in nodesCell[i].SelectNodes(Setting.ElementText, nsmgr))
                                {
                                    //値の改行は\\nになる
                                    cellValue += "\n" + nodeText.InnerText;
                                }
                                cellValue = ConvertToTsvValue(cellValue);
                                // The array grows by the repeat count, and the loop below fills
                                // exactly those new slots at its end.
                                Array.Resize(ref cellValues, cellValues.Length + repeat);
                                for (int j = cellValues.Length - repeat; j < cellValues.Length; j++)
                                {
                                    cellValues[j] = cellValue; // add many columns if number-columns-repeated is too large
                                }
                            }
                            // Joining on tab and trimming trailing tabs drops empty cells at the
                            // row end; "x", "", "" becomes "x\t\t", then "x", giving ["x"].
                            string[] cells = string.Join("\t", cellValues).TrimEnd('\t').Split('\t');
                            int rowRepeat = 1;
                            // A row without text stays one row, so a sheet's trailing run of
                            // empty rows is not expanded.
                            if ((cells.Length > 1 || cells[0].Length > 0) && nodeRow.Attributes != null && nodeRow.Attributes[Setting.AttributeRowRepeat] != null)
                            {
                                // As with columns, a non-numeric or out-of-range count makes
                                // Convert.ToInt32 throw.
                                rowRepeat = Convert.ToInt32(nodeRow.Attributes[Setting.AttributeRowRepeat].Value);
                            }
                            for (int r = 0; r < rowRepeat; r++)
                            {
                                // The same array instance is added for every repetition, so
                                // altering one of those rows alters them all.
                                tableValues.Add(cells);
                            }
                        }
                    }
                }
            }

            return tableValues;
        }

        /// <summary>
        /// Only the first entry named ContentFileName is read, and the loop stops once it has been
        /// copied.
        /// </summary>
        private XmlDocument LoadContentXml(string filename)
        {
            XmlDocument xdoc = new XmlDocument();
            // With no resolver, DTDs or external entities referenced in the XML are not fetched
            // during Load.
            xdoc.XmlResolver = null;

            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (MemoryStream ms = new MemoryStream())
            {
                ZipInputStream zis = new ZipInputStream(fs);

                ZipEntry ze;
                while((ze = zis.GetNextEntry()) != null)
                {
                    if (ze.Name == Setting.ContentFileName)
                    {
                        byte[] buffer = new byte[4096];    //4KB
                        int size = 0;
                        // Read returns zero at the end of the current entry's decompressed data,
                        // which ends the copy.
                        while ((size = zis.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            ms.Write(buffer, 0, size);
                        }
                        break;
                    }
                }

                // The buffer is rewound so Load starts at the beginning; if no entry matched, it
                // is empty and Load throws because there is no root element.
                ms.Position = 0;

                xdoc.Load(ms);
            }

            return xdoc;
        }

        /// <summary>
        /// Load ODS (OpenDocumentFormat - Open Office, Libre Office)
        /// </summary>
        /// <param name="filename">ODS filename</param>
        public void LoadFromODS(string filename)
        {
            // The file is loaded before Clear, so if loading throws, the sheets already held stay
            // unchanged.
            XmlDocument xdoc = LoadContentXml(filename);

            this.Clear();

            foreach (string tablename in GetTableNames(xdoc))
            {
                // The ContainsKey check keeps Add from throwing when a name occurs more than once
                // in the file.
                if (!this.ContainsKey(tablename))
                {
                    this.Add(tablename, new List<string[]>());
                }
                this[tablename].AddRange(GetTableValues(tablename, xdoc));
            }
        }
    }
}
