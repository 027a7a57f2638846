/*
 * Holds the spreadsheet conversion settings and reads and writes them as XML. The settings are
 * which sheet names to take, the first data row, and the column indexes of key, source and
 * translation. Deserialize gives the constructor's defaults when the file does not exist.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RALVARIOConvertOds
{
	public class Configs
	{
		public string SheetSearchPattern { get; set; }
		public int StartRowIndex { get; set; }
		public int KeyColumnIndex { get; set; }
		public int SourceColumnIndex { get; set; }
		public int TranslationColumnIndex { get; set; }

		public Configs()
		{
			this.SheetSearchPattern = @"^[a-zA-Z][a-zA-Z0-9]+$";	//先頭が英字で英数字２文字以上
			this.StartRowIndex = 1;		//開始行（見出しを除く）
			this.KeyColumnIndex = 0;    //キーが格納される列
			this.SourceColumnIndex = 1; //原文が格納される列
			this.TranslationColumnIndex = 2;    //訳文が格納される列
		}
	}

	public static class ConfigSerialization
	{
		public static Configs Deserialize(string filename)
		{
			// Only a missing file falls back to defaults; a file that exists but does not match
			// the Configs XML shape makes Deserialize throw.
			if (File.Exists(filename))
			{
				using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					XmlSerializer xmlSerializer = new XmlSerializer(typeof(Configs));
					XmlReaderSettings readerSettings = new XmlReaderSettings();
					// DTDs are refused and no resolver is set, so the reader loads no external
					// entities or documents.
					readerSettings.DtdProcessing = DtdProcessing.Prohibit;
					readerSettings.XmlResolver = null;
					using (XmlReader xmlReader = XmlReader.Create(fs, readerSettings))
					{
						return (Configs)xmlSerializer.Deserialize(xmlReader);
					}
				}
			}
			return new Configs();
		}

		public static void Serialize(string filename, Configs obj)
		{
			// FileMode.Create truncates any existing file before the new XML is written.
			using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Write))
			{
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Encoding = Encoding.UTF8;
				settings.Indent = true;
				using (XmlWriter xmlWriter = XmlWriter.Create(fs, settings))
				{
					XmlSerializer xmlSerializer = new XmlSerializer(typeof(Configs));
					xmlSerializer.Serialize(xmlWriter, obj);
				}
			}
		}
	}
}
