/*
 * Limits how many general network tasks may connect at the same time and steps them each frame.
 * UpdateTask first grants connect permission in list order up to the parallel limit, then updates
 * every task and removes the ones that report done. Error handling calls find a task by its error
 * object and retry, discard or force-finish it.
 */
using System.Collections.Generic;

using OBMEREX.Network.Task;


namespace OBMEREX.Network
{
	public class NetworkTaskManager
	{
		private static List<TaskBase>	mTasks = new List<TaskBase>();

		/// <summary>
		/// With a limit of one, requests are let through one at a time.
		/// </summary>
		private const int	mParallelTaskCount		= 1;		//並列通信数


		public static void Initialize()
		{
		}
		public static void Terminate()
		{
			// Tasks are aborted before removal, so each sees Abort before it leaves the list.
			AbortTask();

			DeleteAllTask();
		}
		public static void Update()
		{
			UpdateTask();
		}

		//通信タスクの数
		public static int GetTaskNum()
		{
			return mTasks.Count;
		}

		//通信タスクの数(エラー中のタスクのみ)
		public static int GetTaskNum_Error()
		{
			int num = 0;
			foreach ( TaskBase task in mTasks ) {

				if ( task.IsError() ) {

					num++;
				}
			}
			return num;
		}

		//通信タスクの数（通信中並び処理中のタスクのみ）
		public static int GetTaskNum_Doing()
		{
			int num = 0;
			foreach ( TaskBase task in mTasks ) {

				// Counts every task not yet done, whether waiting for permission, running or
				// failed.
				if ( !task.IsDone() ) {

					num++;
				}
			}
			return num;
		}

		//通信タスクの数（キャンセル中のタスクのみ）
		public static int GetTaskNum_Abort()
		{
			int num = 0;
			foreach ( TaskBase task in mTasks ) {

				if ( task.IsAbort() ) {

					num++;
				}
			}
			return num;
		}

		//通信タスクの数（現在有効なタスクの総数）
		public static int GetTaskNum_Enable()
		{
			int num = 0;
			foreach ( TaskBase task in mTasks ) {

				if ( task.GetConnectEnabled() ) {

					num++;
				}
			}
			return num;
		}



		//タスクの追加
		public static TaskBase AddTask( TaskBase task )
		{
			if ( task == null )
			{
				return null;
			}

			mTasks.Add( task );

			return task;
		}

		//タスクの削除
		public static bool DeleteTask( TaskBase task )
		{
			if ( task == null )
			{
				return false;
			}
			return mTasks.Remove( task );
		}
		//タスクの更新（アップデート処理の実行）
		public static bool UpdateTask()
		{
			{
				//接続中の接続数をカウント
				int num = 0;
				// Aborted tasks keep their permission but no longer count toward the limit, which
				// lets a waiting task start.
				foreach ( TaskBase task in mTasks ) {

					if ( task.GetConnectEnabled() && !task.IsAbort() ) {

						num++;
					}
				}

				// Example: A is enabled and aborted and B is waiting; the count is 0, A is skipped
				// as already enabled, B is enabled and the count reaches 1, ending the loop.
				if ( num < mParallelTaskCount )
				{
					//接続を求めているタスクに接続許可を与える
					foreach ( TaskBase task in mTasks ) {

						if ( !task.GetConnectEnabled() ) {

							task.SetConnectEnabled( true );
							if ( (++num) >= mParallelTaskCount ) {

								break;
							}
						}
					}
				}
			}
			// Iterates backward by index instead of foreach, so the list is not enumerated while
			// tasks are updated.
			for( int t = mTasks.Count - 1; t >= 0; --t )
			{
				TaskBase task = mTasks[ t ];
				task.Update();
			}

			CleanUpTask();

			return true;
		}

		//タスクの後処理
		private static bool CleanUpTask()
		{
			for( int t = mTasks.Count - 1; t >= 0; --t )
			{
				TaskBase task = mTasks[ t ];

				// Only done tasks are removed; failed tasks stay until RetryErrorTask,
				// ClearErrorTask or DoneErrorTask handles them.
				if ( task.IsDone() )
				{
					DeleteTask( task );
				}
			}

			return true;
		}

		//エラーがあったタスク（だけ）リトライ
		public static bool RetryErrorTask( Error error )
		{
			foreach ( TaskBase task in mTasks ) {

				// Stops at the first task whose error equals the given one and returns that task's
				// Retry result.
				if ( task.GetError() == error ) {

					return task.Retry();
				}
			}
			return false;
		}
		//エラーが合ったタスク（だけ）クリア
		public static bool ClearErrorTask( Error error )
		{
			foreach ( TaskBase task in mTasks ) {

				if ( task.GetError() == error ) {

					// The task is put in its error state before being removed from the list.
					task.SetStateError();	//強制エラー
					return DeleteTask( task );
				}
			}
			return false;
		}

		//タスクが終わっている状態にする（レスポンスをなくすのと同じ）
		public static bool DoneErrorTask( Error error )
		{
			foreach ( TaskBase task in mTasks ) {

				if ( task.GetError() == error ) {

					// The task stays in the list here; removal happens only in CleanUpTask once
					// IsDone is true.
					task.SetStateDone();	//強制終了
					return true;
				}
			}
			return false;
		}

		//タスク全を中止
		public static bool AbortTask()
		{
			for( int t = mTasks.Count - 1; t >= 0; --t )
			{
				TaskBase task = mTasks[ t ];
				task.Abort();
			}

			return true;
		}

		//タスク全を削除
		static void DeleteAllTask()
		{
			for( int t = mTasks.Count - 1; t >= 0; --t )
			{
				TaskBase task = mTasks[ t ];

				DeleteTask( task );
			}
		}

		//タスクを通信環境が復活後に失敗したタスクを全てリトライ
		public static bool RetryTask()
		{
			bool res = true;
			for( int t = mTasks.Count - 1; t >= 0; --t )
			{
				TaskBase task = mTasks[ t ];

				// All tasks are retried; the result is false when any single Retry returned false.
				if ( !task.Retry() )
				{
					res = false;
				}
			}
			return res;
		}
	}
}
