/*
 * Custom yield instructions for coroutines; Unity polls keepWaiting each frame and resumes the
 * coroutine once it returns false. Two of them just wait for an AudioSource or an Animation to
 * stop playing. The others change state on every poll: they fade a source out, duck music and then
 * restore it, or step a transform's scale toward a target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

//Useful functions
public class WaitForAudioToStop: CustomYieldInstruction {

  AudioSource source;
  public WaitForAudioToStop(AudioSource audioSource) {
    this.source = audioSource;
  }                    

  public override bool keepWaiting {
    get { return this.source.isPlaying; }
  }
}

public class WaitForAudioFadeOut: CustomYieldInstruction {

  AudioSource audio;
  float speed;
  
  public WaitForAudioFadeOut(AudioSource audioSource, float fadeOutspeed) {
    audio = audioSource;
    speed = fadeOutspeed;
  }
  
  /// <summary>
  /// Each poll lowers the volume by speed times frame time; with speed 0.5, a source at volume 1
  /// fades in about two seconds and is then stopped.
  /// </summary>
  public override bool keepWaiting {
    get {
      audio.volume-=speed*Time.deltaTime;
      if (audio.volume<=0) {
        audio.Stop();
        return false;
      }
      return true;
    }
  }
}

public class WaitForMusicOnEndLevel: CustomYieldInstruction {

  AudioSource audio;
  float clipTime;
  float hushVolume;
  float startVolume;
  float fadeSpeedVolume;
  public WaitForMusicOnEndLevel(AudioSource audioSource, float clipTime, float hushVolume, float startVolume, float volumeFadeSpeed) {
    audio = audioSource;
    this.clipTime = clipTime;
    this.startVolume = startVolume;
    this.hushVolume = hushVolume;
    this.fadeSpeedVolume = volumeFadeSpeed;
  }
  
  /// <summary>
  /// clipTime counts down by frame time, and while it is positive the volume is lowered toward
  /// hushVolume. Once clipTime runs out the volume climbs back, and the wait ends when it reaches
  /// startVolume, where it is clamped.
  /// </summary>
  public override bool keepWaiting {
    get {
      clipTime -= Time.deltaTime;
      if (audio.volume>hushVolume&&clipTime>0)
        audio.volume-=Time.deltaTime*fadeSpeedVolume;
      if (clipTime<=0) {
        audio.volume+=Time.deltaTime*fadeSpeedVolume;
        if (audio.volume>=startVolume) {
          audio.volume = startVolume;
          return false;
        }
      }
      return true;
    }
  }
}

public class WaitForObjectToResize: CustomYieldInstruction {
  Transform objToRes;
  float desSize;
  float s;
  Type type;

  /// <summary>
  /// The direction is fixed here by comparing only the x scale; an equal scale makes the wait
  /// finish on the first poll.
  /// </summary>
  public WaitForObjectToResize(Transform objectToResize, float destinationSize, float resizeSpeed) {
    if (objectToResize.localScale.x>destinationSize)
      type = Type.shrink;
    else if (objectToResize.localScale.x<destinationSize)
      type = Type.expand;
    else
      type = Type.none;
    objToRes = objectToResize;
    desSize = destinationSize;
    s = Mathf.Abs(resizeSpeed);

  }

  public override bool keepWaiting {
    get {
      switch (type) {
        case Type.expand:
            // Steps by s on every poll, not scaled by frame time, and snaps all three axes to the
            // target once x passes it.
            objToRes.localScale+=new Vector3(s, s, s);
            if (objToRes.localScale.x>=desSize) {
              objToRes.localScale = new Vector3(desSize, desSize, desSize);
              return false;
            }else
              return true;
        case Type.shrink:
            objToRes.localScale-=new Vector3(s, s, s);
            if (objToRes.localScale.x<=desSize) {
              objToRes.localScale = new Vector3(desSize, desSize, desSize);
              return false;
            }else
              return true;
        case Type.none:
          return false;
        
      }
      return true;
    }
  }
  enum Type {
    shrink,
    expand,
    none
  }
}
public class WaitForAnimationEnd: CustomYieldInstruction { 

  Animation anim;
  public WaitForAnimationEnd(Animation animation) {
    anim = animation;
  }
  

  public override bool keepWaiting {
    get {
      return anim.isPlaying;
    }

  }
}
