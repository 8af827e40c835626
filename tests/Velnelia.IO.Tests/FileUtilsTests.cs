/*
 * xUnit creates a new instance for each test, so each test gets its own temporary folder from the
 * constructor, and Dispose deletes that folder. CreateFile places every test file inside that
 * folder. The tests cover existence and drive checks, last-write-time comparison, reading,
 * clearing and copying attributes, deleting read-only files and folder trees, and registering file
 * extensions in the registry.
 */
#region Using ディレクティブ

using System;
using System.IO;
using Microsoft.Win32;
using Xunit;


#endregion

namespace Velnelia.IO.Tests
{
	/// <summary>
	/// FileUtils のテストです。テストごとに専用の一時フォルダを使用します。
	/// </summary>
	public sealed class FileUtilsTests : IDisposable
	{
		/// <summary>テストで使用する一時フォルダです。</summary>
		private readonly string root;

		/// <summary>
		/// 一時フォルダを作成します。
		/// </summary>
		public FileUtilsTests()
		{
			// The "N" format gives 32 hex digits with no hyphens, so folder names from separate
			// tests or runs do not collide.
			root = Path.Combine(Path.GetTempPath(), "Velnelia.IO.Tests." + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(root);
		}

		/// <summary>
		/// 一時フォルダを削除します。
		/// </summary>
		public void Dispose()
		{
			// The check means Dispose does not throw when the folder is already gone.
			if (Directory.Exists(root))
			{
				Directory.Delete(root, true);
			}
		}

		/// <summary>
		/// 一時フォルダにファイルを作成し、その完全パスを返します。
		/// </summary>
		private string CreateFile(string name, string content)
		{
			// The name may include subfolders, as in DeleteFilesAndFolders, and those subfolders
			// must already exist because WriteAllText does not create them.
			string path = Path.Combine(root, name);
			File.WriteAllText(path, content);
			return path;
		}

		/// <summary>
		/// ファイルとフォルダの存在、フォルダかどうか、ドライブかどうかを判定できることを確認します。
		/// </summary>
		[Fact]
		public void ExistenceAndTypeChecks()
		{
			string file = CreateFile("a.txt", "a");

			Assert.True(FileUtils.FileOrDirectoryExists(file));
			Assert.True(FileUtils.FileOrDirectoryExists(root));
			Assert.False(FileUtils.FileOrDirectoryExists(Path.Combine(root, "missing")));
			Assert.True(FileUtils.IsDirectory(root));
			Assert.False(FileUtils.IsDirectory(file));
			// Lowercase "c:" and the root form "C:\" both count as drives, while a Unix path and a
			// two-letter prefix do not.
			Assert.True(FileUtils.IsDrive("c:"));
			Assert.True(FileUtils.IsDrive(@"C:\"));
			Assert.False(FileUtils.IsDrive("/tmp"));
			Assert.False(FileUtils.IsDrive("cc:"));
		}

		/// <summary>
		/// 更新日時の前後に応じて負の値、0、正の値が返ることを確認します。
		/// </summary>
		[Fact]
		public void CompareLastWriteTimeOrdersByLastWriteTime()
		{
			string older = CreateFile("older.txt", "1");
			string newer = CreateFile("newer.txt", "2");
			// Fixed dates a year apart make the order independent of how fast the two files were
			// created.
			File.SetLastWriteTime(older, new DateTime(2020, 1, 1));
			File.SetLastWriteTime(newer, new DateTime(2021, 1, 1));

			Assert.True(FileUtils.CompareLastWriteTime(older, newer) < 0);
			Assert.Equal(0, FileUtils.CompareLastWriteTime(older, older));
			Assert.True(FileUtils.CompareLastWriteTime(newer, older) > 0);
		}

		/// <summary>
		/// null のパスと存在しないパスが拒否されることを確認します。
		/// </summary>
		[Fact]
		public void CompareLastWriteTimeRejectsNullAndMissingPaths()
		{
			string file = CreateFile("a.txt", "a");
			string missing = Path.Combine(root, "missing");

			Assert.Throws<ArgumentNullException>(() => FileUtils.CompareLastWriteTime(null, file));
			Assert.Throws<ArgumentNullException>(() => FileUtils.CompareLastWriteTime(file, null));
			// xUnit's Assert.Throws matches the exact type, so a missing path must raise
			// ArgumentException itself, not ArgumentNullException.
			Assert.Throws<ArgumentException>(() => FileUtils.CompareLastWriteTime(missing, file));
			Assert.Throws<ArgumentException>(() => FileUtils.CompareLastWriteTime(file, missing));
		}

		/// <summary>
		/// 読み取り専用属性と隠し属性を読み取り、読み取り専用属性を削除できることを確認します。
		/// </summary>
		[Fact]
		public void ReadAndClearAttributes()
		{
			string file = CreateFile("a.txt", "a");
			string hidden = CreateFile(".hidden", "h");
			// SetAttributes replaces all attributes, leaving only ReadOnly.
			File.SetAttributes(file, FileAttributes.ReadOnly);

			Assert.True(FileUtils.HasReadOnlyAttribute(file));
			Assert.False(FileUtils.HasHiddenAttribute(file));
			Assert.False(FileUtils.HasSystemAttribute(file));
			Assert.True(FileUtils.HasHiddenAttribute(hidden));

			FileUtils.ChangeAttributesToWritable(file);

			Assert.False(FileUtils.HasReadOnlyAttribute(file));
			// Appending shows that the file can really be written, not just that the flag was read
			// back as cleared.
			File.AppendAllText(file, "b");
			Assert.Equal("ab", File.ReadAllText(file));
		}

		/// <summary>
		/// 読み取り専用のコピー先に内容と属性がコピーされ、属性だけのコピーもできることを確認します。
		/// </summary>
		[Fact]
		public void CopyFileCopiesContentAndAttributes()
		{
			string source = CreateFile("source.txt", "new");
			string dest = CreateFile("dest.txt", "old");
			File.SetAttributes(source, FileAttributes.ReadOnly);
			File.SetAttributes(dest, FileAttributes.ReadOnly);

			FileUtils.CopyFile(source, dest);

			Assert.Equal("new", File.ReadAllText(dest));
			Assert.True(FileUtils.HasReadOnlyAttribute(dest));

			// Clearing ReadOnly on the source and copying again checks that removed attributes are
			// copied too, not only added ones.
			File.SetAttributes(source, FileAttributes.Normal);
			FileUtils.CopyAttributes(source, dest);

			Assert.False(FileUtils.HasReadOnlyAttribute(dest));
		}

		/// <summary>
		/// 読み取り専用のファイルと、読み取り専用のファイル及びサブフォルダを含むフォルダが削除されることを確認します。
		/// </summary>
		[Fact]
		public void DeleteFilesAndFolders()
		{
			string file = CreateFile("a.txt", "a");
			File.SetAttributes(file, FileAttributes.ReadOnly);
			string tree = Path.Combine(root, "tree");
			string sub = Path.Combine(tree, "sub");
			Directory.CreateDirectory(sub);
			File.SetAttributes(CreateFile(Path.Combine("tree", "b.txt"), "b"), FileAttributes.ReadOnly);
			File.SetAttributes(CreateFile(Path.Combine("tree", "sub", "c.txt"), "c"), FileAttributes.ReadOnly);
			// Directory is kept in the value because SetAttributes replaces the whole set, and the
			// subfolder itself is marked read-only.
			File.SetAttributes(sub, FileAttributes.Directory | FileAttributes.ReadOnly);

			FileUtils.DeleteFileOrDirectory(file);
			FileUtils.DeleteFileOrDirectory(tree);

			Assert.False(File.Exists(file));
			Assert.False(Directory.Exists(tree));
		}

		/// <summary>
		/// DeleteFile がフォルダを拒否し、存在しないファイルでは何もしないことを確認します。
		/// </summary>
		[Fact]
		public void DeleteFileRejectsFolderAndIgnoresMissingFile()
		{
			Assert.Throws<ArgumentException>(() => FileUtils.DeleteFile(root));
			FileUtils.DeleteFile(Path.Combine(root, "missing"));

			Assert.True(Directory.Exists(root));
		}

		/// <summary>
		/// 拡張子とファイルタイプがレジストリに登録され、削除されることを確認します。
		/// </summary>
		[Fact]
		public void RegisterAndUnRegisterExtension()
		{
			string extension = ".velneliatest";
			string fileType = "Velnelia.IO.TestFile";

			// Expected layout under HKEY_CLASSES_ROOT: the extension key's default value names the
			// file type, and the file type key holds the description and a shell\open\command set
			// to the quoted program followed by "%1".
			FileUtils.RegisterExtension(extension, "/usr/bin/velnelia", fileType, "Velnelia test file");

			// GetValue("") reads a key's default value.
			Assert.Equal(fileType, Registry.ClassesRoot.OpenSubKey(extension).GetValue(""));
			Assert.Equal("Velnelia test file", Registry.ClassesRoot.OpenSubKey(fileType).GetValue(""));
			Assert.Equal("\"/usr/bin/velnelia\" \"%1\"", Registry.ClassesRoot.OpenSubKey(fileType + @"\shell\open\command").GetValue(""));

			FileUtils.UnRegisterExtension(extension, fileType);

			// OpenSubKey returns null for an absent key, so these asserts check that both keys
			// were removed.
			Assert.Null(Registry.ClassesRoot.OpenSubKey(extension));
			Assert.Null(Registry.ClassesRoot.OpenSubKey(fileType));
		}
	}
}
