/*
 * Plays a looping clip taken from its tag and crossfades between music templates. Two static
 * fields hold the playing template and the one waiting to take over. Each frame, each instance's
 * Update moves its own volume one fade step toward its target. When the current one reaches
 * silence with a successor waiting, it hands over by calling the successor's Play. The volume
 * comes from a literal or a TemplateParameter, and fade is the number of seconds a full change
 * from 0 to 1 takes.
 */
using UnityEngine;

public class TemplateMusic : TemplateBase
{
    #region Members

    private AudioSource mAudioSource;
    
    /// <summary>
    /// Shared by all instances: the template whose clip is audible or fading in.
    /// </summary>
    private static TemplateMusic mCurrentTemplateMusic;
    
    /// <summary>
    /// The template queued by Play while another is current. It starts only after the current one
    /// has faded to zero.
    /// </summary>
    private static TemplateMusic mNextTemplateMusic;
    
    /// <summary>
    /// The volume this instance last set on its AudioSource. Update compares it exactly with the
    /// target.
    /// </summary>
    private float mCurrentVolume = 0.0f;
    
    /// <summary>
    /// Starts as a literal 1.0. OnSetup may replace it with a TemplateParameter, so later changes
    /// to that parameter move the target volume.
    /// </summary>
    private IParameter mVolume = new ParameterBase() { Value = 1.0f };
    
    /// <summary>
    /// Fade duration in seconds. With the default of 1, a full change from 0 to 1 takes one second.
    /// </summary>
    private ParameterBase mFade = new ParameterBase() { Value = 1.0f }; 

    #endregion

    #region TemplateBase

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        UTXmlParser.Attribute audioclip = tag.FindAttribute("audioclip");
        if (audioclip != null)
        {
            mAudioSource = gameObject.AddComponent<AudioSource>();
            mAudioSource.playOnAwake = false;
            mAudioSource.loop = true;
            mAudioSource.clip = UTLoader.Load<AudioClip>(audioclip.Value);
        }
        UTXmlParser.Attribute volume = tag.FindAttribute("volume");
        if (volume != null)
        {
            if (volume.Value.IsFloat())
            {
                mVolume.Value = volume.Value.AsFloat();
            }
            else if (volume.Value.IsInteger())
            {
                mVolume.Value = volume.Value.AsInteger();
            }
            else
            {
                // A value that is neither float nor integer is taken as a template name and
                // searched for from the root by name, ignoring case.
                mVolume = TemplateRoot.Instance.FindTemplate<TemplateParameter>(volume.Value);
            }
        }
        UTXmlParser.Attribute fade = tag.FindAttribute("fade");
        if (fade != null)
        {
            if (fade.Value.IsFloat())
            {
                mFade.Value = fade.Value.AsFloat();
            }
            else if (fade.Value.IsInteger())
            {
                mFade.Value = fade.Value.AsInteger();
            }
            else
            {
                Debug.LogError(string.Format("TemplateMusic: fade has incorrect value '{0}'", fade.Value));
            }
        }
        // A parameter attribute is read last, so it replaces any volume set above.
        UTXmlParser.Attribute parameter = tag.FindAttribute("parameter");
        if (parameter != null)
        {
            mVolume = TemplateRoot.Instance.FindTemplate<TemplateParameter>(parameter.Value);
        }
    }

    #endregion

    #region API

    /// <summary>
    /// Always starts silent. With no current template, the clip starts at once and fades in;
    /// otherwise this template is queued and the current one fades out first. A missing clip is
    /// logged but does not end the call.
    /// </summary>
    public void Play()
    {
        if (mAudioSource == null)
        {
            Debug.LogError(string.Format("TemplateMusic: couldn't initialize audiosource '{0}'", name));
            return;
        }
        if (mAudioSource.clip == null)
        {
            Debug.LogError(string.Format("TemplateMusic: couldn't found audioclip '{0}'", Tag.FindAttribute("audioclip").Value));
        }
        if (mVolume == null)
        {
            Debug.LogError(string.Format("TemplateMusic: volume parameter is invalid '{0}'", name));
            return;
        }
        if (mCurrentTemplateMusic == null)
        {
            mAudioSource.volume = mCurrentVolume = 0.0f;
            mAudioSource.Play();
            mCurrentTemplateMusic = this;
        }
        else
        {
            mAudioSource.volume = mCurrentVolume = 0.0f;
            // A second Play before the handover replaces the queued template, so only the last one
            // queued takes over.
            mNextTemplateMusic = this;
        }
    }

    /// <summary>
    /// Clears both slots, so each instance's Update fades its volume to zero. The AudioSources
    /// themselves are not stopped.
    /// </summary>
    public void Stop()
    {
        mCurrentTemplateMusic = null;
        mNextTemplateMusic = null;
    }

    /// <summary>
    /// Runs on every instance each frame. With no current template, it fades toward 0. As the
    /// current template, it fades toward the target, or toward 0 while a successor waits. Any other
    /// instance leaves its volume unchanged.
    /// </summary>
    void Update()
    {
        if (mCurrentTemplateMusic == null)
        {
            if (mCurrentVolume == 0.0f)
            {
                return;
            }
            mAudioSource.volume = mCurrentVolume = FadeVolume(Time.deltaTime, mFade.ValueAsFloat, mCurrentVolume, 0.0f);
        }
        else if (mCurrentTemplateMusic == this)
        {
            if (mNextTemplateMusic == null)
            {
                // An exact comparison works here because FadeVolume snaps to the target once the
                // volume is within one step of it.
                if (mCurrentVolume == mVolume.ValueAsFloat)
                {
                    return;
                }
                mAudioSource.volume = mCurrentVolume = FadeVolume(Time.deltaTime, mFade.ValueAsFloat, mCurrentVolume, mVolume.ValueAsFloat);
            }
            else
            {
                mAudioSource.volume = mCurrentVolume = FadeVolume(Time.deltaTime, mFade.ValueAsFloat, mCurrentVolume, 0.0f);
                // Zero is reached through the same snap. Both slots are cleared before Play, so
                // the successor finds no current template and starts playing.
                if (mCurrentVolume == 0.0f)
                {
                    TemplateMusic t = mNextTemplateMusic;
                    mCurrentTemplateMusic = null;
                    mNextTemplateMusic = null;
                    t.Play();
                }
            }
        }
    }

    #endregion

    #region Private

    /// <summary>
    /// Moves currentVolume toward realVolume by deltaTime / fade and snaps to it when closer than
    /// one step. With fade 2 and deltaTime 0.02 the step is 0.01, so 0.5 heading for 1.0 becomes
    /// 0.51, and 0.995 becomes 1.0. With fade 0 and a nonzero deltaTime the step is infinite, so
    /// the volume jumps straight to the target.
    /// </summary>
    private static float FadeVolume(float deltaTime, float fade, float currentVolume, float realVolume)
    {
        float volume = currentVolume;
        float step = deltaTime / fade;
        float diff = currentVolume - realVolume;
        if (Mathf.Abs(diff) < step)
        {
            volume = realVolume;
        } 
        else if (diff > 0)
        {
            volume -= step;
        }
        else
        {
            volume += step;
        }
        return volume;
    }

    #endregion
}
