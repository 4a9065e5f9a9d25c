/*
 * Reveals a label's text one character at a time: Initialize moves the label's text into a buffer
 * and blanks the label, Play sets the reveal rate and an optional delay, and Update shows a
 * growing prefix of the buffer each frame until all of it is out. When a sync tween is assigned,
 * playback waits for that tween's finish callback instead of starting at once.
 */
using UnityEngine;
using System.Text;

namespace CynoLor
{
	public class FNGUITypeWriter : FBehaviour
	{
		//================================
		//variables
		//--------------------------------
		[SerializeField] UILabel label;
		[SerializeField] FTween syncTween = null;

		//================================
		//member variables
		//--------------------------------
		private StringBuilder sb = new StringBuilder(255);
		private float unitTime;
		private float procTime = 0f;
		private float allTime;
		private int textLength = 0;
		private bool playing = false;
		
		//================================
		//properties
		//--------------------------------
		public int length {
			get { return textLength; }
		}
		public float duration {
			get { return allTime; }
		}
		public bool isPlaying {
			get { return playing; }
		}
		
		//================================
		//public methods
		//--------------------------------
		public void Initialize()
		{
			sb.Length = 0;
			sb.Append( label.text );
			// The appended "\0" counts toward textLength, so a two-character text gives a length
			// of 3.
			sb.Append( "\0" );
			textLength = sb.Length;
			label.text = string.Empty;
		}
		
		void Update()
		{
			if( !playing )
			{
				return;
			}
			float elapsedTime = Time.deltaTime;
			
			procTime += elapsedTime;
			if( procTime >= allTime )
			{
				procTime = allTime;
				playing = false;
			}
			
			// A start delay makes procTime negative, which floors below zero and is clamped to 0;
			// for example, 0.05 s per character at procTime 0.1 gives 0.1 × 20 = 2 characters.
			int cnt = Mathf.Clamp( Mathf.FloorToInt( procTime * unitTime ), 0, textLength );
			label.text = sb.ToString( 0, cnt );
		}
		
		public void DispAll()
		{
			// Re-reads the label only when idle with visible text, so a reveal in progress keeps
			// its buffered text.
			if( !playing && !string.IsNullOrEmpty( label.text) )
			{
				Initialize();
			}
			playing = false;
			label.text = sb.ToString();
		}
		
		public void Play( float unitTime, float startDelay = 0f )
		{
			if( !string.IsNullOrEmpty( label.text ) )
			{
				Initialize();
			}
			
			// The field holds characters per second, the inverse of the seconds-per-character
			// argument.
			this.unitTime = 1f / unitTime;
			allTime = unitTime * textLength;
			
			procTime = -startDelay;
			
			if( syncTween != null )
			{
				syncTween.onFinished = StartPlay;
			}
			else
			{
				playing = true;
			}
		}
		
		public void Stop()
		{
			playing = false;
		}
		
		//================================
		//private methods
		//--------------------------------
		private void StartPlay( FTween tween )
		{
			playing = true;
		}
	}
}
