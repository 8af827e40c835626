/*
 * Copies one file into a folder, appends a record of the copy to copy.log in that folder, and
 * prints the destination path. Main resolves both arguments to full paths, then copies the file
 * before writing the log.
 */
#region Using ディレクティブ

using System;
using System.IO;


#endregion

namespace Velnelia.IO.Example
{
	/// <summary>
	/// ファイルをフォルダにコピーし、そのフォルダのログに記録するサンプルです。
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// 引数で指定したファイルを指定したフォルダにコピーします。
		/// </summary>
		/// <param name="args">コピー元のファイルとコピー先のフォルダを指定します。</param>
		/// <returns>成功なら0、引数が足りなければ1を返します。</returns>
		public static int Main(string[] args)
		{
			// Arguments after the second one are ignored.
			if (args.Length < 2)
			{
				Console.WriteLine("使い方: mono Velnelia.IO.Example.exe <コピー元のファイル> <コピー先のフォルダ>");
				return 1;
			}

			string sourcePath = Path.GetFullPath(args[0]);
			string destDirectory = PathUtils.IncludeTrailingPathDelimiter(Path.GetFullPath(args[1]));
			string destPath = destDirectory + Path.GetFileName(sourcePath);

			// If the copy throws, Main ends there with nothing logged or printed.
			FileUtils.CopyFile(sourcePath, destPath);
			SimpleLogger.WriteLog(destDirectory + "copy.log", "コピー元: " + sourcePath, "コピー先: " + destPath);

			Console.WriteLine(destPath);
			return 0;
		}
	}
}
