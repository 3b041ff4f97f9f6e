/*
 * Handlers meant to be called by name, such as from animation events, to show, hide or destroy the
 * object, queue clips, switch child particle emitters, play sounds and spawn children or particle
 * clones. Clones from CreateCloneParticle are named "CloneParticle" and stay under this object,
 * which is where RemoveCloneParticle looks for them; the game-prefab variant parents its clone to
 * the game root, so RemoveCloneParticle does not reach it. Start can pause the default clip for a
 * random delay.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class AnimationEventHelper : MonoBehaviour 
{
  [SerializeField]
  private float InitialWait;

  [SerializeField]
  private GameObject childInstance;

  void Start()
  {
    // A zero or negative InitialWait leaves the animation playing from the start with no pause.
    if (InitialWait > 0f)
    {
      RandomWait(InitialWait);
    }
  }

  void Update () 
  {
  }

  void SetActive()
  {
    gameObject.SetActive(true);
  }

  void SetUnActive()
  {
    gameObject.SetActive(false);
  }

  void SetDestroy()
  {
    Destroy(gameObject);
  }

    /// <summary>
    /// Walks the Animation's states in enumeration order and queues the one at position index; with
    /// states A, B, C and index 1 it queues B. An index past the end queues nothing.
    /// </summary>
    void PlayNextAnimation(int index = 1)
    {
        int i = 0;
        foreach (AnimationState animation in this.GetComponent<Animation>())
        {
            if (i == index)
            {
                this.GetComponent<Animation>().PlayQueued(animation.name);
                break;
            }
            ++i;
        }
    }

    void PlayDefaultAnimation()
    {
        this.GetComponent<Animation>().PlayQueued(this.GetComponent<Animation>().clip.name);
    }

	void StartParticleEmit()
	{
		ParticleEmitter emitter = GetComponent<ParticleEmitter>();
        if (emitter != null)
        {
            emitter.emit = true;
        }
	}

	void StopParticleEmit()
	{
		ParticleEmitter emitter = GetComponent<ParticleEmitter>();
        if (emitter != null)
        {
            emitter.emit = false;
        }
	}

    /// <summary>
    /// Float Random.Range can return any value from 0 to maxWait, so the pause may be zero.
    /// </summary>
    void RandomWait(float maxWait = 1.0f)
    {
        StartCoroutine(wait(Random.Range(0, maxWait)));
    }

    IEnumerator wait(float waitTimer)
    {
        // Keeps the clip's playback time before Stop so Play resumes from the same point after the
        // delay instead of restarting.
        float t = GetComponent<Animation>()[GetComponent<Animation>().clip.name].time;
        GetComponent<Animation>().Stop();
        yield return new WaitForSeconds(waitTimer);
        GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = t;
        GetComponent<Animation>().Play();
    }

    void PlaySound(SoundManager.SE se)
    {
        EL_Singleton<SoundManager>.GetInstance().Play(se, -1);
    }

    void CreateChildInstance()
    {
        GameObject child = Instantiate(childInstance);
        child.SetParent(this.transform);
        child.SetlocalPosition(new Vector3(0f, 0f, -1f));
        child.SetlocalOneScale();
        child.SetActive(true);
    }
    
    /// <summary>
    /// Only the first matching child is cloned, because the second loop breaks after one; the clone
    /// stays under this object at the source's local position.
    /// </summary>
    void CreateCloneParticle(string baseObjectName)
    {
        List<GameObject> clone = new List<GameObject>();
        foreach (Transform child in this.transform)
        {
            ParticleEmitter emitter = child.GetComponent<ParticleEmitter>();
            if (emitter != null && child.name == baseObjectName)
            {
                clone.Add(child.gameObject);
            }
        }

        foreach (GameObject go in clone)
        {
            GameObject baseObject = Instantiate(go);
            baseObject.name = "CloneParticle";
            baseObject.SetParent(this.transform);
            baseObject.SetlocalPosition(go.transform.localPosition);
            baseObject.SetlocalOneScale();
            baseObject.SetActive(true);
            break;
        }
    }

    void CreateCloneParticleForGamePrefabChild(string baseObjectName)
    {
        List<GameObject> clone = new List<GameObject>();
        foreach (Transform child in this.transform)
        {
            ParticleEmitter baseParticleEmitter = child.GetComponent<ParticleEmitter>();

            if (baseParticleEmitter != null && child.name == baseObjectName)
            {
                clone.Add(child.gameObject);
            }
        }

        
        foreach (GameObject go in clone)
        {
            GameObject baseObject = Instantiate(go);
            baseObject.name = "CloneParticle";
            // Parented to the game root and placed by world position, so the clone stays where the
            // source was even if this object later moves or is destroyed.
            baseObject.SetParent(GameController.sInstance.m_Game.transform);
            baseObject.SetPosition(go.transform.position);
            baseObject.SetlocalOneScale();
            baseObject.SetActive(true);
            break;
        }
    }

    void RemoveCloneParticle()
    {
        foreach (Transform child in this.transform)
        {
            ParticleEmitter emitter = child.GetComponent<ParticleEmitter>();
            if (emitter != null && child.name == "CloneParticle")
            {
                Destroy(child.gameObject);
            }
        }
    }

}
