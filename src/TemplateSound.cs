/*
 * Builds an AudioSource from its configuration tag and plays the clip on request. The volume comes
 * from the tag or from a named parameter template. OnSetup must run before Play; without an
 * audioclip attribute no source is made, and Play only logs an error.
 */
using UnityEngine;

public class TemplateSound : TemplateBase
{
    #region Members

    private AudioSource mAudioSource;

    /// <summary>
    /// A volume of 1 is used when the tag has neither a volume nor a parameter attribute.
    /// </summary>
    private IParameter mVolume = new ParameterBase() { Value = 1.0f };

    #endregion

    #region TemplateBase

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        UTXmlParser.Attribute audioclip = tag.FindAttribute("audioclip");
        if (audioclip != null)
        {
            mAudioSource = gameObject.AddComponent<AudioSource>();
            mAudioSource.playOnAwake = false;
            mAudioSource.loop = false;
            mAudioSource.clip = UTLoader.Load<AudioClip>(audioclip.Value);
        }
        UTXmlParser.Attribute volume = tag.FindAttribute("volume");
        // A volume that is not a float is ignored, and the volume stays at 1.
        if (volume != null && volume.Value.IsFloat())
        {
            mVolume.Value = volume.Value.AsFloat();
        }
        UTXmlParser.Attribute parameter = tag.FindAttribute("parameter");
        if (parameter != null)
        {
            // A parameter replaces the tag's own volume, even when both attributes are given.
            mVolume = TemplateRoot.Instance.FindTemplate<TemplateParameter>(parameter.Value);
        }
    }

    #endregion

    #region API

    public void Play()
    {
        if (mAudioSource == null || mAudioSource.clip == null)
        {
            Debug.LogError(string.Format("TemplateSound: couldn't found audioclip for '{0}'", name));
            return;
        }
        if (mVolume == null)
        {
            Debug.LogError(string.Format("TemplateSound: volume parameter is invalid '{0}'", name));
            return;
        }
        // The volume is read at each Play, so a changed parameter applies to the next sound.
        mAudioSource.volume = mVolume.ValueAsFloat;
        mAudioSource.Play();
    }

    #endregion
}
