/*
 * Static helpers for walking up the hierarchy, switching objects and renderers on or off, queuing
 * delayed messages and sounds, 2D bounds tests, time formatting and word wrapping. Awake stores
 * the object as instance. The Invoke overloads and the position-only MakeSoundObject attach new
 * components to that object, so a Tools object must have woken before they are called.
 */
using System;
using UnityEngine;
public class Tools : MonoBehaviour {
	public static Tools instance = null;
		
	public void Awake() {
		instance = this;
	}
	
	/// <summary>
	/// The search starts at the parent, not at t itself, and stops at the first ancestor that has
	/// the component. It returns null when the root is reached without a match.
	/// </summary>
	public static Component GetComponentInParents(Transform t, string type) {
		Component c = null;
		while(t.parent != null && c == null) {
			t = t.parent;
			c = t.gameObject.GetComponent(type);
		}
		return c;
	}
	
	public static Component GetComponentInParents(Transform t, System.Type type) {
		Component c = null;
		while(t.parent != null && c == null) {
			t = t.parent;
			c = t.gameObject.GetComponent(type);
		}
		return c;
	}
	
	/// <summary>
	/// Recurses depth-first, so every descendant is switched before the object itself.
	/// </summary>
	public static void DeActivateObjectAndChildren(GameObject go) {
		for(int i=0;i<go.transform.GetChildCount();i++) {
			DeActivateObjectAndChildren(go.transform.GetChild(i).gameObject);
		}
		go.active=false;
	}
	
	public static void ActivateObjectAndChildren(GameObject go) {
		for(int i=0;i<go.transform.GetChildCount();i++) {
			ActivateObjectAndChildren(go.transform.GetChild(i).gameObject);
		}
		go.active=true;
	}

  public static void DeActivateRendererInChildren(GameObject go) {
      // GetComponentsInChildren also returns a renderer on go itself, so go's own renderer is
      // switched too.
      var comps = go.GetComponentsInChildren(typeof(Renderer));
      foreach(Renderer r in comps) {
        r.enabled=false;  
      }
  }

  public static void ActivateRendererInChildren(GameObject go) {
      var comps = go.GetComponentsInChildren(typeof(Renderer));
      foreach(Renderer r in comps) {
        r.enabled=true;  
      }
  }

	/// <summary>
	/// Each call adds a separate DelayedCall component to the Tools object, so several pending
	/// calls can run side by side. This overload returns without queuing anything when no Tools
	/// instance has woken.
	/// </summary>
	public static void Invoke(string method, float delay, GameObject target) {
		if(instance == null) return;
		DelayedCall d = (DelayedCall)instance.gameObject.AddComponent(typeof(DelayedCall));
		d.delay=delay;
		d.message = method;
		d.target = target;
	}	
		
	public static void Invoke(string method, float delay, GameObject target, bool runInFreezeMode) {
		DelayedCall d = (DelayedCall)instance.gameObject.AddComponent(typeof(DelayedCall));
		d.delay=delay;
		d.runInFreezeMode = runInFreezeMode;
		d.message = method;
		d.target = target;
	}

	  public static void Invoke(string method, UnityEngine.Object param, float delay, GameObject target, bool runInFreezeMode) {
	    DelayedCall d = (DelayedCall)instance.gameObject.AddComponent(typeof(DelayedCall));
	    d.delay=delay;
	    d.runInFreezeMode = runInFreezeMode;
	    d.message = method;
	    d.target = target;
	    d.param = param;
	  }

  /// <summary>
  /// Compares x and y only and ignores z. Touching edges count as overlap: with x ranges [-1,1] and
  /// [1,3], b1x1 = 1 is not less than b2x0 = 1, so the result is true.
  /// </summary>
  public static bool BoundsIntersect(Bounds b1, Bounds b2) {
    float b1x0 = b1.center.x-b1.extents.x;
    float b2x0 = b2.center.x-b2.extents.x;
    float b2x1 = b2.center.x+b2.extents.x;
    float b1x1 = b1.center.x+b1.extents.x;
    
    float b1y0 = b1.center.y-b1.extents.y;
    float b2y0 = b2.center.y-b2.extents.y;
    float b2y1 = b2.center.y+b2.extents.y;
    float b1y1 = b1.center.y+b1.extents.y;

    return !(b1x0 > b2x1 || b1x1 < b2x0 || b1y0 > b2y1 || b1y1 < b2y0);
  }
  
  /// <summary>
  /// Inclusive on all four edges, and z is ignored.
  /// </summary>
  public static bool PointInsideBounds(Vector3 p, Bounds bounds) {
    return (p.x >= bounds.center.x-bounds.extents.x && p.x <= bounds.center.x+bounds.extents.x && p.y >= bounds.center.y-bounds.extents.y && p.y <= bounds.center.y+bounds.extents.y);
  }
  
  /// <summary>
  /// Minutes are not wrapped into hours and seconds are padded to two digits: 125 gives "2:05" and
  /// 3700 gives "61:40".
  /// </summary>
  public static string ConvertSecsToTime(int secs) {
    string s = string.Empty;
    int tm = (secs/60);
    int ts = (secs%60);
    s = string.Empty+tm+":";
    if(ts < 10) s+="0";
		s+=string.Empty+ts;
    return s;
  }
  
  /// <summary>
  /// Seconds are dropped and minutes are padded to two digits: 3725 gives h = 1 and m = 62 - 60 =
  /// 2, so the result is "1", the hour suffix, "02", then the minute suffix for the current
  /// language.
  /// </summary>
  public static string ConvertSecsToHoursMinuts(int secs) {
    int h = (secs/(60*60));
    int m = (secs/60)-(h*60);
    string s = string.Empty+m;
    if(s.Length == 1) s = "0"+s;
    return ""+h+Consts.shortForHours[SettingsHandler.LANGUAGE]+s+Consts.shortForMin[SettingsHandler.LANGUAGE];
  }

  /// <summary>
  /// The AudioSource has playOnAwake and loop turned off, and the looping and autoplay flags go to
  /// the Audio component with externalControl set. A null clip adds nothing.
  /// </summary>
  public static void AddSound(GameObject go, AudioClip clip, bool looping, bool autoplay, float volume, int soundDist) {
    if(clip == null) return;
    AudioSource src = (AudioSource)go.AddComponent(typeof(AudioSource));
    src.playOnAwake = false;
    src.loop = false;
    Audio aud = (Audio)go.AddComponent(typeof(Audio));
    src.clip = clip;
    aud.looping = looping;
    aud.autoPlay = autoplay;
    aud.volume = volume;
    aud.soundDist = soundDist;
    aud.externalControl=true;
  }
  
  public static void MakeSoundObject(GameObject go, Vector3 pos, AudioClip clip, int soundDist) {
    if(clip == null) return;
    // At most one WaitForMetronome can sit on a given object, so a second request while one is
    // still attached is dropped.
    if(go.GetComponent(typeof(WaitForMetronome)) != null) return;
    WaitForMetronome w = (WaitForMetronome)go.AddComponent(typeof(WaitForMetronome));
    w.audioClip = clip;
    w.soundDist = soundDist;
    w.pos = pos;
  }
  
  public static void MakeSoundObject(Vector3 pos, AudioClip clip, int soundDist) {
    if(clip == null) return;
    // The sound is attached to the Tools object, so it needs both GameHandler and Tools instances.
    // Unlike the object overload, several can be pending at once.
    if(GameHandler.instance == null || instance == null) return;
    WaitForMetronome w = (WaitForMetronome)instance.gameObject.AddComponent(typeof(WaitForMetronome));
    w.audioClip = clip;
    w.soundDist = soundDist;
    w.pos = pos;
  }
	
	public static void PlaySoundEffectAt(AudioClip clip, Vector3 pos) {
		PlaySoundEffectAt(clip, pos, 1.0f);
	}

	public static void PlaySoundEffectAt(AudioClip clip, Vector3 pos, float volume) {
      if(clip != null) AudioSource.PlayClipAtPoint(clip, pos, volume);
	}
  
	/// <summary>
	/// tempStr holds the words on the current line without their spaces. When the next word would
	/// push it past _charsPerLine, a newline replaces the space. For "aa bb cc" at width 5: "aa",
	/// then 2+2=4 gives "aa bb", then 4+2=6 &gt; 5 gives "aa bb\ncc".
	/// </summary>
	public static string MakeMultiline(string _str, int _charsPerLine) {
		string[] strs = _str.Split(' ');
		string newStr = string.Empty;
    string tempStr = string.Empty;
		for(int i=0;i<strs.Length;i++) {
	    if((tempStr.Length+strs[i].Length) > _charsPerLine && strs[i].Contains("\n") == false) {
        tempStr = string.Empty;
        newStr+="\n";
      } else if(i != 0) {
        newStr+=" ";
      }
    	tempStr+=strs[i];
    	newStr+=strs[i];
    	// A word that carries its own newline starts a fresh line, so the count restarts after it.
    	if(tempStr.Contains("\n")) tempStr = string.Empty;
		}
		return newStr;
	}
}
