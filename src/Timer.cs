/*
 * Calls timerHandler up to count times, timeMS apart, by chaining coroutines. Configure it with
 * newTimer before calling start. pause and stop make the pending tick skip the handler, undo its
 * count and clear the flag, so start can resume it.
 */
using System.Collections;
using UnityEngine;

public class Timer : MonoBehaviour
{

	private int counter = 0;
	private bool _pause = false;
	private int count = 0;
	private int timeMS = 0;
	public delegate void Func(Timer target);
	public Func timerHandler;
	public void newTimer(int _count, int _timeMS){
		counter = 0;
		count = _count;
		timeMS = _timeMS;
		}
	public void start() {
		if (counter < count) {
			StartCoroutine(Tick(count, timeMS));
		}
	}
	
	public void stop() {
		counter = 1;
		_pause = true;
	}
	
	IEnumerator Tick(int count, int timeMS) {
		counter++;
		// Example: count 3 and timeMS 500 fire at 0.5, 1.0 and 1.5 seconds.
		yield return new WaitForSeconds(timeMS / 1000f);
		if (!_pause)	{
			timerHandler(this);
			if (counter < count) {
				StartCoroutine(Tick(count, timeMS));}
			}
		else {
			counter--;
			_pause = false;
		}
	}
	
	public void pause() {
		_pause = true;
	}
}
