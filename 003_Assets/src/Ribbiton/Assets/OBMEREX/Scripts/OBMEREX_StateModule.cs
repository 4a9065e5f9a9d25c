/*
 * Integer-keyed state machine. Each state carries optional begin, update and end callbacks, a
 * priority and an elapsed-time counter. States are registered with AddStateData and requested with
 * SetNextState. A request takes effect only at the start of the next Update, which ends the old
 * state, begins the new one and runs the new state's update in the same call. Before that switch,
 * a pending request can be replaced by another of equal or higher priority.
 */
using UnityEngine;
using System.Collections.Generic;


public class OBMEREX_StateModule 
{
	/// <summary>
	/// Null until the first switch; GetState and GetTimer report 0 while it is.
	/// </summary>
	private StateData mNowState = null;
	/// <summary>
	/// Pending request; ChangeState consumes it and clears it after each switch.
	/// </summary>
	private StateData mNextState = null;
	private List< StateData > mStateDataList = new List<StateData>();
	
	private class StateData
	{
		private int mState ;
		private int mPriority ;
		private delegateBeginState mFuncBeginState ;
		private delegateUpdateState mFuncUpdateState ; 
		private delegateEndState mFuncEndState ;
		
		/// <summary>
		/// Seconds spent in this state; the update callback runs before the frame's delta is added,
		/// so it sees the time up to the previous frame.
		/// </summary>
		private float mTimer ; 
		public StateData( int state, int priority, delegateBeginState begin, delegateUpdateState update, delegateEndState end )
		{ mState = state ; mPriority = priority ; mFuncBeginState = begin ; mFuncUpdateState = update ; mFuncEndState = end ; }
		/// <summary>
		/// The timer resets after the begin callback, so switching to the current state again
		/// restarts its timer.
		/// </summary>
		public void Begin( int pre_state ) { if( mFuncBeginState != null ){ mFuncBeginState( pre_state ) ; } mTimer = 0f;}
		public void Update( float deltaTime ) { if( mFuncUpdateState != null ){ mFuncUpdateState() ; } mTimer += deltaTime ; }
		public void End( int next_state ) { if( mFuncEndState != null ){ mFuncEndState( next_state ) ; }}
		public int GetState() { return mState ; }
		public int Priority() { return mPriority ; }
		public float GetTimer() { return mTimer ; }
	}

    public delegate void delegateBeginState( int pre_state );
    public delegate void delegateUpdateState();
    public delegate void delegateEndState( int next_state );


    /// <summary>
    /// AddStateData
    /// </summary>
    /// <param name="state"></param>
    /// <param name="priority"></param>
    /// <param name="begin"></param>
    /// <param name="update"></param>
    /// <param name="end"></param>
    public void AddStateData( int state, int priority, delegateBeginState begin, delegateUpdateState update, delegateEndState end )
    {
        _AddStateData(state, priority, begin, update, end);
    }


    /// <summary>
    /// Update
    /// </summary>
    /// <param name="deltaTime"></param>
    public void Update( float deltaTime )
    {
        _Update(deltaTime);
    }

    /// <summary>
    /// 次のステートを設定
    /// </summary>
    /// <param name="state"></param>
    public bool SetNextState( int state )
    {
        return _SetNextState(state);
    }


    public float GetTimer()
    {
        return _GetTimer();
    }

    /// <summary>
    /// 現在実行中のステートを取得
    /// </summary>
    /// <returns></returns>
    public int GetState()
    {
        return _GetState();
    }


    ///
    ///	次回ステートを取得
    ///
    public int GetNextState()
    {
        return _GetNextState();
    }

    /// <summary>
    /// 有効なステートが設定されているかを取得
    /// </summary>
    /// <returns></returns>
    public bool HasNextState()
    {
        return (mNextState != null);
    }


#region Private Methods
    /// <summary>
    /// AddStateData
    /// </summary>
    private void _AddStateData(int state, int priority, delegateBeginState begin, delegateUpdateState update,
                              delegateEndState end)
    {
        mStateDataList.Add(new StateData(state, priority, begin, update, end));
    }

    void _Update(float deltaTime)
    {
        // Switching happens before updating, so a state requested after this frame's Update first
        // updates on the next call.
        ChangeState();

        if (mNowState == null)
        {
            return;
        }

        mNowState.Update(deltaTime);
    }


    bool _SetNextState(int state)
    {
        // Takes the first registered entry with this id, so later entries with the same id are
        // never chosen; unknown ids return false.
        StateData next = mStateDataList.Find(c => c.GetState() == state);
        if (next == null)
        {
            return false;
        }

        // A lower priority cannot replace a pending request, but equal or higher can: with pending
        // priority 2, a request at 1 fails and one at 2 or 3 replaces it.
        if (mNextState != null && mNextState.Priority() > next.Priority())
        {
            return false;
        }

        mNextState = next;
        return true;
    }


    private float _GetTimer()
    {
        if (mNowState == null)
        {
            return 0;
        }
        return mNowState.GetTimer();
    }


    /// <summary>
    /// ステート取得（privateメソッド）
    /// </summary>
    /// <returns></returns>
    private int _GetState()
    {
        if (mNowState == null)
        {
            // 0 also means no current state, so callers cannot tell a state with id 0 apart from
            // none.
            return 0;
        }
        
        return mNowState.GetState();
    }

    private int _GetNextState()
    {
        if (mNextState == null)
        {
            return 0;
        }

        return mNextState.GetState();
    }

    void ChangeState()
    {
        if (mNextState == null)
        {
            return;
        }

        // The first state's begin callback receives -1 as its previous state.
        int preState = mNowState != null ? mNowState.GetState() : -1;
        int nextState = mNextState.GetState();

        if (mNowState != null)
        {
            mNowState.End(nextState);
        }

        mNowState = mNextState;
        // Requesting the state that is already current still runs its end and begin callbacks,
        // acting as a restart.
        mNowState.Begin(preState);

        mNextState = null;
    }
#endregion
}
