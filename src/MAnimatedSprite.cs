/*
 MAnimatedSprite.cs
 */
 
using UnityEngine;
 
public class MAnimatedSprite : MSprite {
	
	/// <summary>
	/// Sprites to play, indexed from 0 inside the class while the public methods take 1-based frame
	/// numbers.
	/// </summary>
	public Sprite[] frames;
	public bool once;
	public float fps = 12;
	
	private SpriteRenderer sr;
	
	public delegate void Func(MAnimatedSprite target);
	
	public bool playing = false;
	public bool paused = false;
	
	private Func _complete;
	
	/// <summary>
	/// Zero-based index into frames of the frame on show; currentFrame reports it plus one.
	/// </summary>
	private int _current;
	private int _startFrame;
	private int _endFrame;
	private int _framesTotal;
	/// <summary>
	/// Last sprite assigned, so showCurrentFrame skips writing the same sprite again.
	/// </summary>
	private Sprite _currentFrame;
	
	/// <summary>
	/// Seconds since the latest play call; the step to show is time times fps.
	/// </summary>
	private float time;
	
	public int firstFrame = -1;
	public int lastFrame = -1;
	public int[] framesSequence;
	
	/// <summary>
	/// 1-based frame numbers set by the array overload of play; null means the class plays the
	/// start to end range instead.
	/// </summary>
	private int[] sequence;
	
	void Start () {
		sr = GetComponent<Renderer>() as SpriteRenderer;
		_current = 0;
	}
	
	void Update(){
		if(paused || !playing) return;
		
		time += Time.deltaTime;
		
		if(sequence != null){
			
			// With fps 12 and time 0.5, the step is 6; with 4 entries it wraps to entry 2.
			int i = (int)(time * fps);
			i %= sequence.Length;
			
			if(_current != sequence[i] - 1){
				// In once mode it ends when the step moves on while the last entry is shown; any
				// entry outside 1 to frames.Length also ends playback.
				if((_current == sequence[sequence.Length-1] - 1 && once)||(sequence[i] < 1 || sequence[i] > frames.Length)){
					sequence = null;
					completeOnce();
									  return;
				}
			
				_current = sequence[i] - 1;
			}
			
			
			}else{
			int i = (int)(time * fps);
			// Range 2 to 5 is stored as 1 to 4, spanning 4 frames; step 6 wraps to 2, giving index
			// 3.
			i %= _endFrame - _startFrame + 1;
			
			if(_current != _startFrame + i){
				if(_current == _endFrame && once){
					completeOnce();
									  return;
				}
			
				_current = _startFrame + i;
			}
		}
		
		showCurrentFrame();
	}
	
	public int currentFrame {
		get { return _current+1; }
	}
	public int framesTotal {
		get { return frames.Length; }
	}
	
	
	
	
	/// <summary>
	/// startFrame and endFrame are 1-based and inclusive; an endFrame of zero or less means the
	/// last frame. The callback is kept only in once mode.
	/// </summary>
	public void play(int startFrame = 1, int endFrame = -1, 
					 bool once = false, Func complete = null){
						 
		stop(false);
		
		_startFrame = startFrame - 1;
		_endFrame   = (endFrame>0)? endFrame-1: frames.Length - 1;
		this.once = once;
		
		_complete = once ? complete : null;
		
		_current = _startFrame;
		showCurrentFrame();
		
		time = 0;
		playing = true;
	}
	
	/// <summary>
	/// stop(false) leaves sequence set, so it survives the nested range play, which only resets the
	/// clock and shows the first entry.
	/// </summary>
	public void play(int[] frames, bool once = false, Func complete = null){
		stop(false);
		
		sequence = frames;
		
		if(sequence==null || sequence.Length==0 || sequence[0] < 1 || sequence[0] > this.frames.Length){
						return;
		}
		
		_current = sequence[0] - 1;	
		
		play(_current+1, -1, once, complete);
	}
	
	/// <summary>
	/// Passing true fires any pending completion callback.
	/// </summary>
	public void stop(bool complete = false){
		playing = false;
		if(complete)
			completeOnce();
	}
	
	public void reset(){
		gotoAndStop(1);
	}
	
	public void gotoAndStop(int frame){
		// Clamps to the valid range: frame 0 shows index 0, and frame 99 of 10 frames shows index
		// 9. Playback state is left as it is.
		_current = Mathf.Max(Mathf.Min(frames.Length-1, frame-1), 0);
		showCurrentFrame();
	}
	
	private void completeOnce(){
		playing = false;
		if(_complete!=null){
			// The field is cleared before the call, so a callback that starts a new play keeps its
			// own new callback.
			Func cb = _complete;
			_complete = null;
		    
			cb(this);
		}
	}
	
	private void showCurrentFrame(){
		if(frames==null || frames.Length==0)return;

		if(_currentFrame == frames[_current])return;
		
		_currentFrame = frames[_current];
		if(_currentFrame!=null && sr!=null){
			sr.sprite = _currentFrame;
		}
	}
	
	public void dispose(){
		frames = null;
		sequence = null;
		Destroy(gameObject);
	}

	public void pause(){
		paused = true;
	}
	
	public void resume(){
		paused = false;
	}
}
