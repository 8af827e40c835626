/*
 * Checks that a trailing separator is added or removed only when needed, so applying either helper
 * twice changes nothing, and that quoting wraps text in double quotes.
 */
#region Using ディレクティブ

using System.IO;
using Xunit;


#endregion

namespace Velnelia.IO.Tests
{
	/// <summary>
	/// PathUtils のテストです。
	/// </summary>
	public sealed class PathUtilsTests
	{
		/// <summary>
		/// 末尾の区切り文字が必要な場合にだけ付加・削除され、文字列が二重引用符で囲まれることを確認します。
		/// </summary>
		[Fact]
		public void PathHelpers()
		{
			// Using the platform separator lets the same expectations hold on Windows and Unix.
			string delimiter = Path.DirectorySeparatorChar.ToString();

			Assert.Equal("dir" + delimiter, PathUtils.IncludeTrailingPathDelimiter("dir"));
			Assert.Equal("dir" + delimiter, PathUtils.IncludeTrailingPathDelimiter("dir" + delimiter));
			Assert.Equal("dir", PathUtils.ExcludeTrailingPathDelimiter("dir" + delimiter));
			Assert.Equal("dir", PathUtils.ExcludeTrailingPathDelimiter("dir"));
			Assert.Equal("\"a b\"", PathUtils.DoubleQuotString("a b"));
		}
	}
}
