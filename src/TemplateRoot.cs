/*
 * Entry point of the template tree. On Start it parses the XML in Configuration, then builds, sets
 * up and starts the whole tree, in that order.
 */
using UnityEngine;

public class TemplateRoot : TemplateBase
{
    #region Properties

    public TextAsset Configuration;

    private static TemplateBase mIntance;

    #endregion

    #region Unity API

    void Start()
    {
        // Set before building, so OnSetup code such as TemplateMusic's can reach the root through
        // Instance.
        mIntance = this;

        // load 
        UTXmlParser parser = new UTXmlParser();
        parser.Load(Configuration.text);
        // build all templates
        BuildChildren(parser.Root);
        // setup all templates
        SetupChildren();
        // start them
        StartChildren();
    }

	#endregion

    #region API

    /// <summary>
    /// Null until a TemplateRoot's Start runs; a later root replaces it.
    /// </summary>
    public static TemplateBase Instance { get { return mIntance; } }

    #endregion
}
