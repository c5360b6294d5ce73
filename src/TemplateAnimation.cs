using UnityEngine;

public class TemplateAnimation : TemplateBase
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
