/*
 * Appends timestamped entries to a log file through one static call; the private constructor
 * prevents instances.
 */
#region Using ディレクティブ

using System;
using System.IO;
using System.Text;


#endregion

namespace Velnelia.IO
{
	/// <summary>
	/// シンプルなロガーです。
	/// </summary>
	public sealed class SimpleLogger
	{
		#region <<コンストラクタ>>

		/// <summary>
		/// 引数・戻り値が無いコンストラクタです。
		/// </summary>
		private SimpleLogger()
		{
			return;
		}

		#endregion

		#region <<Public メソッド>>

		/// <summary>
		/// 文字列配列を改行区切りでログファイルの最後に追記します。
		/// </summary>
		/// <param name="logFileName">ログファイルを完全パスで指定します。</param>
		/// <param name="logData">書き込む内容を文字列配列で指定します。</param>
		public static void WriteLog(string logFileName, params string[] logData)
		{
			// The file is opened for appending as UTF-16. This happens outside the try, so a
			// failure to open reaches the caller.
			StreamWriter writer = new StreamWriter(logFileName, true, Encoding.Unicode);
			try
			{
				writer.AutoFlush = false;

				// The blank line separates this entry from the previous one.
				writer.WriteLine();

				writer.WriteLine("{0} {1}", DateTime.Now.ToLongDateString(), DateTime.Now.ToLongTimeString());
				foreach (string line in logData)
				{
					writer.WriteLine(line);
				}
			}
			catch (IOException ex)
			{
				// Only IOException is swallowed, and it is reported on the console; the finally
				// block still closes the writer.
				Console.WriteLine(ex.Message);
				return;
			}
			finally
			{
				writer.Close();
			}
		}

		#endregion
	}
}
