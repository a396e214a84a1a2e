using UnityEngine;
using System.Collections;
using System.Threading;

public class ThreadedAction
{
	private Thread thread;
	private bool _isDone = false;

	/// <summary>
	/// Runs the action on a worker task. _isDone is set only once it returns. If the action throws,
	/// the exception is logged and _isDone stays false.
	/// </summary>
	public ThreadedAction(System.Action action)
	{
		System.Threading.Tasks.Task.Run(action).ContinueWith(
			(t)=>{
			if (t.IsFaulted) Debug.LogException(t.Exception.InnerException); else _isDone = true;
			});
	}

	public IEnumerator WaitForComplete()
	{
		while (!_isDone) {
			yield return null;
		}
    }
	
}



/// <summary>
/// Yield instruction that waits until the background action has finished.
/// </summary>
public class WaitForActionComplete : CustomYieldInstruction
{
    private bool _isDone = false;
		public WaitForActionComplete (System.Action action)
		{
			_isDone = false;
			System.Threading.Tasks.Task.Run(action).ContinueWith(
				(t)=>{
				if (t.IsFaulted) Debug.LogException(t.Exception.InnerException); else _isDone = true;
				});
		}
		
		public override bool keepWaiting 
    { 
			get { 
				return !_isDone;
			} 
		}
}
