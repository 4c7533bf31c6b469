/*
 * Drives wing animations for the "setwings" GUI switch through Animator "open" flags and legacy
 * Animation clips played forward or backward. With exactly three clips, opening plays the first
 * clip, then the other two once it ends. Closing reverses the other two, then the first after
 * their remaining time. The wingsOpen flag lets a pending stage see that the switch changed
 * meanwhile. With any other clip count, all clips run together, and when legacy is false, the
 * parent Aircraft is enabled or disabled to match.
 */
using UnityEngine;
using System.Collections;

public class KanatController : MonoBehaviour {

    Animator[] animators;
    Animation[] anims;
    public bool legacy = false;
    public float[] times;
    private Coroutine closeRoutine;
    private bool wingsOpen = false;
	// Use this for initialization
    void Awake()
    {
        RegisterEvents();
    }

    public void RegisterEvents()
    {
        GameGUI.RegisterPAdd("setwings", setwings);
    }
    void OnLevelWasLoaded(int level)
    {
        RegisterEvents();
    }

    void Start () {
        
       animators= GetComponentsInChildren<Animator>();
        anims = GetComponentsInChildren<Animation>();
        foreach (Animation a in anims)
        {
            // Every clip starts playing backward from 0, so each rests at its closed pose.
            a[a.clip.name].normalizedTime = 0;
            a[a.clip.name].speed = -1;
            a.Play();

        }
    }
	/// <summary>
	/// Sets the Animator flag and enables the Aircraft but leaves the legacy clips as they are.
	/// </summary>
	public void OpenWings(object[] o)
    {
        foreach (Animator a in animators)
        a.SetBool("open", true);
        if (!legacy)
        {
            transform.GetComponentInParent<Aircraft>().EnableAircraft();
        }
    }
    public void CloseWings(object o)
    {
        foreach (Animator a in animators)
        {
            a.SetBool("open", false);
        }
        foreach (Animation a in anims)
        {
            a[a.clip.name].speed = -1;
            a.Play();

        }
        if (!legacy)
        {
            transform.GetComponentInParent<Aircraft>().DisableAircraft();
        }
    }

    IEnumerator acsonra(float sec)
    {
        
        yield return new WaitForSeconds(sec);
        // If the wings were closed during the wait, the second stage is skipped.
        if (!wingsOpen)
            yield break;
        else
        {
            // Index 0 is the first stage, so only the later clips play here.
            for (int i = 1; i < anims.Length; i++)
            {
                var anim = anims[i];
                anim[anim.clip.name].speed = 1;

                if (!anim.IsPlaying(anim.clip.name))
                    anim.Play();
            }
        }
    }
    IEnumerator acsonra2(float sec)
    {

        yield return new WaitForSeconds(sec);
        // If the wings were reopened during the wait, the first clip is not reversed.
        if (wingsOpen)
            yield break;
        else
        {
            
                var anim = anims[0];
                anim[anim.clip.name].speed = -1;

            if (!anim.IsPlaying(anim.clip.name))
            {
                anim.Play();
                // Starting from normalized time 1 makes the reversed clip run from its end.
                anim[anim.clip.name].normalizedTime = 1;
            }
        }
    }


    public void setwings(object[] b)
    {
        bool o = (bool)b[0];
        wingsOpen = o;
        foreach (Animator ani in animators)
            ani.SetBool("open", o);

        if (anims.Length == 3)
        {
            var anim = anims[0];
            
            if (o)
            {
                
                anim[anim.clip.name].speed = 1;
                // The first clip only restarts when the second is idle, so opening during a close
                // does not run both stages together.
                if (!anim.IsPlaying(anim.clip.name)&&!anims[1].isPlaying)
                    anim.Play();
                // Waits for the rest of the first clip; with length 2 and time 0.5, the others
                // start after 1.5 seconds.
                StartCoroutine(acsonra(anim[anim.clip.name].length - anim[anim.clip.name].time));
            }
            else {
                for (int i = 1; i < anims.Length; i++)
                {
                    var anima = anims[i];
                    anima[anima.clip.name].speed = -1;

                    // One delayed start is scheduled for each later clip; closeRoutine keeps only
                    // the last handle.
                    closeRoutine = StartCoroutine(acsonra2(anima[anima.clip.name].length - anima[anima.clip.name].time));
                    if (!anima.IsPlaying(anima.clip.name)&& !anim.isPlaying)
                    {                    
                        anima.Play();
                        anima[anima.clip.name].normalizedTime = 1;
                    }
                }
            }
            // The three-clip path returns here, so it never enables or disables the Aircraft.
            return;
        }

        foreach (Animation a in anims)
        {
            if (o)
            {
                
                    a[a.clip.name].speed = 1;
            }
                else
                    { a[a.clip.name].speed = -1;
                
                    }

            if (!a.IsPlaying(a.clip.name))
            {
                
                a.Play();
                if (!o)
                {
                    a[a.clip.name].normalizedTime = 1;
                }
            }

        }

        if (!legacy)
        {
            if (o)
                transform.GetComponentInParent<Aircraft>().EnableAircraft();
            else
                transform.GetComponentInParent<Aircraft>().DisableAircraft();
        }
    }
	
}
