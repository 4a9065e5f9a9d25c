/*
 * Keeps an ordered list of tweens and drives them. Proc runs each tween with the elapsed time and
 * drops any whose Run returns false. Pause and Resume pass the call to every tween in the list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace CynoLor
{
	public sealed class FTweenManager
	{
		private LinkedList<FTween> tweenList = new LinkedList<FTween>();

		public FTweenManager()
		{
		}
		
		public void AddTween(FTween tween)
		{
			tweenList.AddLast(tween);
		}

		public void RemoveTween(FTween tween)
		{
			tweenList.Remove(tween);
		}
		
		public void Proc(float elapsedTime)
		{
			LinkedListNode<FTween> node = tweenList.First;
			LinkedListNode<FTween> safe = null;
			FTween tween = null;
			while(node != null)
			{
				tween = node.Value;
				safe = node;
				// The next node is taken before Run, so removing the current node does not break
				// the walk.
				node = node.Next;
				if(!tween.Run(elapsedTime))
				{
					tweenList.Remove(safe);
				}
			}
		}

		public bool Contains(FTween tween)
		{
			return tweenList.Contains(tween);
		}

		public void Pause()
		{
			LinkedListNode<FTween> node = tweenList.First;
			while(node != null)
			{
				node.Value.Pause();
				node = node.Next;
			}
		}

		public void Resume()
		{
			LinkedListNode<FTween> node = tweenList.First;
			while(node != null)
			{
				node.Value.Resume();
				node = node.Next;
			}
		}

	}
}
