/*
 * Console tool that turns one ODS file into tab-separated text, one UTF-8 .txt file per sheet
 * whose name matches the configured pattern. Main checks the argument, makes an output folder and
 * loads config.xml from it, then hands off to ConvertOdsToTsv. Any exception only prints its
 * message, and the program always waits for a key before it exits.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace RALVARIOConvertOds
{
	class Program
	{
		static void Main(string[] args)
		{
			Console.WriteLine("RALVARIO ConvertOds v1.2");
			Console.WriteLine();
			try
			{
				string currentPath = Path.GetDirectoryName(Environment.GetCommandLineArgs()[0]);
				if (args.Length == 0)
				{
					throw new InvalidOperationException("入力ファイルが指定されていません。");
				}
				if (!File.Exists(args[0]))
				{
					throw new FileNotFoundException("入力ファイルが見つかりません。", args[0]);
				}
				string inputOdsFilename = args[0];
				// The output folder sits beside the executable and takes the input's base name.
				// With the exe in D:\tool and input C:\data\Game.ods, it is D:\tool\Game, and
				// config.xml is read from there.
				currentPath = Path.Combine(currentPath, Path.GetFileNameWithoutExtension(inputOdsFilename));
				Directory.CreateDirectory(currentPath);
				Console.WriteLine("入力ファイル：" + args[0]);
				Console.WriteLine("出力フォルダ：" + currentPath);
				Console.WriteLine();
				Configs configs = ConfigSerialization.Deserialize(Path.Combine(currentPath, "config.xml"));
				ConvertOdsToTsv(inputOdsFilename, currentPath, configs);
				Console.WriteLine();
				Console.WriteLine("変換処理が終了しました。");
			}
			catch (Exception ex)
			{
				Console.WriteLine("*** エラー：" + ex.Message);
			}
			Console.WriteLine("終了するには何れかのキーを押して下さい。");
			Console.ReadKey();
		}

		private static void ConvertOdsToTsv(string inFn, string outDir, Configs config)
		{
			ClassLibraryOds.OdsIO odsio = new ClassLibraryOds.OdsIO();
			odsio.LoadFromODS(inFn);
			foreach (string sheetname in odsio.Keys)
			{
				if (Regex.IsMatch(sheetname, config.SheetSearchPattern))
				{
					Console.WriteLine("翻訳シート：" + sheetname);
					using (StreamWriter sw = new StreamWriter(Path.Combine(outDir, sheetname + ".txt"), false, System.Text.Encoding.UTF8))
					{
						for (int rIdx = config.StartRowIndex; rIdx < odsio[sheetname].Count; rIdx++)
						{
							string[] rowCells = odsio[sheetname][rIdx];
							// Emptiness is tested on column 0, not on KeyColumnIndex, so a row
							// with a blank first cell is skipped even if the key is elsewhere.
							if (rowCells.Length >= 1 && rowCells[0].Trim().Length != 0)
							{
								// A short row gives "" for any missing column instead of throwing.
								string key = rowCells.Length > config.KeyColumnIndex ? rowCells[config.KeyColumnIndex] : "";
								string src = rowCells.Length > config.SourceColumnIndex ? rowCells[config.SourceColumnIndex] : "";
								string trn = rowCells.Length > config.TranslationColumnIndex ? rowCells[config.TranslationColumnIndex] : "";
								// A key starting with "#" is written on its own line between two
								// "#" lines, with no source or translation.
								if (key.Trim().StartsWith("#"))
								{
									sw.WriteLine("#");
									sw.WriteLine(key);
									sw.WriteLine("#");
								}
								else if (src.Trim() == trn.Trim() || trn.Trim().Length == 0 || string.IsNullOrEmpty(trn))
								{
									// A translation that is blank or equal to the source after
									// trimming falls back to the source. For example, src "Start"
									// and trn " Start " write "key\tStart".
									sw.WriteLine(key + "\t" + src);
								}
								else
								{
									sw.WriteLine(key + "\t" + trn);
								}
							}
						}
					}
				}
			}
		}
	}
}
