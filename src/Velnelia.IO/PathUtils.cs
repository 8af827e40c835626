/*
 * String helpers for adding or removing one trailing directory separator and for wrapping text in
 * double quotes, which FileUtils uses to build a registry open command.
 */
#region Using ディレクティブ

using System;
using System.Collections.Generic;
using System.Text;
using System.IO;


#endregion

namespace Velnelia.IO
{
	/// <summary>
	/// パスの操作を支援します。
	/// </summary>
	public static class PathUtils
	{
		/// <summary>二重引用符を表す文字列です。</summary>
		public const string DOUBLE_QUOTATION = "\"";

		/// <summary>単一引用符を表す文字列です。</summary>
		public const string SINGLE_QUOTATION = "'";

		/// <summary>
		/// パス文字列に必ず最後の区切り文字が付くようにします。
		/// </summary>
		/// <param name="path">パスを示す文字列。</param>
		/// <returns> 末尾にパス区切り文字が付加されたパスです。</returns>
		public static string IncludeTrailingPathDelimiter(string path)
		{
			// Only the platform separator is checked, so on Windows "C:\dir" becomes "C:\dir\". A
			// path ending in '/' still gets '\' appended. The path must not be null.
			if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				path += Path.DirectorySeparatorChar;
			}

			return path;
		}

		///<summary>
		///パス文字列に必ず最後の区切り文字が付かないようにします。
		/// </summary>
		/// <param name="path">パスを示す文字列。</param>
		/// <returns> 末尾からパス区切り文字を除いたパスです。</returns>
		public static string ExcludeTrailingPathDelimiter(string path)
		{
			if (path.EndsWith(Path.DirectorySeparatorChar.ToString()))
			{
				// Only one separator is removed: "C:\dir\\" becomes "C:\dir\".
				path = path.Remove(path.Length - 1, 1);
			}

			return path;
		}

		/// <summary>
		/// 文字列の先頭と末尾に二重引用符を追加します。
		/// </summary>
		/// <param name="input">整形前の文字列を指定します。</param>
		/// <returns>整形後の文字列を返します。</returns>
		public static string DoubleQuotString(string input)
		{
			StringBuilder builder = new StringBuilder();
			// The input is wrapped as is, with no escaping; for example, C:\App\app.exe becomes
			// "C:\App\app.exe".
			builder.Append(DOUBLE_QUOTATION);
			builder.Append(input);
			builder.Append(DOUBLE_QUOTATION);

			return builder.ToString();
		}
	}
}
