using UnityEngine;
using System.Collections;
using System.Threading;

public class ThreadedAction
{
	private Thread thread;
	private bool _isDone = false;

	/// <summary>
	/// Runs the action with delegate BeginInvoke. _isDone is set only once EndInvoke returns. If
	/// the action throws, EndInvoke rethrows and _isDone stays false.
	/// </summary>
	public ThreadedAction(System.Action action)
	{
		action.BeginInvoke(
			(ar)=>{
			action.EndInvoke(ar);
			_isDone = true;
			},null);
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
			action.BeginInvoke(
				(ar)=>{
				action.EndInvoke(ar);
				_isDone = true;
				},null);
		}
		
		public override bool keepWaiting 
    { 
			get { 
				return !_isDone;
			} 
		}
}
