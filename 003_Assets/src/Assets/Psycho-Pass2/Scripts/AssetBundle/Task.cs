/*
 * Runs a wrapped IEnumerator on the shared TaskManager object, stepping it by hand so Stop can end
 * it between yields, and raises Finished once with true if stopped or false if it ran out.
 */
using System.Collections;

/// <summary>
/// コルーチンを包むタスク.
/// TaskManagerのオブジェクト上で動き、Stop()で止められる.
/// 終わった時にFinishedで知らせる（manual: Stop()で止めたならtrue、最後まで走ったならfalse）.
/// </summary>
public class Task
{
	public delegate void FinishedHandler(bool manual);

	/// <summary>
	/// タスクが終わった時に呼ばれる.
	/// </summary>
	public event FinishedHandler Finished;

	private IEnumerator m_coroutine;
	private bool m_running;
	private bool m_stopped;

	/// <summary>
	/// 実行中か.
	/// </summary>
	public bool Running
	{
		get { return m_running; }
	}

	public Task(IEnumerator c, bool autoStart = true)
	{
		m_coroutine = c;
		if (autoStart)
		{
			Start();
		}
	}

	/// <summary>
	/// 実行を開始する.
	/// </summary>
	public void Start()
	{
		m_running = true;
		TaskManager.Instance.StartCoroutine(CallWrapper());
	}

	/// <summary>
	/// 実行を止める（次のフレームでFinished(true)が呼ばれる）.
	/// </summary>
	public void Stop()
	{
		m_stopped = true;
		m_running = false;
	}

	private IEnumerator CallWrapper()
	{
		// 生成した側がFinishedを登録できるよう、1フレーム待ってから始める
		yield return null;

		IEnumerator e = m_coroutine;
		// Stop clears m_running, so the loop exits at its next resumption and the inner enumerator
		// is not stepped again.
		while (m_running)
		{
			// A null coroutine ends the task on the first pass.
			if (e != null && e.MoveNext())
			{
				yield return e.Current;
			}
			else
			{
				m_running = false;
			}
		}

		FinishedHandler handler = Finished;
		if (handler != null)
		{
			handler(m_stopped);
		}
	}
}
