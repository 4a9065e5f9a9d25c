/*
 * Serves byte ranges from one packed file on a thread-pool worker. Open reads an index table into
 * dataList and then starts ThreadMain. Request queues a name with a callback, and the worker
 * dequeues it under the lock, skips any DDS or PVR header, reads the entry and calls the callback
 * on the worker thread. Close ends the loop and releases the reader and stream.
 */
namespace CynoLor
{
	using UnityEngine;

	using System;
	using System.IO;
	using System.Text;
	using System.Threading;
	using System.Collections.Generic;

	/// <summary>
	/// ファイル読み込みバックグラウンド処理
	/// </summary>
	public class FFileThread
	{
		public struct LoadRequest
		{
			/// <summary>
			/// The key looked up in the index that Open builds.
			/// </summary>
			readonly private string fileName;
			private OnLoadedCallback callback;

			public LoadRequest(string name, OnLoadedCallback callback)
			{
				fileName = name;
				this.callback = callback;
			}

			//-----
			public string name
			{
				get { return fileName; }
			}

			public void Complete(byte[] data)
			{
				if (callback != null)
				{
					callback(data);
				}
			}
		}

		private struct ReadDataInfo
		{
			/// <summary>
			/// Each index entry has a name, a start offset counted from the end of the leading
			/// header, and a byte count to read.
			/// </summary>
			public string readPath;
			public int readPosition;
			public int readSize; 
		}

		//-----

		private const int MAX_FILE_NAME_SIZE = 32;
		private const int DXT_HEADER_SIZE = 128;
		private const int PVR_HEADER_SIZE = 52;

		//-----

		private int headerSize;								// ヘッダサイズ
		private volatile object sync = new object();

		private System.IO.FileStream fileStream;
		private System.IO.BinaryReader binaryReader;

		private volatile bool running = false;
		private LinkedList<LoadRequest> requestList = new LinkedList<LoadRequest>();

		private Dictionary<string, ReadDataInfo> dataList = new Dictionary<string, ReadDataInfo>();

		//----
		public bool isOpen { get { return fileStream != null; } }
		/// <summary>
		/// Counts only queued requests; the worker removes a request before reading it, so this can
		/// be false while the last read is still in progress.
		/// </summary>
		public bool isLoading { get { return requestList.Count > 0; } }

		//-----

		public bool Open(string filePath, int headerSize = 0)
		{
			if(File.Exists(filePath) == false)
			{
				return false;
			}
			this.headerSize = headerSize;
			bool result = true;
			fileStream = File.OpenRead(filePath);
			binaryReader = new BinaryReader(fileStream);
			try
			{
				//---
				fileStream.Seek(this.headerSize, SeekOrigin.Begin);
				//---
				byte[] nameData = null;
				// The index is a count, then per entry a 32-byte zero-padded ASCII name, an int
				// offset and an int size.
				int listCount = binaryReader.ReadInt32();
				ReadDataInfo data;
				for (int i = 0; i < listCount; i++)
				{
					data = new ReadDataInfo();
					nameData = binaryReader.ReadBytes(MAX_FILE_NAME_SIZE);
					int zero = 0;
					for (int j = 0; j < MAX_FILE_NAME_SIZE; j++)
					{
						if (nameData[j] != 0)
						{
							continue;
						}

						zero = j;
						break;
					}
					// For example, the bytes "abc" followed by zero give zero = 3 and the name
					// "abc".
					data.readPath = Encoding.ASCII.GetString(nameData, 0, zero);
					data.readPosition = binaryReader.ReadInt32(); 
					data.readSize = binaryReader.ReadInt32();					// バイト数でとるようにしないとデコードがだるい					
					// A repeated name makes Add throw, and the catch below then closes the file
					// and Open returns false.
					dataList.Add(data.readPath, data);
				}
			}
			catch(Exception)
			{
				// Any read failure while parsing the index leaves the object closed, with no
				// worker started.
				Close();
				result = false;
				return result;
			}

			running = true;
			ThreadPool.QueueUserWorkItem(ThreadMain);

			return result;
		}

		public void Close()
		{
			// Setting running to false makes the worker's loop exit on its next check.
			running = false;
			requestList.Clear();
			dataList.Clear();

			if(binaryReader != null)
			{
				binaryReader.Close();
				binaryReader = null;
			}
			if (fileStream != null)
			{
			    fileStream.Close();
				fileStream = null;
			}
		}

		//----
		// 非同期処理本体
		//----
		private void ThreadMain(object state)
		{			
			while (running == true)
			{
				if (requestList.Count < 1)
				{
				}
				else
				{
					LoadRequest req;
					lock (sync)
					{
						req = requestList.First.Value;
						requestList.RemoveFirst();
					}
				
					byte[] buff = null;
					try
					{
						ReadDataInfo read_dt;
						if (dataList.TryGetValue(req.name, out read_dt))
						{
							int header = 0;
							fileStream.Seek(headerSize + read_dt.readPosition, SeekOrigin.Begin);
							char[] headData = binaryReader.ReadChars(3);

							// A DDS entry has its 128-byte header skipped so that readSize bytes
							// of data follow it.
							if (headData[0] == 'D' && headData[1] == 'D' && headData[2] == 'S')
							{
								header = DXT_HEADER_SIZE;
							}
							else if (headData[0] == 'P' && headData[1] == 'V' && headData[2] == 'R')
							{
								// A PVR header is 52 bytes plus the metadata length stored at
								// offset 48. For example, a stored value of 16 skips 68 bytes.
								fileStream.Seek(headerSize + read_dt.readPosition + 48, SeekOrigin.Begin);
								uint metaData = binaryReader.ReadUInt32();
								header = PVR_HEADER_SIZE + (int)metaData;
							}

							fileStream.Seek(headerSize + read_dt.readPosition + header, SeekOrigin.Begin);
							buff = binaryReader.ReadBytes(read_dt.readSize); 
						}
					}
					catch(Exception)
					{
					}

					// The callback always runs, on the worker thread, and gets null if the name is
					// not in the index or the read threw.
					req.Complete(buff);
				}
			}
		}

		// 読み込みリクエストを投げる
		public void Request(LoadRequest req)
		{
			// Requests made before Open succeeds, or after Close, are dropped and their callbacks
			// never run.
			if (fileStream == null)
			{
				return;
			}

			lock (sync)
			{
				requestList.AddLast(req);
			}
		}

		//----

		public delegate void OnLoadedCallback(byte[] data);
	}
}
