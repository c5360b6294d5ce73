/*
 * Sets up an AdMobPlugin on this template's object from the publisherid and testdeviceids
 * attributes, then calls Init on it. The plugin is kept in a static field, so the static Show and
 * Hide act on whichever instance was set up last. They log an error if no instance was set up.
 */
using UnityEngine;
using System;

public class TemplateAdmob : TemplateBase
{
    private static AdMobPlugin mAdMobPlugin;

    public override void OnSetup(UTXmlParser.Tag tag)
    {
        // Reuses an AdMobPlugin already on the object and adds one only if none is there.
        mAdMobPlugin = gameObject.GetComponent<AdMobPlugin>();
        if (mAdMobPlugin == null)
        {
            Debug.Log(String.Format("TemplateAdmob: AdMobPlugin is not found on node '{0}' - default created.", name));
            mAdMobPlugin = gameObject.AddComponent<AdMobPlugin>();
        }

        UTXmlParser.Attribute publisherId = Tag.FindAttribute("publisherid");
        if (publisherId != null)
        {
            mAdMobPlugin.publisherId = publisherId.Value;
        }

        UTXmlParser.Attribute testDeviceIds = Tag.FindAttribute("testdeviceids");
        if (testDeviceIds != null)
        {
            // Ids may be separated by spaces, commas or semicolons, and empty pieces are dropped.
            // For example, "a, b;c" yields a, b and c.
            string[] astrTestDeviceIds = testDeviceIds.Value.Split(new string[]{" ", ",", ";"}, StringSplitOptions.RemoveEmptyEntries);
            mAdMobPlugin.testDeviceIds = astrTestDeviceIds;
        }

        // start plugin
        mAdMobPlugin.Init();
    }

    public static void Show()
    {
        if (mAdMobPlugin != null)
        {
            // The object is activated before Show here, and deactivated only after Hide in the
            // method below.
            mAdMobPlugin.gameObject.SetActive(true);
            mAdMobPlugin.Show();
        }
        else
        {
            Debug.LogError("TemplateAdmob - not possible to show AdMob because it's nor available.");
        }
    }

    public static void Hide()
    {
        if (mAdMobPlugin != null)
        {
            mAdMobPlugin.Hide();
            mAdMobPlugin.gameObject.SetActive(false);
        }
        else
        {
            Debug.LogError("TemplateAdmob - not possible to hide AdMob because it's nor available.");
        }
    }
}
