using UnityEngine;

public class TemplateDialog : TemplateBase
{
	#region Unity API

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	#endregion
}
