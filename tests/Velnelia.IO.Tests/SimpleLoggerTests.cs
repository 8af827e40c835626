/*
 * Writes two entries to a uniquely named temporary log and checks the raw bytes and the decoded
 * lines.
 */
#region Using ディレクティブ

using System;
using System.IO;
using System.Text;
using Xunit;


#endregion

namespace Velnelia.IO.Tests
{
	/// <summary>
	/// SimpleLogger のテストです。
	/// </summary>
	public sealed class SimpleLoggerTests
	{
		/// <summary>
		/// 空行、日時の行、指定した各行が UTF-16 で追記され、以前の内容が残ることを確認します。
		/// </summary>
		[Fact]
		public void WriteLogAppendsTimestampedEntry()
		{
			// The log is written directly under the temporary folder, so the finally block deletes
			// it even when an assert fails.
			string logFileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".log");
			try
			{
				SimpleLogger.WriteLog(logFileName, "first");
				DateTime before = DateTime.Now;
				SimpleLogger.WriteLog(logFileName, "second", "third");
				DateTime after = DateTime.Now;

				byte[] bytes = File.ReadAllBytes(logFileName);
				// FF FE is the UTF-16 little-endian byte order mark.
				Assert.Equal(new byte[] { 0xFF, 0xFE }, new byte[] { bytes[0], bytes[1] });
				string[] lines = File.ReadAllLines(logFileName, Encoding.Unicode);
				Assert.Equal(7, lines.Length);
				Assert.Equal(new[] { "", "first", "" }, new[] { lines[0], lines[2], lines[3] });
				// Timestamps taken just before and after the second call allow for the clock
				// passing a second boundary while it runs.
				Assert.Contains(lines[4], new[] { Stamp(before), Stamp(after) });
				Assert.Equal(new[] { "second", "third" }, new[] { lines[5], lines[6] });
			}
			finally
			{
				File.Delete(logFileName);
			}
		}

		/// <summary>
		/// ログに書かれる日時の行を返します。
		/// </summary>
		private static string Stamp(DateTime time)
		{
			return time.ToLongDateString() + " " + time.ToLongTimeString();
		}
	}
}
