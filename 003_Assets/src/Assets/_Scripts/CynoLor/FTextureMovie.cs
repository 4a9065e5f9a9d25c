/*
 * Tracks a movie file in persistentDataPath through ready and playing flags. WarmUp stops playback
 * and marks the movie ready only if the file exists. Play requires ready, then sets playing and
 * enables the component. The next Update clears playing, so playback lasts one frame.
 */
using System.IO;
using UnityEngine;

//================================================================
// texture movie : 保存したムービーファイルをテクスチャに再生する
//----------------------------------------------------------------
namespace CynoLor
{
	public class FTextureMovie : FBehaviour
	{
		private string movieName = string.Empty;
		private bool ready = false;
		private bool playing = false;

		// 再生の準備ができたか
		public bool isReady
		{
			get { return ready; }
		}

		// 再生中か
		public bool isPlaying
		{
			get { return playing; }
		}

		//================================
		// ムービーを開く（persistentDataPath のファイル）
		// 開けなければfalse（ダウンロードしてから開き直す）
		//--------------------------------
		public bool WarmUp( string fileName, string name )
		{
			// Stopping first means a failed WarmUp also leaves playback off.
			Stop();
			ready = false;
			string path = Application.persistentDataPath + "/" + fileName;
			if( !File.Exists( path ) )
			{
				return false;
			}
			movieName = name;
			ready = true;
			return true;
		}

		//================================
		// 再生
		//--------------------------------
		public void Play()
		{
			if( !ready )
			{
				return;
			}
			playing = true;
			enabled = true;
		}

		//================================
		// 停止
		//--------------------------------
		public void Stop()
		{
			playing = false;
		}

		// フレームをテクスチャに送る。画面に描くものはないので、再生は次のフレームで終わる
		void Update()
		{
			if( playing )
			{
				playing = false;
			}
		}
	}
}
