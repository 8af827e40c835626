/*
 * Static helpers for the local file system and the Windows registry: existence and attribute
 * checks, attribute-preserving copy, deletion, and file-type association. Copying and deleting go
 * through ChangeAttributesToWritable so that read-only, hidden and system flags are cleared before
 * File.Copy, File.Delete or Directory.Delete runs. DeleteDirectory walks the tree depth first:
 * files, then subfolders, then the folder itself. RegisterExtension builds its open command with
 * PathUtils.DoubleQuotString and writes keys under HKEY_CLASSES_ROOT, and UnRegisterExtension
 * removes the extension and file-type trees.
 */
#region Using ディレクティブ

using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Win32;


#endregion

namespace Velnelia.IO
{
	/// <summary>
	/// ファイル操作に関する便利機能を提供します。
	/// </summary>
	public static class FileUtils
	{
		/// <summary>
		/// 指定したファイルまたはフォルダが存在しているか確認します。
		/// </summary>
		/// <param name="path">ファイルまたはフォルダのパスを指定します。</param>
		/// <returns>ファイルまたはフォルダかが存在していればtrueを、存在していなければfalseを返します。</returns>
		public static bool FileOrDirectoryExists(string path)
		{
			// A null or invalid path makes both checks false, so this returns false rather than
			// throwing.
			if (File.Exists(path) || Directory.Exists(path))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// 2つのファイルパスに示されるファイルの更新日時を比較します。
		/// </summary>
		/// <param name="path1">ファイルの完全パスを指定する文字列。</param>
		/// <param name="path2">ファイルの完全パスを指定する文字列。</param>
		/// <returns>指定したファイルの更新日時が同じなら0、前なら負の値、後ろなら正の値を返します。</returns>
		public static int CompareLastWriteTime(string path1, string path2)
		{
			if (path1 == null)
			{
				throw new ArgumentNullException("path1");
			}
			if (path2 == null)
			{
				throw new ArgumentNullException("path2");
			}
			// Existence is checked first because File.GetLastWriteTime does not throw for a
			// missing path; it returns a fixed early date, which would make the comparison
			// meaningless.
			if (!FileOrDirectoryExists(path1))
			{
				throw new ArgumentException("path1が存在しません");
			}
			if (!FileOrDirectoryExists(path2))
			{
				throw new ArgumentException("path2が存在しません");
			}

			// Local times are compared. For example, if path1 was written at 10:00 and path2 at
			// 11:00, the result is negative. A directory passes the checks above, and its own
			// write time is used.
			return DateTime.Compare(File.GetLastWriteTime(path1), File.GetLastWriteTime(path2));
		}

		/// <summary>
		/// 指定したパスのファイル属性「Directory」が含まれているかどうか調べます。
		/// </summary>
		/// <param name="path">調べるパスを指定します。</param>
		/// <returns>
		/// ファイル属性「Directory」が含まれていればtrueを、含まれていなければfalseを返します。
		/// </returns>
		public static bool IsDirectory(string path)
		{
			// GetAttributes also accepts directories and throws for a missing path, so a missing
			// path does not yield false.
			FileAttributes attributes = File.GetAttributes(path);
			return (attributes & FileAttributes.Directory) == FileAttributes.Directory;
		}

		/// <summary>
		/// ドライブかどうか判断します。
		/// </summary>
		/// <param name="path">判断する文字列を指定します。</param>
		/// <returns>ドライブならtrueを返します。</returns>
		public static bool IsDrive(string path)
		{
			// a: または a:\ でマッチする正規表現
			Regex regex = new Regex(@"^[a-z]:(\\)?$", RegexOptions.IgnoreCase);

			// Only a bare drive letter matches, with or without one trailing backslash: "C:" and
			// "c:\" match, while "C:\dir" and "C:/" do not. A null path throws.
			return regex.IsMatch(path);
		}

		/// <summary>
		/// ファイルをコピーし、コピー元のファイル属性をコピー先のファイルに設定します。
		/// </summary>
		/// <param name="sourcePath">コピー元のファイルの名前を指定します。</param>
		/// <param name="destPath">コピー先のファイルの名前を指定します。</param>
		/// <remarks>
		/// コピー元とコピー先の両方に、完全なパスを含める必要があります。
		/// コピー先に実在するファイルを指定した場合は上書きされます。
		/// </remarks>
		public static void CopyFile(string sourcePath, string destPath)
		{
			// Only an existing destination is checked. An overwriting File.Copy can fail on a
			// read-only or hidden target, so those flags are cleared first.
			if (File.Exists(destPath) == true)
			{
				if ((HasSystemAttribute(destPath) == true) || (HasReadOnlyAttribute(destPath) == true) || (HasHiddenAttribute(destPath) == true))
				{
					ChangeAttributesToWritable(destPath);
				}
			}

			// ファイルのコピー
			File.Copy(sourcePath, destPath, true);

			// ファイル属性のコピー
			CopyAttributes(sourcePath, destPath);
		}

		/// <summary>
		/// コピー元のファイル属性をコピー先に設定します。
		/// </summary>
		/// <param name="sourcePath">コピー元のファイル</param>
		/// <param name="destPath">コピー先のファイル</param>
		public static void CopyAttributes(string sourcePath, string destPath)
		{
			FileAttributes sourceAttributes = File.GetAttributes(sourcePath);
			// The whole flag set is replaced, so the destination ends up with exactly the source's
			// attributes, read-only included; a later CopyFile onto it clears them again.
			File.SetAttributes(destPath, sourceAttributes);
		}

		/// <summary>
		/// 指定されたファイル属性のうち読み取り専用属性かどうか調べます。
		/// </summary>
		/// <param name="path">調べるパスを指定します。</param>
		/// <returns>fileAttributeが読み取り専用属性を含むならtrueを含まなければfalse。</returns>
		public static bool HasReadOnlyAttribute(string path)
		{
			FileAttributes attributes = File.GetAttributes(path);
			return (attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
		}

		/// <summary>
		/// 指定されたファイル属性のうち隠し属性かどうか調べます。
		/// </summary>
		/// <param name="path">調べるパスを指定します。</param>
		/// <returns>fileAttributeが隠し属性を含むならtrueを含まなければfalse。</returns>
		public static bool HasHiddenAttribute(string path)
		{
			FileAttributes attributes = File.GetAttributes(path);
			return (attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
		}

		/// <summary>
		/// 指定されたファイル属性のうちシステム属性かどうか調べます。
		/// </summary>
		/// <param name="path">調べるパスを指定します。</param>
		/// <returns>fileAttributeがシステム属性を含むならtrueを含まなければfalse。</returns>
		public static bool HasSystemAttribute(string path)
		{
			FileAttributes attributes = File.GetAttributes(path);
			return (attributes & FileAttributes.System) == FileAttributes.System;
		}

		/// <summary>
		/// 指定されたファイルから、読み取り専用属性、隠し属性及びシステム属性を削除します。
		/// </summary>
		/// <param name="path">読み取り専用属性、隠し属性及びシステム属性を削除するファイルを指定します。</param>
		public static void ChangeAttributesToWritable(string path)
		{
			// Flags are handled as an unsigned integer. Each bit is subtracted only when its
			// Has...Attribute check, which rereads the disk, reports it set, so the subtraction
			// acts as clearing that bit. Example: ReadOnly|Hidden|Archive (0x23) becomes 0x20,
			// leaving Archive.
			UInt32 attributes = Convert.ToUInt32(File.GetAttributes(path));

			if (HasReadOnlyAttribute(path) == true)
			{
				attributes = attributes - Convert.ToUInt32(FileAttributes.ReadOnly);
			}

			if (HasHiddenAttribute(path) == true)
			{
				attributes = attributes - Convert.ToUInt32(FileAttributes.Hidden);
			}

			if (HasSystemAttribute(path) == true)
			{
				attributes = attributes - Convert.ToUInt32(FileAttributes.System);
			}

			File.SetAttributes(path, (FileAttributes)attributes); // 変更したfileAttributeを設定
		}

		/// <summary>
		/// 指定のファイルを削除します。
		/// </summary>
		/// <param name="path">削除するファイルを指定します。</param>
		public static void DeleteFile(string path)
		{
			if (path == null)
			{
				throw new ArgumentNullException("path");
			}

			// A directory is rejected, while a missing file is a silent no-op, so the call can be
			// repeated.
			if (Directory.Exists(path))
			{
				throw new ArgumentException("pathはDirectoryです");
			}

			if (!File.Exists(path))
			{
				return;
			}

			// File.Delete fails on a read-only file, so the flags are cleared first.
			ChangeAttributesToWritable(path);// ファイルの属性を変更

			File.Delete(path); // パス名で指定されたファイルを、ファイルシステムから削除
		}

		/// <summary>
		/// 指定のフォルダを削除します。
		/// </summary>
		/// <param name="path">削除するフォルダを指定します。</param>
		public static void DeleteDirectory(string path)
		{
			// すべてのファイルのファイル属性を変更してから削除
			string[] files = Directory.GetFiles(path);
			foreach (string file in files)
			{
				DeleteFile(file);
			}

			// 再帰を使用して、すべてのディレクトリでこの操作を繰り返す
			{
				// Subfolders are emptied and removed by recursion before this folder, so
				// Directory.Delete normally finds only the folder itself.
				string[] dirs = Directory.GetDirectories(path);
				foreach (string dir in dirs)
				{
					DeleteDirectory(dir);
				}

				// フォルダ自体にReadOnlyがついていたら削除できないのでファイル属性を変更
				ChangeAttributesToWritable(path);
				Directory.Delete(path, true); // パス名で指定されたディレクトリと、その中のすべてのサブディレクトリおよびファイルを削除
			}
		}

		/// <summary>
		/// 指定のパスを削除します。
		/// </summary>
		/// <param name="path">削除するパスを指定します。</param>
		public static void DeleteFileOrDirectory(string path)
		{
			// IsDirectory throws for a missing path, so unlike DeleteFile this does not quietly
			// accept a path that is gone.
			if (IsDirectory(path))
			{
				DeleteDirectory(path);
			}
			else
			{
				DeleteFile(path);
			}
		}

		/// <summary>
		/// レジストリに拡張子、拡張子に対応するファイルタイプ名、ファイルの説明及びオープン時のコマンドを追加します。
		/// </summary>
		/// <param name="extension">登録する拡張子</param>
		/// <param name="path">登録する拡張子のオープンに使用するファイルのパスを指定します。</param>
		/// <param name="fileType">拡張子に対応するファイルタイプ名</param>
		/// <param name="description">ファイルの詳細情報</param>
		public static void RegisterExtension(string extension, string path, string fileType, string description)
		{
			StringBuilder builder = new StringBuilder();
			// The command is the quoted program path, a space and a quoted %1, e.g.
			// "C:\App\app.exe" "%1"; the shell substitutes the opened file for %1.
			builder.Append(PathUtils.DoubleQuotString(path));
			builder.Append(" ");
			builder.Append(PathUtils.DoubleQuotString("%1"));
			// ----HKEY_CLASSES_ROOT----
			// 拡張子情報
			RegistryKey extensionSubKey = Registry.ClassesRoot.CreateSubKey(extension);
			// The extension key's default value names the file type, linking it to the type key
			// written next.
			extensionSubKey.SetValue("", fileType);
			extensionSubKey.Close();

			// ファイルタイプ情報（拡張子に対応するファイルタイプ名）
			RegistryKey filetypeSubKey = Registry.ClassesRoot.CreateSubKey(fileType);
			filetypeSubKey.SetValue("", description);

			// オープン時のコマンド
			RegistryKey shellSubKey = filetypeSubKey.CreateSubKey(@"shell\open\command");
			// This default value is the command the shell runs to open a file of this type.
			shellSubKey.SetValue("", builder.ToString());
			shellSubKey.Close();
		}

		/// <summary>
		/// レジストリから拡張子と拡張子に対応するファイルタイプ名を削除します。
		/// </summary>
		/// <param name="extension">削除する拡張子を指定します。</param>
		/// <param name="fileType">拡張子に対応するファイルタイプ名を指定します。</param>
		public static void UnRegisterExtension(string extension, string fileType)
		{
			// DeleteSubKeyTree throws when the key is missing; if the first call fails, the second
			// does not run.
			Registry.ClassesRoot.DeleteSubKeyTree(extension);
			Registry.ClassesRoot.DeleteSubKeyTree(fileType);
		}
	}
}
