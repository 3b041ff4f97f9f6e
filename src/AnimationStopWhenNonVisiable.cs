/*
 * Pauses the listed animations while none of the judge renderers is visible and resumes them from
 * the saved time once any becomes visible. Visibility is polled only on every thirtieth frame, and
 * the handlers run only when it differs from the previous check.
 */
using UnityEngine;

// キャラクターの表示が消失したら、アニメーションを止める

public class AnimationStopWhenNonVisiable : MonoBehaviour {

  //止める対象のアニメーション
  [SerializeField]
  private Animation[] switchAnimations;
  //アニメーションを止める対象は本当に表示中か確認するためのworldSpace Renderer
  [SerializeField]
  private Renderer[] judgeRenderers;

  //アニメーションを止めるときに使う時間
  float[] stopTime;

  //表示されている状態かどうか
  bool visiable = true;
  
  //はじめの処理が行われたかどうか
  bool first = true;

  void Update () {

    //60 / 30 = 2
    if (Time.frameCount % 30 != 0)
    {
      return;
    }

    bool isVisible = IsVisiable();
    if (isVisible == visiable)
    {
      return;
    }
    if (isVisible)
    {
      _Start();
    }
    else
    {
      _Stop();
    }
    visiable = isVisible;
  }

  bool IsVisiable()
  {
    bool isVisiable = false;
    foreach (var r in judgeRenderers)
    {
      // One visible renderer makes the whole group visible; an empty array gives false.
      isVisiable |= r.isVisible;
    }
    return isVisiable;
  }


  void Start()
  {
    stopTime = new float[switchAnimations.Length];
    for (int i = 0; i < switchAnimations.Length; ++i)
    {
      var animation = switchAnimations[i];
      stopTime[i] = animation[animation.clip.name].time;
    }
    first = false;
  }

  void _Stop()
  {
    for (int i = 0; i < switchAnimations.Length; ++i)
    {
      var animation = switchAnimations[i];
      var clipName = animation.clip.name;
      var time = animation[clipName].time;
      animation.Stop();
      stopTime[i] = time;
    }
  }

  void _Start()
  {
    for (int i = 0; i < switchAnimations.Length; ++i)
    {
      var animation = switchAnimations[i];
      var clipName = animation.clip.name;
      animation.Play();
      // The time is set after Play so the clip continues from where _Stop left it rather than from
      // zero.
      animation[clipName].time = stopTime[i];
    }
  }
}
